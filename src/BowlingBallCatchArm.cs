/*
 * Lets the player grab and throw the ball by dragging. A press not over the GUI takes hold of a
 * child ball that is waiting to be thrown. Dragging vertically tilts the arm and dragging
 * horizontally slides it. Reaching the front angle with an upward drag launches the ball with a
 * force from the drag speed. Releasing the touch or leaving play drops the hold.
 */
using UnityEngine;

public class BowlingBallCatchArm : MonoBehaviourObject
{
    public Camera uiCamera;

    #region Variables
    // Editable Variables
    public float maxBackAngle = -80.0f;
    /// <summary>
    /// maxBackAngle to maxFrontAngle is the arm's allowed x rotation in degrees.
    /// </summary>
    public float maxFrontAngle = 20.0f;
    public float minX = 0.5f;
    /// <summary>
    /// maxX lies below minX, so the two are the clamp's lower and upper bounds and the slide
    /// direction is inverted.
    /// </summary>
    public float maxX = -0.5f;

    public float rotateSpeed = 700.0f;

	#region Temp
	public float dragSpeedMin = 750.0f;
	public float dragSpeedMax = 3000.0f;
	public float throwPowerMin = 600.0f;
	public float throwPowerMax = 1000.0f;
	public float forceRatio = 0.1f;
	#endregion

    // Private Variables
    BowlingBall m_bowlingBall = null;

    private Vector3 m_touchStartPos;
    private float m_touchStartObjectPosX;
    private float m_touchStartRotation;

    private Quaternion m_awakeRatate;
    #endregion

    #region Unity
    void Awake()
    {
        m_bowlingBall = null;

        m_awakeRatate = transform.rotation;
    }

    void Update()
    {
        if (BowlingGameSystem.Instance.IsPlaying)
        {
			if (!IsCatching)
			{
				if (InputHelper.IsPressed)
				{
					StartCatch();
				}
			}
			else
			{
				if (InputHelper.IsPress)
				{
					UpdateCatch();
				}
				else
				{
					StopCatch();
				}
			}
        }
        else
        {
            StopCatch();
        }
    }
	#endregion

	#region Local Methods
	void StartCatch()
	{
        BowlingBall ball = GetComponentInChildren<BowlingBall>();
        if (ball == null)
            return;

        if (ball.IsInProcess || ball.IsProcessed)
		{
			return;
		}

        // Presses over the GUI layer are left to the UI.
        if (Physics.Raycast(uiCamera.ScreenPointToRay(new Vector3(InputHelper.TouchPos01.x * Screen.width, InputHelper.TouchPos01.y * Screen.height, 0.0f)), 10000.0f, 1 << LayerMask.NameToLayer("GUI")))
        {
            return;
        }

        m_touchStartPos = InputHelper.TouchPos01;
        m_touchStartRotation = transform.eulerAngles.x;
        m_touchStartObjectPosX = transform.position.x;

		// eulerAngles.x lies in 0 to 360, so the start is shifted into the clamp range: 350
		// becomes -10.
		if (m_touchStartRotation > maxFrontAngle)
        {
            m_touchStartRotation -= 360.0f;
        }
        else if(m_touchStartRotation < maxBackAngle)
        {
            m_touchStartRotation += 360.0f;
        }

        m_bowlingBall = ball;
    }

	void StopCatch()
    {
		m_bowlingBall = null;
    }

    void UpdateCatch()
    {
        if (!IsCatching)
        {
            return;
        }

		Vector3 currentTouchPos = InputHelper.TouchPos01;

        // Rotation update
		float angle = Mathf.Clamp(
										 m_touchStartRotation + (currentTouchPos.y - m_touchStartPos.y) * rotateSpeed
			                             , maxBackAngle, maxFrontAngle);
        // A drag up by 0.05 of the screen from a start of -10 gives -10 + 35 = 25, clamped to 20,
        // which then allows a throw.
        Quaternion targetRotation = Quaternion.Euler(new Vector3(angle, 0.0f, 0.0f));
        transform.rotation = targetRotation;

        // Position update
        float posX = Mathf.Clamp(
            m_touchStartObjectPosX + (maxX - minX) * (currentTouchPos.x - m_touchStartPos.x), maxX, minX);
        // x stays within -0.5 and 0.5; a touch moving 0.2 right from x 0 gives -0.2.
        Vector3 position = _position;
        position.x = posX;
        _position = position;


        // Throw
        if (angle >= maxFrontAngle)
        {
            if (DragHelper.CurrentDragVector.y > 0) 
            {
                Throw();
            }
        }
    }

    void Throw()
    {
        if (!IsCatching)
        {
            return;
        }

        if (DragHelper.CurrentDragTime <= 0.0f)
        {
            return;
        }

        m_bowlingBall.StartBall(GetForce());
        transform.rotation = m_awakeRatate;
        StopCatch();
    }

    Vector3 GetForce()
    {
        Vector3 dragVec = DragHelper.CurrentDragVector;
        float dragTime = DragHelper.CurrentDragTime;

        // Speed is drag length over drag time, clamped to 750..3000 by default and mapped linearly
        // to 600..1000: 900 over 0.5 gives 1800, then 0.467 and a force of about 787.
        float clampDist = Mathf.Clamp(Vector3.Distance(dragVec, Vector3.zero) / dragTime, dragSpeedMin, dragSpeedMax);

        // 0.0f ~ 1.0f
        float forcePerVelocity = (clampDist - dragSpeedMin) / (dragSpeedMax - dragSpeedMin);

        float force = (throwPowerMax - throwPowerMin) * forcePerVelocity + throwPowerMin;

        // Sideways drag is damped by forceRatio before normalizing, so the direction leans toward
        // -z while the magnitude comes only from the drag speed.
        Vector3 forceVec = new Vector3(-dragVec.x * forceRatio, 0.0f, -dragVec.y);
        forceVec.Normalize();
        forceVec *= force;

        return forceVec;
    }
    #endregion

    #region Properties
    bool IsCatching
    {
        get
        {
            return (m_bowlingBall != null);
        }
    }
	#endregion
}
