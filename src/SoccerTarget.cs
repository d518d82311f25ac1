/*
 * Positions a goal target and plays goal feedback. Outside max fever, Reset stops any tween and
 * snaps the target to one of the preset targetPosition anchors. During max fever, Update snaps it
 * once and then, about once a second, starts a left-right ping-pong tween. PlayGoalEffect moves
 * every goal particle system to the scoring point and may play a weighted random cheer clip. For
 * Target1 to Target3 it also shows the matching hit marker and effect. Update sets m_bFeverReset
 * on the first fever frame and Reset clears it, so each fever period snaps the target once.
 */
using UnityEngine;

public class SoccerTarget : MonoBehaviourObject
{
    public Transform[] targetPosition;
    public ParticleSystem CameraGoalEffect;
    public ParticleSystem[] GoalEffect;
    public GameObject[] TargetHit;
    public AudioClip[] GoalInAudioClip;
    enum eGoalInAudio
    {
        SOUND_277,
        SOUND_2771,
        SOUND_269,
        SOUND_NO
    }
    /// <summary>
    /// Weights for the cheer clip picked in PlayGoalEffect, indexed like eGoalInAudio; they sum to
    /// 100 to match the Random.Range(0, 100) roll, and the last slot means no clip.
    /// </summary>
    private int[] arrProbability = new int[] { 5, 5, 60, 30 };

    private float fMovetime = 0f;
    private bool m_bFeverReset = false;

    public void Reset()
    {
        // During max fever the tween started by Update is left running, and only the hit markers
        // are cleared.
        if (!SoccerGameSystem.Instance.IsMaxFever)
        {
            iTween.Stop(_gameObject);
            int randPos = UnityEngine.Random.Range(0, targetPosition.Length);
            _transform.localPosition = targetPosition[randPos].localPosition;
            m_bFeverReset = false;
        }

        for (int i = 0; i < TargetHit.Length; i++)
        {
            TargetHit[i].SetActive(false);
        }
    }

    public void PlayGoalEffect(SoccerDefine.GoalType GoalType, Vector3 position)
    {
        position.z -= 0.5f;
        for (int i = 0; i < GoalEffect.Length; i++)
        {
            GoalEffect[i].transform.position = position;
        }
        CameraGoalEffect.transform.position = position;

        if (GoalType != SoccerDefine.GoalType.Default)
        {
            int temp = UnityEngine.Random.Range(0, 100);

            int audio = 0;
            float max = 0;
            // Walks the running total of weights until it reaches the roll. Example: a roll of 40
            // gives totals 5, 10, 70, so clip 2 plays; a roll of 85 reaches 100 only at index 3,
            // which plays nothing.
            for (int i = 0; i < arrProbability.Length; i++)
            {
                max += arrProbability[i];
                if (max >= temp)
                {
                    audio = i;
                    break;
                }
            }

            switch (audio)
            {
                case (int)eGoalInAudio.SOUND_277:
                    AudioManager.Instance.PlayAudioClip(GoalInAudioClip[audio]);
                    break;
                case (int)eGoalInAudio.SOUND_2771:
                    AudioManager.Instance.PlayAudioClip(GoalInAudioClip[audio]);
                    break;
                case (int)eGoalInAudio.SOUND_269:
                    AudioManager.Instance.PlayAudioClip(GoalInAudioClip[audio]);
                    break;
                case (int)eGoalInAudio.SOUND_NO:

                    break;

            }
        }

        // The goal type's integer value indexes TargetHit and GoalEffect directly, so both arrays
        // must be ordered to match the enum.
        int iGoalType = (int)GoalType;
        switch (GoalType)
        {
            case SoccerDefine.GoalType.Target1:
                TargetHit[iGoalType].SetActive(true);
                GoalEffect[iGoalType].Play();
                CameraGoalEffect.Play();
                break;
            case SoccerDefine.GoalType.Target2:
                TargetHit[iGoalType].SetActive(true);
                GoalEffect[iGoalType].Play();
                CameraGoalEffect.Play();
                break;
            case SoccerDefine.GoalType.Target3:
                TargetHit[iGoalType].SetActive(true);
                GoalEffect[iGoalType].Play();
                CameraGoalEffect.Play();
                break;
            case SoccerDefine.GoalType.Default:
                break;
        }

    }

    void Update()
    {
        // Time accumulates outside fever too, so the first tween of a fever period may start on
        // its first frame.
        fMovetime += Time.deltaTime;
        if (SoccerGameSystem.Instance.IsMaxFever)
        {
            if (!m_bFeverReset)
            {
                m_bFeverReset = true;
                int randPos = UnityEngine.Random.Range(0, targetPosition.Length);
                _transform.localPosition = targetPosition[randPos].localPosition;
            }

            // Once a second a new ping-pong MoveTo toward x = 5 or x = -5 is chosen at random at
            // speed 3; Reset's iTween.Stop ends these once fever is over.
            if (fMovetime >= 1f)
            {
                fMovetime = 0f;
                int nTemp = UnityEngine.Random.Range(0, 2);
                if (nTemp == 0)
                {
                    iTween.MoveTo(_gameObject, iTween.Hash("x", 5f, "easeType", "linear", "loopType", "pingPong", "speed", 3));
                }
                else
                {
                    iTween.MoveTo(_gameObject, iTween.Hash("x", -5f, "easeType", "linear", "loopType", "pingPong", "speed", 3));
                }
            }
        }

    }
}
