/*
 * A bat model that switches to fever mode when max fever starts or ends, checked every frame, by
 * showing or hiding feverObject. OnSwing and OnHit are called by BaseballHitter and use the fever
 * or normal sound, animation and particle. The scale is reset every frame: 0.35 in sport item
 * mode, 0.3 otherwise.
 */
using UnityEngine;
using System.Collections.Generic;

using Random = UnityEngine.Random;

public class BaseballBatEquipment : MonoBehaviourObject {

    public GameObject feverObject;

    public ParticleSystem hitParticle;

    public string swingAnimation;
    public string feverSwingAnimation;

    public AudioClip hitAudio;
    public AudioClip feverHitAudio;

    public AudioClip swingAudio;
    public AudioClip feverSwingAudio;

    float scale;

    private enum State
    {
        NONE = -1,
        IDLE = 0,
        FEVERIDLE
    }

    State m_currentState = State.NONE;
    Dictionary<State, GameObject> m_dictStateObject = new Dictionary<State, GameObject>();
    bool m_isAwake;
    bool m_isFever;

    void Awake()
    {
        if (m_isAwake) { return; }

        m_isAwake = true;
    }

    void Start()
    {
        // Matches the current fever state at startup, so a bat created during fever starts with
        // the right visuals.
        UpdateFeverState(BaseballGameSystem.Instance.IsMaxFever);
    }

    void Update()
    {
        bool isFever = BaseballGameSystem.Instance.IsMaxFever;
        // Compared with m_isFever so UpdateFeverState runs only when the state changes.
        if (isFever != m_isFever)
        {
            UpdateFeverState(isFever);
        }

        if(BaseballGameSystem.Instance.IsSportItemMode)
        {
            _transform.localScale = new Vector3(0.35f, 0.35f, 0.35f);
        }
        else
        {
            _transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
        }
    }

    public void OnSwing()
    {
        AudioClip clip = (m_isFever ? feverSwingAudio : swingAudio);

        AudioManager.Instance.PlayAudioClip(clip);

        string animationName = m_isFever ? feverSwingAnimation : swingAnimation;
        // An empty animation name skips the animation, but the swing sound still plays.
        if (!string.IsNullOrEmpty(animationName))
        {
            _animation.Play(animationName);
        }
    }

    public void OnHit()
    {
        AudioClip clip = (m_isFever ? feverHitAudio : hitAudio);

        AudioManager.Instance.PlayAudioClip(clip);

        if (hitParticle != null)
        {
            hitParticle.Play();
        }
    }

    void UpdateFeverState(bool isFever)
    {
        m_isFever = isFever;
        // A missing feverObject is allowed, because SetActiveObject checks for null.
        SetActiveObject(feverObject, isFever);
    }

    void ChangeState(State state)
    {
        if (m_currentState == state) { return; }

        if (!m_isAwake) { Awake(); }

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

    void SetActiveObject(GameObject gameObject, bool isActive)
    {
        if (gameObject != null)
        {
            gameObject.SetActive(isActive);
        }
    }
}
