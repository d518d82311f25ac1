/*
 * Shows and hides one popup panel through named animations, and passes each step to subclasses
 * through the virtual On hooks. In and BackIn activate the panel and play the in animation
 * forward, or the out animation reversed. Out and BackOut play the out animation, or the in
 * animation reversed, and mark the panel as leaving; Update deactivates it once that animation
 * stops. Focus and LostFocus, called by UIPopupPanelManager, move the panel to hidePosition and
 * back when isLostFocusHide is set. Animation, camera and anchor lookups run once, on first use.
 */
using UnityEngine;

[AddComponentMenu("GALNEVEX/UI/PopupPanel")]
public class UIPopupPanel : MonoBehaviourObject
{
    public Animation animationObject;
    public string inAnimationName;
    public string outAnimationName;
    public bool isAutomaticallyOut;
    public bool isLostFocusHide;
    public Vector3 hidePosition = new Vector3(-100000, 0, 0);

    private bool m_isIn;
    private bool m_isFirstOut;
    private bool m_isOut;
    private bool m_isAnimationCheck;
    private bool m_isCameraCheck;
    private bool m_isIn3DCamera;
    private bool m_isHide;
    private bool m_isAnchorCheck;
    private Vector3 m_lastHidePosition = Vector3.zero;
    private UIAnchor.Side m_anchorSide = UIAnchor.Side.Center;
    private ActiveAnimation m_currentAnimation;

    void Update()
    {
        BackButton();

        if (m_isOut)
        {
            if (m_currentAnimation == null ||
                (m_currentAnimation != null && !m_currentAnimation.isPlaying))
            {
                StopPanel();
            }
        }

        OnUpdate();
    }

    void BackButton()
    {
        // Escape closes the manager's current main popup only when all of these hold: the main
        // menu scene is active, the ChatInput tutorial is done, the touch blocker is off, the
        // level is above 0, and that popup is not named PanelWebView.
        if (Input.GetKeyDown(KeyCode.Escape) &&
            AccountManager.Instance.HasCompletedTutorial(TutorialManager.TutorialID.ChatInput) &&
            UIPopupPanelManager.IsActiveInputDefence == false &&
            UIPopupPanelManager.CurrentLevel >= 1 &&
            SceneManager.Instance.CurrentScene == SceneManager.Scene.Mainmenu &&
            UIPopupPanelManager.CurrentMainPopupPanel.name != "PanelWebView")
        {
            UIPopupPanelManager.CurrentMainPopupPanel.Out();
        }
    }

    public void In()
    {       
        StartPanel();
        PlayAnimation(inAnimationName);
        // With isAutomaticallyOut the panel is already marked as leaving, so it deactivates as
        // soon as its in animation ends.
        m_isOut = isAutomaticallyOut;
        // m_isIn is never reset, so OnIn gets true only on the first In or BackIn of this
        // instance.
        OnIn(!m_isIn);
        m_isIn = true;
    }
    public void BackIn()
    {
        StartPanel();
        PlayAnimationReverse(outAnimationName);
        m_isOut = false;
        OnIn(!m_isIn);
        m_isIn = true;
    }
    public void Out()
    {
        Out(false);
    }
    /// <summary>
    /// The manager reads this through IsFirstOut. With true it drops the panel as current popup at
    /// once and can start the next one while this one still animates out. With false it waits until
    /// the panel is inactive.
    /// </summary>
    public void Out(bool isFirstOut)
    {
        if (!this._activeSelf)
            return;

        PlayAnimation(outAnimationName);
        m_isOut = true;
        m_isFirstOut = isFirstOut;

        OnOut();
    }
    public void BackOut()
    {
        BackOut(false);
    }
    /// <summary>
    /// Unlike Out, this does not call OnOut.
    /// </summary>
    public void BackOut(bool isFirstOut)
    {
        if (!this._activeSelf)
            return;

        PlayAnimationReverse(inAnimationName);
        m_isOut = true;
        m_isFirstOut = isFirstOut;
    }
    public void Focus()
    {
        RestoreHide();
        OnFocus();
    }
    public void LostFocus()
    {
        Hide();
        OnLostFocus();
    }
    void StartPanel()
    {
        SetActive(true);

        // A panel reopened while hidden by LostFocus gets its saved position back first.
        if (m_isHide)
        {
            RestoreHide();
        }
    }

	void PlayExitGame()
	{
		MessageBoxManager.Instance.PlayOkCancelPopup(GalleTec.Localization.GetString("Original", "MessageBox_ExitGame"), () => {
			Application.Quit();
		});
	}

    void StopPanel()
    {
        m_isOut = false;
        m_isFirstOut = false;
        SetActive(false);        
    }
    void PlayAnimation(string animationName)
    {
        var anim = this.AnimationObject;
        if (anim != null &&
            string.IsNullOrEmpty(animationName) == false)
        {
            m_currentAnimation = ActiveAnimation.Play(anim, animationName, AnimationOrTween.Direction.Forward);
        }
        else
        {
            m_currentAnimation = null;
        }
    }
    void PlayAnimationReverse(string animationName)
    {
        var anim = this.AnimationObject;
        if (anim != null &&
            string.IsNullOrEmpty(animationName) == false)
        {
            m_currentAnimation = ActiveAnimation.Play(anim, animationName, AnimationOrTween.Direction.Reverse);
        }
        else
        {
            m_currentAnimation = null;
        }
    }

    void AnimationCheck()
    {
        if (m_isAnimationCheck) { return; }

        // The fallback applies only when animationObject was left null; the flag keeps the lookup
        // from running again.
        if (animationObject == null)
        {
            animationObject = _animation; 
        }

        m_isAnimationCheck = true;
    }
    void CameraCheck()
    {
        if (m_isCameraCheck) { return; }

        var uiCamera = NGUITools.FindInParents<Camera>(_gameObject);
        if (uiCamera == null)
        {
            // No camera above the panel, or a perspective one, counts as 3D, and the manager then
            // leaves the panel under its own parent.
            m_isIn3DCamera = true;
        }
        else
        {
            m_isIn3DCamera = !uiCamera.orthographic;
        }

        m_isCameraCheck = true;
    }
    void AnchorCheck()
    {
        if (m_isAnchorCheck) { return; }

        var uiAnchor = NGUITools.FindInParents<UIAnchor>(_gameObject);
        
        if (uiAnchor == null)
        {
            m_anchorSide = UIAnchor.Side.Center;
        }
        else
        {
            m_anchorSide = uiAnchor.side;
        }

        m_isAnchorCheck = true;
    }
    void Hide()
    {
        // m_isHide keeps a second LostFocus from overwriting the saved position with hidePosition.
        if (m_isHide == false && isLostFocusHide)
        {
            m_lastHidePosition = _localPosition;
            _localPosition = hidePosition;
            m_isHide = true;
        }
    }
    void RestoreHide()
    {
        if (m_isHide && isLostFocusHide)
        {
            _localPosition = m_lastHidePosition;
            m_isHide = false;
        }
    }

    virtual protected void OnUpdate()
    {
    }
    virtual protected void OnIn(bool isFirstCall)
    {
    }
    virtual protected void OnOut()
    {
    }
    virtual protected void OnFocus()
    {
    }
    virtual protected void OnLostFocus()
    {
    }

    public bool IsIn3DCamera { get { CameraCheck(); return m_isIn3DCamera; } }
    public bool IsFirstOut { get { return m_isFirstOut; } }
    /// <summary>
    /// The manager turns its touch blocker on only while this holds for the current popup.
    /// </summary>
    public bool IsInOrOutAnimationPlaying { get { return m_currentAnimation != null && m_currentAnimation.isPlaying; } }
    public UIAnchor.Side AnchorSide { get { AnchorCheck(); return m_anchorSide; } }
    public Animation AnimationObject { get { AnimationCheck(); return animationObject; } }

}
