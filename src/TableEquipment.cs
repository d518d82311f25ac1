/*
 * Shows table equipment feedback. Start and then Update read TableGameSystem's max-fever flag and
 * show feverObject only while it holds. OnHit plays the fever or normal hit sound by the cached
 * flag, plus an optional particle. OnStart hides the fever object and selects the idle or
 * fever-idle state; a state listed in m_dictStateObject has its object shown in place of the
 * previous one.
 */
using System.Collections.Generic;
using UnityEngine;

public class TableEquipment : MonoBehaviour
{
    public GameObject feverObject;
    public ParticleSystem hitParticle;

    public AudioClip hitAudio;
    public AudioClip feverHitAudio;

    [System.Serializable]
    private enum State
    {
        NONE = -1,
        IDLE = 0,
        FEVERIDLE,
    }

    private bool m_isAwake;
    private bool m_isFever;

    private State m_currentState = State.NONE;
    private Dictionary<State, GameObject> m_dictStateObject = new Dictionary<State, GameObject>();

    private void Awake()
    {
        // Guards against running twice, since ChangeState also calls Awake directly if Unity has
        // not done so yet.
        if (m_isAwake)
        {
            return;
        }
        m_isAwake = true;
    }

    private void Start()
    {
        UpdateFeverState(TableGameSystem.Instance.IsMaxFever);
    }
    private void Update()
    {
        bool isMaxFever = TableGameSystem.Instance.IsMaxFever;

        if (isMaxFever != m_isFever)
        {
            UpdateFeverState(isMaxFever);
        }
    }

    public void OnStart()
    {
        SetActiveObject(feverObject, false);
        bool isFever = TableGameSystem.Instance.IsMaxFever;

        ChangeState((isFever) ? State.FEVERIDLE : State.IDLE);
    }

    public void OnHit()
    {
        // 히트 사운드 설정
        AudioClip audio = (m_isFever) ? feverHitAudio : hitAudio;
        AudioManager.Instance.PlayAudioClip(audio);

        if (hitParticle != null)
        {
            hitParticle.Play();
        }
    }

    private void UpdateFeverState(bool isFever)
    {
        m_isFever = isFever;
        SetActiveObject(feverObject, isFever);
    }

    private void ChangeState(State state)
    {
        // Re-entering the current state does nothing, so its object is not toggled.
        if (m_currentState == state)
        {
            return;
        }

        if (!m_isAwake)
        {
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

    private void SetActiveObject(GameObject gameObject, bool isActive)
    {
        // Null objects are ignored, so unassigned inspector fields are allowed.
        if (gameObject != null)
        {
            gameObject.SetActive(isActive);
        }
    }
}
