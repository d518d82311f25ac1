/*
 * Camera rig that saves its starting pose when it wakes. A shot cross-fades to the shot animation
 * and plays the shot sound. Reset plays the default animation and puts the rig back at the saved
 * pose.
 */
using UnityEngine;

public class DartCamera : MonoBehaviourObject
{
    public string defaultAnimationName;
    public string shotAnimationName;
    public AudioClip shotAudioClip;

    private Camera m_gameCamera;

    private Vector3 m_awakePosition;
    private Quaternion m_awakeRotation;

    private void Awake()
    {
        m_gameCamera = this.GetComponent<Camera>();

        // The pose captured here is the one Reset restores, so the rig must sit at its resting
        // pose when the scene starts.
        m_awakePosition = _position;
        m_awakeRotation = _rotation;
    }

    public void Shot(Transform followObject)
    {
        _animation.CrossFade(shotAnimationName, 0.2f, PlayMode.StopAll);
        AudioManager.Instance.PlayAudioClip(shotAudioClip);
    }

    public void Reset()
    {
        _animation.Play(defaultAnimationName);

        _position = m_awakePosition;
        _rotation = m_awakeRotation;
    }

    public Camera GameCamera
    {
        get { return m_gameCamera; }
    }
}
