/*
 * Keeps the ambient clip playing by restarting it whenever it stops, and slowly spins the sky
 * object.
 */
using UnityEngine;

public class ArcheryBackground : MonoBehaviour
{
    public GameObject skyObject;
    public AudioClip ambientAudio;

    private float m_angle;   
        
    void Awake()
    {
        m_angle = 0.0f;
    }

    void Start()
    {      
        AudioManager.Instance.PlayAudioClip(ambientAudio);
    }

    void Update()
    {
        if (!AudioManager.Instance.IsPlaying(ambientAudio))
        {
            AudioManager.Instance.PlayAudioClip(ambientAudio);
        }

        // Turns 3 degrees per second, one full turn in 120 s, about the forward axis of the sky
        // after its -90 degree tilt about x.
        m_angle += ArcheryTimer.Instance.DeltaTime * 3.0f;

        if (m_angle >= 360.0f)
        {
            m_angle -= 360.0f;
        }

        skyObject.transform.localRotation = Quaternion.AngleAxis(-90.0f, Vector3.right);
        skyObject.transform.localRotation *= Quaternion.AngleAxis(m_angle, Vector3.forward);
    }
}
