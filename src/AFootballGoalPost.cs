/*
 * Shakes a goal post briefly when one of the named balls hits it. The collision plays an optional
 * sound, starts a 0.5-second timer on the game clock and flags the ball as a miss. Update then
 * jitters the post around its saved pose until the timer's duration passes, and then restores the
 * pose.
 */
using UnityEngine;
using System.Net.Json;
using static AFootballHelper;

public class AFootballGoalPost : MonoBehaviour {

    public Transform goalPostTransform;
    public AudioClip goalPostAudio = null;

    Quaternion m_saveRotation;
    Vector3 m_savePosition = Vector3.zero;
    TimeChecker m_timer = new TimeChecker();

    // Use this for initialization
    void Start () {
        // This is the rest pose that every shake offsets from and that is put back when the shake
        // ends.
        m_savePosition = goalPostTransform.position;
        m_saveRotation = goalPostTransform.rotation;
    }
    
    // Update is called once per frame
    void Update () {
        if(m_timer.IsPlay && goalPostTransform != null) {
            m_timer.Update();

            float time = 0.0f;
            float deltaTime = m_timer.DeltaTime();
            time = m_timer.RemainingTime();
            // The size of the offset is scaled by the timer's remaining time and by the delta
            // time, then doubled.
            goalPostTransform.position = m_savePosition + Random.insideUnitSphere * time * deltaTime * 2.0f;
            goalPostTransform.rotation = new Quaternion(
                m_saveRotation.x + Random.Range(-time, time) * deltaTime * 2.0f,
                m_saveRotation.y + Random.Range(-time, time) * deltaTime * 2.0f,
                m_saveRotation.z + Random.Range(-time, time) * deltaTime * 2.0f,
                m_saveRotation.w + Random.Range(-time, time) * deltaTime * 2.0f
                );

            if(m_timer.Duration()) {
                goalPostTransform.position = m_savePosition;
                goalPostTransform.rotation = m_saveRotation;
                m_timer.Stop();
            }
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        // Only objects with these exact names start the shake; any other collider is ignored.
        if (collision.gameObject.name == "AFootball" || collision.gameObject.name == "AFootballLuckyBallA" || collision.gameObject.name == "AFootballLuckyBallB") {
            if (goalPostAudio != null) {
                AudioManager.Instance.PlayAudioClip(goalPostAudio);
            }
            m_timer.Start(AFootballGameSystem.Instance.CurrentTime, 0.5f);
            var AFootballComp = collision.collider.GetComponent<AFootball>();
            if (AFootballComp != null) {
                AFootballComp.SetMiss(0.5f);
            }
        }
    }
}
