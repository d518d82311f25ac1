/*
 * Marks where each new ball from the ball manager will arrive and skips two-curve balls. While the
 * ball is pitched, the marker fades in and its ring shrinks as the ball nears the end point, and
 * once the ball stops pitching the marker hides. The lucky marker appears only for balls with a
 * lucky type.
 */
using UnityEngine;

public class BaseballUIHitPos : MonoBehaviourObject {

	public BaseballBallManager baseballBallManager = null;
	public UISprite hitPosSprite = null;
    public UISprite hitPosLineSprite = null;
    public GameObject luckyTime = null;

	public float guideScale = 1.5f;

	private bool m_isPlaying = false;
	private Vector3 m_endPosition;
	private Transform m_ballTransform = null;
	private float m_distance = 0.0f;
	private BaseballBall m_currentBall = null;

	private float m_awakeAlpha = 0.0f;
	private float m_awakeScale = 1.0f;

	// Use this for initialization
	void Awake () {
		if(hitPosSprite == null) {
			hitPosSprite = GetComponentInChildren<UISprite>();
		}

		m_awakeAlpha = hitPosSprite.color.a;
		m_awakeScale = hitPosLineSprite.transform.localScale.x;

		Stop();
	}
	
	// Update is called once per frame
	void Update () {
		// A new ball is detected by a change of reference, and only while idle; a ball that
		// arrives during a pitch is picked up on the first frame after Stop.
		if(!m_isPlaying && m_currentBall != baseballBallManager.CurrentBall) {
			m_currentBall = baseballBallManager.CurrentBall;
			if(m_currentBall != null && !m_currentBall.IsTwoCurveBall) {
				Play (m_currentBall.StartPosition, m_currentBall.EndPosition, m_currentBall._transform, LuckySystem.LuckyType.None != m_currentBall.luckyType);
			} else {
				Stop();
			}
		} else if(m_isPlaying) {
			if(!m_currentBall.IsPitching) {
				Stop();
			} else {
				// percent is the remaining distance as a fraction of the start-to-end distance, 1
				// at release and 0 at the target. Example with guideScale 1.5: at release the
				// alpha is 0 and the ring is 2.5 times its wake scale; halfway the alpha is half
				// and the ring is 1.75 times; at the target the alpha is full and the ring is at
				// its wake scale.
				float percent = (Vector3.Distance(m_endPosition, m_ballTransform.position) / m_distance);
				
				Color color = hitPosSprite.color;
				color.a = m_awakeAlpha * (1 - percent);
				hitPosSprite.color = color;
				float scale = (percent * guideScale + 1.0f) * m_awakeScale;
				hitPosLineSprite.transform.localScale = new Vector3(scale, scale, scale);
				hitPosLineSprite.color = color;
			}
		}
	}

	void Play(Vector3 startPosition, Vector3 endPosition, Transform ballTransform, bool isLucky) {
		m_isPlaying = true;
		hitPosSprite.enabled = true;
        hitPosLineSprite.enabled = true;

		_position = endPosition;
		m_endPosition = endPosition;
		m_ballTransform = ballTransform;
		m_distance = Vector3.Distance(startPosition, endPosition);
        luckyTime.SetActive(isLucky);
        if(isLucky) {
            luckyTime.transform.position = endPosition;
        }
	}

	void Stop() {
		m_isPlaying = false;
		hitPosSprite.enabled = false;
        hitPosLineSprite.enabled = false;
        luckyTime.SetActive(false);
	}
}
