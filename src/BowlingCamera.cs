/*
 * Moves the bowling camera between animations and following the ball. Reset restores the pose
 * captured in Awake and blends to the default clip. StartFollowBall records the offset to the
 * ball, which Update then keeps each frame. StopFollowBall blends to the stop clip.
 */
using UnityEngine;

public class BowlingCamera : MonoBehaviourObject
{
    public string defaultAnimation;
    public string followBallanimation;
	public string followBallStopAnimation;
    public BowlingBall bowlingBall;

    private Vector3 m_awakePosition;
    private Quaternion m_awakeRotation;
    private Vector3 m_awakeScale;

    private bool m_isFollowBall = false;

	public float blendTime = 0.2f;

	private Vector3 m_cameraVector;

    void Awake()
    {
        m_awakePosition = _position;
        m_awakeRotation = _transform.rotation;
        m_awakeScale = _transform.localScale;
    }

    void Update()
    {
        if (m_isFollowBall)
        {
            // The offset stays fixed, so the camera tracks the ball's y and z while its x stays
            // where following began.
            _position = BowlingBallPosition + m_cameraVector;
        }
    }

    public void Reset()
    {
        _position = m_awakePosition;
        _transform.rotation = m_awakeRotation;
        _transform.localScale = m_awakeScale;

        _animation.Stop();
        m_isFollowBall = false;
        PlayAnimation(defaultAnimation);
    }

    public void PlayAnimation(string anim)
    {
        _animation.CrossFade(anim, blendTime);
    }

    public void StartFollowBall()
    {
        PlayAnimation(followBallanimation);
		if (bowlingBall != null)
		{
			// Without a ball the offset is not recomputed, and the camera does not follow.
			m_cameraVector = _position - BowlingBallPosition;
		}
		m_isFollowBall = bowlingBall != null;
    }

	public void StopFollowBall()
	{
		m_isFollowBall = false;
		PlayAnimation(followBallStopAnimation);
	}

    private Vector3 BowlingBallPosition
    {
        get
        {
            Vector3 pos = bowlingBall._position;
            // Zeroing x keeps sideways ball movement from moving the camera.
            pos.x = 0.0f;
            return pos;
        }
    }
}
