/*
 * Shows the effects and plays the sounds of one dart as it is touched, thrown and lands, with a
 * fever variant of each chosen from DartGameSystem.Instance.IsMaxFever at the time of the call. A
 * small state machine switches touch and fly effect objects through a dictionary that Awake fills,
 * hiding the previous state's object before showing the next. DartPin calls OnStart on Reset, then
 * OnTouch, OnFly and OnCollision. ChangeState runs Awake itself when that has not happened yet, so
 * these calls work on a fresh object.
 */
using UnityEngine;
using System.Collections.Generic;

public class DartPinEquipment : MonoBehaviourObject
{
    private bool m_isAwake = false;

    public GameObject shadowObject;

    public GameObject feverObject;
    public GameObject touchShowObject;
    public GameObject feverTouchShowObject;
    public GameObject flyShowObject;
    public GameObject feverFlyShowObject;
    public GameObject collisionObject;

    public AudioClip touchAudio;
    public AudioClip feverTouchAudio;
    public AudioClip flyAudio;
    public AudioClip feverFlyAudio;
    public AudioClip collisionAudio;
    
    #region MonoBehaviour
    // Update is called once per frame
	void Update()
	{
        bool isFever = DartGameSystem.Instance.IsMaxFever;

        if( isFever != m_isFever)
        {
            UpdateFeverState(isFever);
        }
	}
    #endregion

    public void OnStart()
    {
        // OnStart hides every effect before entering an idle state.
        SetActiveObject(feverObject, false);
        SetActiveObject(touchShowObject, false);
        SetActiveObject(feverTouchShowObject, false);
        SetActiveObject(flyShowObject, false);
        SetActiveObject(feverFlyShowObject, false);

        // Toggled directly, without the null check SetActiveObject adds, so shadowObject must be
        // assigned.
        shadowObject.SetActive(false);

        SetActiveObject(collisionObject, false);

        bool isFever = DartGameSystem.Instance.IsMaxFever;

        // Idle states have no object in the map, so this only hides the previous touch or fly
        // effect.
        ChangeState(isFever ? State.FEVERIDLE : State.IDLE);
    }

    public void OnTouch()
    {
        bool isFever = DartGameSystem.Instance.IsMaxFever;

        AudioClip audioClip = isFever ? feverTouchAudio : touchAudio;

        AudioManager.Instance.PlayAudioClip(audioClip);

        ChangeState(isFever ? State.FEVERTOUCH : State.TOUCH);
    }

    public void OnFly()
    {
        bool isFever = DartGameSystem.Instance.IsMaxFever;

        AudioClip audioClip = isFever ? feverFlyAudio : flyAudio;

        AudioManager.Instance.PlayAudioClip(audioClip);

        ChangeState(isFever ? State.FEVERFLY : State.FLY);
    }

    public void OnCollision()
    {
        AudioManager.Instance.PlayAudioClip(collisionAudio);

        // The landing shadow is hidden when DartHurdleManager reports a bomb.
        if (DartHurdleManager.isBombed)
        {
            shadowObject.SetActive(false);
        }
        else
        {
            shadowObject.SetActive(true);
        }

        // The collision effect stays on until the next OnStart.
        SetActiveObject(collisionObject, true);
    }

    #region State

    private enum State
    {
        /// <summary>
        /// NONE is the starting state, so the first ChangeState call always goes through.
        /// </summary>
        NONE = -1,
        IDLE = 0,
        FEVERIDLE,
        TOUCH,        
        FEVERTOUCH,
        FLY,
        FEVERFLY,
    }

    /// <summary>
    /// Only the four touch and fly states have entries; a state without one shows nothing.
    /// </summary>
    private Dictionary<State, GameObject> m_dictStateObject = new Dictionary<State, GameObject>();

    // Use this for initialization
    private void Awake()
    {
        if( m_isAwake)
        {
            return;
        }

        // Dictionary.Add throws on a repeated key, so the m_isAwake guard keeps this block from
        // running twice.
        m_dictStateObject.Add(State.TOUCH, touchShowObject);
        m_dictStateObject.Add(State.FEVERTOUCH, feverTouchShowObject);
        m_dictStateObject.Add(State.FLY, flyShowObject);
        m_dictStateObject.Add(State.FEVERFLY, feverFlyShowObject);

        m_isAwake = true;

        FollowObject[] followObjects = GetComponentsInChildren<FollowObject>();

        foreach(FollowObject followObject in followObjects)
        {
            followObject.Start();
        }
    }

    private void Start()
    {
        UpdateFeverState(DartGameSystem.Instance.IsMaxFever);
    }

    private State m_currentState = State.NONE;
    private bool m_isFever = false;

    private void UpdateFeverState(bool isFever)
    {
        SetActiveObject(feverObject, isFever);
    }

    private void ChangeState(State state)
    {
        // A request for the current state does nothing.
        if (m_currentState == state)
        {
            return;
        }

        if (!m_isAwake)
        {
            // OnStart can reach here before Unity has called Awake, so the map is filled on
            // demand.
            Awake();
        }

        if (m_dictStateObject.ContainsKey(m_currentState))
        {
            SetActiveObject(m_dictStateObject[m_currentState], false);
        }

        if (m_dictStateObject.ContainsKey(state))
        {
            SetActiveObject(m_dictStateObject[state], true);
        }

        m_currentState = state;
    }

    #endregion

    private void SetActiveObject(GameObject gameObject, bool isActive)
    {
        if( null != gameObject)
        {
            gameObject.SetActive(isActive);
        }
    }
}
