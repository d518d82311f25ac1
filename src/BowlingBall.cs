/*
 * Drives one bowling ball through a round. Reset freezes it at its start point, scales it and its
 * mass, waits for an equipment component and picks a plain or lucky model. StartBall unfreezes it
 * and applies the throw force. While the ball is in process, Update steers it by tilt and passes
 * touches to the equipment. A collision or a slowdown below 1.5 along -z marks the throw processed
 * and ends steering.
 */
using UnityEngine;
using System.Collections;

public class BowlingBall : MonoBehaviourObject
{
	public GameObject bowingBallLuckyA;
	public GameObject bowingBallLuckyB;

	/// <summary>
	/// Captured in Awake; Reset returns the ball here each round.
	/// </summary>
	private Vector3 m_startPosition;
	private bool m_isInitEquipment = false;
	private bool m_isStart = false;
    private bool m_isRoll = false;
    /// <summary>
    /// Set once the ball slows down or hits something other than the bottom or a jump; with
    /// m_isStart it defines IsInProcess.
    /// </summary>
    private bool m_isProcessed = false;
    private float m_fStartTilt = 0.0f;
    /// <summary>
    /// Equal to the ball's scale and mass from Reset, so a heavier ball gets a proportionally
    /// larger throw force.
    /// </summary>
    private float m_fForceScale = 1.0f;

	private LuckySystem.LuckyType m_luckyType = LuckySystem.LuckyType.None;

    public float defaultScale = 1.0f;

    public float sportItemScale = 1.1f;

    public float maxFeverScale = 2.0f;

    private BowlingEquipment m_bowlingEquipment = null;
    private GameObject m_bowlingBall = null;

    void Awake()
    {
        m_startPosition = _transform.localPosition;
		m_bowlingEquipment = GetComponent<BowlingEquipment>();
    }

    void Start()
    {
		
	}
	
    void Update()
    {
        if(IsInProcess)
        {
            UpdateTilt();
            UpdateSpeed();
            UpdateTouch();
        }
    }

    private void UpdateTilt()
    {
        Vector3 tilt = InputHelper.tilt;
        // Tilt is measured from the value captured at throw time, doubled, clamped to ±1 and
        // squared with its sign kept: an offset of 0.3 gives 0.6, then 0.36, and a torque of 0.72
        // about z; 0.5 or more saturates at 2.
        float delta = (tilt.x - m_fStartTilt) * 2;
        delta = Mathf.Clamp(delta, -1.0f, 1.0f);
        delta = (delta > 0) ? (delta * delta) : -(delta * delta);
        Vector3 sideVelocity = new Vector3(0, 0, 2.0f * delta);
        _rigidbody.AddTorque(sideVelocity);
    }

    private void UpdateSpeed()
    {
        if(IsRoll)
        {
            // A zero z velocity does not count as slow.
            if (_rigidbody.velocity.z != 0)
            {
                if (-_rigidbody.velocity.z < 1.5f)
                {
                    m_isProcessed = true;
                }
            }
        }
    }

    private void UpdateTouch()
    {
        // while ball is running..
        if (m_isStart && InputHelper.IsPressed)
        {
            m_bowlingEquipment.OnTouch();
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if(collision.collider != null)
        {
            // Any contact counts as rolling; only after that can a slowdown end the throw.
            m_isRoll = true;

            if(collision.collider.CompareTag("jump"))     // jump
            {
                _rigidbody.AddForce(BowlingDefine.jumpHurdleForce);
                BowlingGameSystem.Instance.Jump();
            }
            else if (!collision.collider.CompareTag("bottom"))    // mat, gutter, hurdle
            {
                // Every tag other than jump and bottom ends steering at once.
                m_isProcessed = true;
            }
        }

		m_bowlingEquipment.OnCollision(collision);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("gutter"))
        {
            BowlingGameSystem.Instance.Gutter();
        }
    }

    IEnumerator InitEquipment()
    {
        if (!m_isInitEquipment)
        {
            Equipment equip = EquipmentManager.Instance.GetCurrentGameEquipment();
			string resourcePath = EquipmentResources.Instance.GetAssetFullPath(CSApi.Instance.GetCurrentInfo().currentEquip[1].spriteID);

			AssetBundleCreateRequest bundleLoadRequest = AssetBundle.LoadFromFileAsync( resourcePath );


            yield return bundleLoadRequest;

            AssetBundle myLoadedAssetBundle = bundleLoadRequest.assetBundle;
            if (myLoadedAssetBundle == null)
            {
                Debug.Log("Failed to load AssetBundle!");
                yield break;
            }

            AssetBundleRequest assetLoadRequest = myLoadedAssetBundle.LoadAssetAsync<GameObject>("ball");
            yield return assetLoadRequest;

            GameObject obj = (GameObject)Instantiate(assetLoadRequest.asset);
            // The model's local pose is read before parenting and written back after, so it keeps
            // its offset relative to the ball.
            var pos = obj.transform.localPosition;
            var rot = obj.transform.localRotation;
            obj.transform.parent = this._transform;
            obj.transform.localPosition = pos;
            obj.transform.localRotation = rot;

            m_bowlingBall = obj;

            m_bowlingEquipment = obj.GetComponent<BowlingEquipment>();  // Resource
            // Unload(false) frees the bundle while the instantiated object stays.
            myLoadedAssetBundle.Unload(false);      // Memory
            m_isInitEquipment = true;
        }
    }

    private float GetBallScale()
    {
        if(BowlingGameSystem.Instance.IsMaxFever)
        {
            return maxFeverScale;
        }
        else if(BowlingGameSystem.Instance.IsSportItemMode)
        {
            return sportItemScale;
        }
        else
        {
            return defaultScale;
        }
    }

    #region Public Methods
    public IEnumerator Reset()
    {
        gameObject.GetComponent<Animation>().Stop("BowlingRotate");

        if (!m_isInitEquipment)
        {
            // Loading runs as its own coroutine; the wait below holds this reset until an
            // equipment component is available.
            StartCoroutine(InitEquipment());
        }

        // Every position and rotation axis stays frozen until StartBall, so the ball cannot move
        // before it is thrown.
        _rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
        _transform.localPosition = m_startPosition;
        m_isStart = false;
        m_isRoll = false;
        m_isProcessed = false;

        float scale = GetBallScale();
        // Mass equals scale: a max-fever scale of 2 doubles the mass, and StartBall doubles the
        // throw force to match.
        float mass = scale;
        _transform.localScale = new Vector3(scale, scale, scale);
        _rigidbody.mass = mass;
        m_fForceScale = mass;

        _rigidbody.velocity = Vector3.zero;
        _rigidbody.angularVelocity = Vector3.zero;

        while (m_bowlingEquipment == null)
        {
            yield return 0;
        }

		m_bowlingEquipment.OnStart();
		InitBall();
    }

	public void StartBall(Vector3 force)
	{
        force *= m_fForceScale;
		_rigidbody.constraints = RigidbodyConstraints.None;
		_rigidbody.AddForce(force);
		m_fStartTilt = InputHelper.tilt.x;
		m_isStart = true;
		m_bowlingEquipment.OnFly();
        gameObject.GetComponent<Animation>().Play("BowlingRotate");
    }

	private void InitBall()
	{
		bowingBallLuckyA.SetActive(false);
		bowingBallLuckyB.SetActive(false);
        // All three models are hidden first, so at most one ends up active.
        m_bowlingBall.SetActive(false);

        GameObject ball = m_bowlingBall;
		m_luckyType = LuckySystem.LuckyType.None;

		// A lucky roll that returns a type other than TypeA or TypeB leaves the plain ball and
		// None.
		if (BowlingGameSystem.Instance.IsMakeLucky() )
		{
			var luckyType = BowlingGameSystem.Instance.MakeLuckyType();
			if (luckyType == LuckySystem.LuckyType.TypeA)
			{
				ball = bowingBallLuckyA;	
				m_luckyType = luckyType;
			}
			else if (luckyType == LuckySystem.LuckyType.TypeB)
			{
				ball = bowingBallLuckyB;	
				m_luckyType = luckyType;
			}
        }

		ball.SetActive(true);

		Vector3 pos = ball.transform.localPosition;
		var rot = ball.transform.localRotation;

        ball.transform.parent = this._transform;
		ball.transform.localPosition = pos;
		ball.transform.localRotation = rot;
		// Re-read from the chosen model, so OnFly, OnTouch and OnCollision reach the visible ball.
		m_bowlingEquipment = ball.GetComponent<BowlingEquipment>();
    }
    #endregion

    #region Properties
    public bool IsStart
    {
        get
        {
            return m_isStart;
        }
    }

    public bool IsRoll
    {
        get
        {
            return m_isRoll;
        }
    }

    public bool IsInProcess
    {
        get
        {
            // True from StartBall until the throw is processed; Reset clears both flags.
            return (m_isStart && !m_isProcessed);
        }
    }

    public bool IsProcessed
    {
        get
        {
            return m_isProcessed;
        }
    }

    public float Speed
    {
        get
        {
            // Negated because the ball travels along -z.
            return (-_rigidbody.velocity.z);
        }
    }

    public LuckySystem.LuckyType luckyBallType
    {
        get
        {
            return m_luckyType;
        }
    }
    #endregion
}
