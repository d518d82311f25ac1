/*
 * Keeps popup panels in stacked levels and shows them one at a time on each level. Once an
 * orthographic GUI camera exists, it builds popupMaxLevel parent objects spaced along z under each
 * anchor side of that camera, with only level 0 active. Each level has its own current popup, a
 * queue of waiting panel sets and a list of the panels shown there, all picked by m_iCurrentLevel.
 * Play and PlayBack show or queue a set on the current level, while PlayPopup first raises the
 * level and takes focus from the panels below. LateUpdate starts the next queued set when the
 * current popup is done, or else drops a level and gives focus back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIPopupPanelManager : MonoBehaviour
{
    /// <summary>
    /// Holds the main panel of the latest Play or PlayPopup call, even when that call only queued
    /// it; PlayBack does not set it.
    /// </summary>
    public static UIPopupPanel nowPanel = null;
    /// <summary>
    /// One request; isBack makes its panels open with BackIn rather than In.
    /// </summary>
    private class UIPopupPanelSet
    {
        public UIPopupPanel mainPanel;
        public UIPopupPanel[] subPanels;
        public bool isBack;
    }

    public int popupMaxLevel = 16;
    /// <summary>
    /// Each level sits this far along z from the one below, so with -135 level 3 is at z -405 under
    /// its anchor.
    /// </summary>
    public float oneLevelZDepth = -135;
    public float touchDefenceZ = -950;
    public float anchorZ = 1000;

    bool m_isAwake = false;
    int m_iCurrentLevel;
    GameObject m_inputDefence;
    /// <summary>
    /// These lists get one entry per side per level, because entries are added inside the per-side
    /// loop of MakePopupParents; m_iCurrentLevel only reaches popupMaxLevel - 1.
    /// </summary>
    List<UIPopupPanel> m_currentPopup = new List<UIPopupPanel>();
    List<Queue<UIPopupPanelSet>> m_listPopup = new List<Queue<UIPopupPanelSet>>();
    List<LinkedList<UIPopupPanel>> m_listLevelPopups = new List<LinkedList<UIPopupPanel>>();
    Dictionary<UIAnchor.Side, List<GameObject>> m_dictParentList = new Dictionary<UIAnchor.Side, List<GameObject>>();


    static UIPopupPanelManager m_instance;
    static UIPopupPanelManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = FindObjectOfType(typeof(UIPopupPanelManager)) as UIPopupPanelManager;

                if (m_instance == null)
                {
                    GameObject singletonObject = new GameObject("_UIPopupPanelManager");
                    m_instance = singletonObject.AddComponent<UIPopupPanelManager>();
                    // Awake is guarded by m_isAwake, so this call repeats the build only if the
                    // first attempt found no GUI camera.
                    m_instance.Awake();
                }
            }

            return m_instance;
        }
    }
    private void Awake()
    {
        if (m_isAwake == false)
        {
            MakePopupParents();
            // True once the camera was found, because a Center entry is then always added.
            m_isAwake = m_dictParentList.Count > 0;
        }
    }
    void LateUpdate()
    {
        Awake();
        if (m_isAwake)
            UpdateCurrentLevel();
    }
    void UpdateCurrentLevel()
    {
        if (CurrentPopupPanel != null)
        {
            // IsFirstOut lets the next popup start while this one still animates out; otherwise
            // the slot stays taken until the panel is inactive.
            if (CurrentPopupPanel.IsFirstOut ||
                CurrentPopupPanel._activeSelf == false)
            {
                CurrentPopupPanel = null;
            }
        }

        if (CurrentPopupPanel == null)
        {
            // Only the current level's queue is checked; sets queued on a lower level wait until
            // that level is current again.
            if (PopupQueue.Count > 0)
            {
                PopupPanelIn(PopupQueue.Dequeue());
            }
            else
            {
                // At level 0 the level stays 0, but Focus(true) still runs on the level-0 panels
                // every frame that nothing is showing or waiting.
                LevelDown();
            }
        }
        // The full-screen collider blocks touches only while the current popup's in or out
        // animation plays.
        m_inputDefence.SetActive(CurrentPopupPanel != null && CurrentPopupPanel.IsInOrOutAnimationPlaying);
    }
    /// <summary>
    /// Uses the first orthographic UICamera on the GUI layer. If there is none, it returns and
    /// nothing is built; LateUpdate tries again each frame until one is there. Only the first
    /// anchor found for each side is used, and it is pushed back by anchorZ.
    /// </summary>
    void MakePopupParents()
    {
        var uiCameras = GameObject.FindObjectsOfType(typeof(UICamera));
        Transform anchorsCamera = null;
        foreach (UICamera uiCamera in uiCameras)
        {
            Camera camera = uiCamera.GetComponent<Camera>();
            if (camera.orthographic == true &&
                camera.gameObject.layer == LayerMask.NameToLayer("GUI"))
            {
                anchorsCamera = camera.transform;
                break;
            }
        }
        if (anchorsCamera == null) { return; }

        Dictionary<UIAnchor.Side, Transform> dictAnchorList = new Dictionary<UIAnchor.Side, Transform>();
        int anchorCount = anchorsCamera.childCount;
        for (int i = 0; i < anchorCount; ++i)
        {
            Transform anchor = anchorsCamera.GetChild(i);
            UIAnchor uiAnchor = anchor.GetComponent<UIAnchor>();
            if (uiAnchor == null) { continue; }

            if (m_dictParentList.ContainsKey(uiAnchor.side) == false)
            {
                m_dictParentList.Add(uiAnchor.side, new List<GameObject>());
                dictAnchorList.Add(uiAnchor.side, anchor);

                Vector3 position = uiAnchor.transform.localPosition;
                position.z += anchorZ;
                uiAnchor.transform.localPosition = position;
            }
        }

        // With no Center anchor, a Center entry is parented to the camera itself.
        if (m_dictParentList.ContainsKey(UIAnchor.Side.Center) == false)
        {
            m_dictParentList.Add(UIAnchor.Side.Center, new List<GameObject>());
            dictAnchorList.Add(UIAnchor.Side.Center, anchorsCamera);
        }

        foreach (var item in m_dictParentList)
        {
            Vector3 newPosition = Vector3.zero;
            for (int levelCount = 0; levelCount < popupMaxLevel; ++levelCount)
            {
                // Each level object is named by its number and parented to the anchor, or to the
                // camera when Center had no anchor.
                var newObject = new GameObject(levelCount.ToString());
                
                newObject.transform.parent = dictAnchorList[item.Key];
                newObject.transform.localPosition = newPosition;
                newObject.transform.localScale = Vector3.one;
                newObject.layer = anchorsCamera.gameObject.layer;

                // Each Center level above 0 gets a thin 2000 by 2000 collider set half a level
                // toward the level below (local z +67.5 with the default depth), which places it
                // between that level's panels and the ones under it.
                if (levelCount > 0 &&
                    item.Key == UIAnchor.Side.Center)
                {
                    var barrierCollider = newObject.AddComponent<BoxCollider>();
                    barrierCollider.center = new Vector3(0, 0, -oneLevelZDepth * 0.5f);
                    barrierCollider.size = new Vector3(2000, 2000, .1f);
                }

                newPosition.z += oneLevelZDepth;
                newObject.SetActive(levelCount == 0);

                item.Value.Add(newObject);

                m_currentPopup.Add(null);
                m_listLevelPopups.Add(new LinkedList<UIPopupPanel>());
                m_listPopup.Add(new Queue<UIPopupPanelSet>());
            }

            if (item.Key == UIAnchor.Side.Center)
            {
                m_inputDefence = new GameObject("TouchDefence");
                m_inputDefence.transform.parent = dictAnchorList[item.Key];
                m_inputDefence.transform.localPosition = new Vector3(0, 0, touchDefenceZ);
                m_inputDefence.transform.localScale = Vector3.one;
                m_inputDefence.layer = anchorsCamera.gameObject.layer;

                var boxCollider = m_inputDefence.AddComponent<BoxCollider>();
                boxCollider.size = new Vector3(2000, 2000, .1f);
                m_inputDefence.SetActive(false);
            }
        }
    }
    private void PlayPopup(UIPopupPanel popupPanel, UIPopupPanel[] subPanels, bool isLevelUp)
    {
        if (popupPanel == null) { return; }

        if (isLevelUp)
        {
            LevelUp();
        }

		nowPanel = new UIPopupPanel();
		nowPanel = popupPanel;
        var uiPopupPanelSet = new UIPopupPanelSet();
        uiPopupPanelSet.mainPanel = popupPanel;
        uiPopupPanelSet.subPanels = subPanels;
        uiPopupPanelSet.isBack = false;

        // The set is shown at once only when this level is idle with nothing waiting; otherwise
        // UpdateCurrentLevel dequeues it after the earlier sets finish.
        if (CurrentPopupPanel == null &&
            PopupQueue.Count == 0)
        {
            PopupPanelIn(uiPopupPanelSet);
        }
        else
        {
            PopupQueue.Enqueue(uiPopupPanelSet);
        }
    }
    private void PlayBackPopup(UIPopupPanel popupPanel, UIPopupPanel[] subPanels)
    {
        var uiPopupPanelSet = new UIPopupPanelSet();
        uiPopupPanelSet.mainPanel = popupPanel;
        uiPopupPanelSet.subPanels = subPanels;
        uiPopupPanelSet.isBack = true;

        if (CurrentPopupPanel == null &&
            PopupQueue.Count == 0)
        {
            PopupPanelIn(uiPopupPanelSet);
        }
        else
        {
            PopupQueue.Enqueue(uiPopupPanelSet);
        }
    }
    private void PopupPanelIn(UIPopupPanelSet panelSet)
    {
        // Only the main panel becomes the current popup, so the level moves on when the main panel
        // finishes, whatever its sub panels do.
        CurrentPopupPanel = panelSet.mainPanel;
        SetPopupPanelParent(panelSet.mainPanel);
        if (CurrentLevelPopups.Contains(panelSet.mainPanel) == false)
        {
            CurrentLevelPopups.AddLast(panelSet.mainPanel);
        }

        if (panelSet.subPanels != null)
        {
            foreach (var subPanel in panelSet.subPanels)
            {
                if (subPanel != null)
                {
                    SetPopupPanelParent(subPanel);
                    if (panelSet.isBack == false)
                    {
                        subPanel.In();
                    }
                    else
                    {
                        subPanel.BackIn();
                    }
                    if (CurrentLevelPopups.Contains(subPanel) == false)
                    {
                        CurrentLevelPopups.AddLast(subPanel);
                    }
                }
            }
        }

        if (panelSet.isBack == false)
        {
            panelSet.mainPanel.In();
        }
        else
        {
            panelSet.mainPanel.BackIn();
        }
    }
    void SetPopupPanelParent(UIPopupPanel uiPopupPanel)
    {
        if (uiPopupPanel.IsIn3DCamera) { return; }

        Transform objectTransform = uiPopupPanel.transform;
        Vector3 localPosition = objectTransform.localPosition;
        Vector3 localScale = objectTransform.localScale;
        Quaternion localRotation = objectTransform.localRotation;
        // Setting parent keeps the world transform, so the saved local values are put back to keep
        // the panel's offset relative to its new level object.
        objectTransform.parent = GetParentTransform(uiPopupPanel.AnchorSide, m_iCurrentLevel);
        objectTransform.localPosition = localPosition;
        objectTransform.localScale = localScale;
        objectTransform.localRotation = localRotation;
    }
    void LevelUp()
    {
        // Clamped to popupMaxLevel - 1: at level 15 of 16 the level stays 15, and the panels on
        // that same level still lose focus.
        var newLevel = Mathf.Min(popupMaxLevel - 1, m_iCurrentLevel + 1);
        if (m_iCurrentLevel != newLevel)
        {
            SetParentActive(true, newLevel);
        }

        // Runs before m_iCurrentLevel changes, so focus is taken from the panels of the level
        // being left behind.
        Focus(false);
        m_iCurrentLevel = newLevel;
    }
    void LevelDown()
    {
        var newLevel = Mathf.Max(0, m_iCurrentLevel - 1);

        if (m_iCurrentLevel != newLevel)
        {
            // The level being left is deactivated on every side; after the move down, the lower
            // level's panels get focus back.
            SetParentActive(false, m_iCurrentLevel);
        }

        m_iCurrentLevel = newLevel;
        Focus(true);
    }
    void Focus(bool isFocus)
    {
        // Destroyed or deactivated panels are collected and removed after the loop, because a
        // LinkedList cannot change while foreach walks it.
        var nullList = new List<UIPopupPanel>();
        foreach (var panel in CurrentLevelPopups)
        {
            if (panel == null ||
                panel._activeSelf == false)
            {
                nullList.Add(panel);
            }
            else if (isFocus)
            {
                panel.Focus();
            }
            else
            {
                panel.LostFocus();
            }
        }

        foreach (var nullPanel in nullList)
        {
            CurrentLevelPopups.Remove(nullPanel);
        }

    }
    Transform GetParentTransform(UIAnchor.Side side, int level)
    {
        if (m_dictParentList.ContainsKey(side) == false)
        {
            // A side without parents falls back to Center, which always exists after the build.
            side = UIAnchor.Side.Center;
        }

        return m_dictParentList[side][level].transform;
    }
    void SetParentActive(bool isActive, int level)
    {
        foreach (var item in m_dictParentList)
        {
            // The same level index is switched on every side, so panels anchored anywhere show or
            // hide together.
            item.Value[level].SetActive(isActive);
        }
    }
    bool _IsProcessed
    {
        get { return (m_iCurrentLevel == 0 && CurrentPopupPanel == null && PopupQueue.Count == 0); }
    }
    public UIPopupPanel CurrentPopupPanel
    {
        // These accessors read the slot for m_iCurrentLevel, so they refer to another level as
        // soon as the level changes.
        get { return m_currentPopup[m_iCurrentLevel]; }
        set { m_currentPopup[m_iCurrentLevel] = value; }
    }
    LinkedList<UIPopupPanel> CurrentLevelPopups
    {
        get { return m_listLevelPopups[m_iCurrentLevel]; }
    }
    Queue<UIPopupPanelSet> PopupQueue
    {
        get { return m_listPopup[m_iCurrentLevel]; }
    }

    static public int CurrentLevel { get { return Instance.m_iCurrentLevel; } }
    static public bool IsActiveInputDefence { get { return Instance.m_inputDefence.activeSelf; } }
    static public bool IsProcessed { get { return Instance._IsProcessed; } }
    static public UIPopupPanel CurrentMainPopupPanel
    {
        get
        {
            return Instance.CurrentPopupPanel;
        }
    }

	/// <summary>
	/// Play and PlayBack use the current level, and PlayPopup opens a new level above it; each call
	/// creates the manager on first use through Instance.
	/// </summary>
	static public void Play(UIPopupPanel popupPanel) { Instance.PlayPopup(popupPanel, null, false); }
	static public void Play(UIPopupPanel popupPanel, UIPopupPanel[] subPanels) { Instance.PlayPopup(popupPanel, subPanels, false); }
	static public void PlayBack(UIPopupPanel popupPanel) { Instance.PlayBackPopup(popupPanel, null); }
    static public void PlayBack(UIPopupPanel popupPanel, UIPopupPanel[] subPanels) { Instance.PlayBackPopup(popupPanel, subPanels); }
    static public void PlayPopup(UIPopupPanel popupPanel) { Instance.PlayPopup(popupPanel, null, true); }
    static public void PlayPopup(UIPopupPanel popupPanel, UIPopupPanel[] subPanels) { Instance.PlayPopup(popupPanel, subPanels, true); }
}
