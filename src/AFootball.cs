/*
 * Runs a single kicked ball through one shot. StartObject places and resets the ball on a given
 * transform, and Shot unfreezes the rigidbody and launches it. While the ball flies, FixedUpdate
 * sweeps a ray along each physics step to find goals and applies swipe-driven side force. The
 * outcome lives in m_isGoalAndMiss (0 undecided, 1 goal, -1 miss), and every path that reports a
 * miss first checks that it is still 0. Shot also schedules StopObject five seconds ahead, which
 * freezes and hides the ball whatever happened and counts a still-undecided shot as a miss.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AFootball : MonoBehaviourObject
{
	#region public
	
	public TrailRenderer trailRenderer;
	public ParticleSystem goalEffect;
    
	public GameObject ballObject;
	public GameObject shadowObject;
	public AFootballRayPoint rayPoint;
	public AudioClip kickAudio;
	public AudioClip flyAudio;
    
	public enum State
	{
		None = 0,
		Fly,
		Stop
	}
	
	/// <summary>
	/// True as soon as the shot's outcome is decided, whether goal or miss.
	/// </summary>
	public bool IsGoalAndMiss
	{
		get
		{
			return m_isGoalAndMiss == 0 ? false : true;
		}
	}
	public Vector3 BasePosition
	{
		get
		{
			return m_basePosition;
		}
	}
	public Quaternion BaseRotation
	{
		get
		{
			return m_baseRotation;
		}
	}
	public LuckySystem.LuckyType luckyType
	{
		get
		{
			return m_luckyType;
		}
	}
	/// <summary>
	/// Once set, the model loaded from the equipment bundle is shown and hidden in place of
	/// ballObject.
	/// </summary>
	public bool IsAssetBundle
	{
		get
		{
			return m_isAssetBundle;
		}
	}
	#endregion
	
	#region variable
	
	protected LuckySystem.LuckyType m_luckyType = LuckySystem.LuckyType.None;
	/// <summary>
	/// Stays null unless InitEquipment loaded a bundle.
	/// </summary>
	protected AFootballEquipment m_afootballEquipment;
	
	private AFootballHelper.TimeChecker m_timer = new AFootballHelper.TimeChecker();
	
	private GameObject m_rayResource;
	private Quaternion m_baseRotation;
	private Vector3 m_basePosition;
	/// <summary>
	/// Start of the ray segment swept in RaycastUpdate, refreshed at the end of every sweep.
	/// </summary>
	private Vector3 m_prevPosition;
	
	private bool m_isFly;
	private bool m_isFever;
	private bool m_isAwake;
	private bool m_isStart;
	private bool m_isClick;
	private bool m_isCoroutine;
	private bool m_isControl;
	
	private State m_state;
	
	private AFootballPointTarget afootballPointTarget;
	private AFootballNormalGoal afootballNormalGoal;

	private bool m_isAssetBundle;
	/// <summary>
	/// 0 while undecided, 1 after a goal and -1 after a miss; StartObject resets it to 0 for the
	/// next shot.
	/// </summary>
	private int m_isGoalAndMiss;
	
	/// <summary>
	/// Side force built up from swipes, applied and decayed in BallControlUpdate and cleared
	/// whenever a shot is placed or control begins.
	/// </summary>
	private Vector3 m_sideForce = Vector3.zero;
	#endregion
	
	#region unity message
	
	/// <summary>
	/// The guard lets StartObject and Shot call this early without running it twice once Unity
	/// calls it too.
	/// </summary>
	void Awake()
	{
		if ( !m_isAwake )
		{
			FreezeRigidBody( true );
	
			goalEffect.Stop();
			ballObject.SetActive( false );
			
			m_isAwake = true;
		}
	}
	
	void Start()
	{
		if ( !m_isStart )
		{
			OnInitEquipment();
			
			m_isGoalAndMiss = 0;
			rayPoint.SetTarget(this);
			
			// Raising the angular velocity cap above Unity's low default lets the torque from Shot
			// appear as fast spin.
			_rigidbody.SetMaxAngularVelocity(300);
			
			afootballPointTarget = null;
			afootballNormalGoal = null;
		
			m_isStart = true;
		}
		
	}

	void FixedUpdate()
	{
		if ( m_isFly )
		{
			RaycastUpdate();

			if ( m_isControl )
			{
				BallControlUpdate();
			}
		}
	}
	
	#endregion
	
	#region member function
	
	public IEnumerator StartObject( Transform mat )
	{
		m_state = State.None;
		
		if ( !m_isAwake )
		{
			Awake();
		}
		
		if ( !m_isStart )
		{
			Start();
		}
		
		// Cancels any pending StopObject without scheduling another, so a delayed stop left from
		// the last shot cannot hide the ball being placed now.
		JustStop( 0.0f, false );
		FreezeRigidBody( true );

		m_basePosition = mat.position;
		m_baseRotation = mat.rotation;
		
		_transform.position = mat.position;
		// The ball takes the mat's rotation plus an extra 90 degrees about its X axis.
		_transform.rotation = mat.rotation * Quaternion.AngleAxis(90.0f, Vector3.right);
		
		yield return new WaitForSeconds( 0.03f );
		
		if ( IsAssetBundle )
		{
			m_afootballEquipment.SetActive( true );
		}
		else
		{
			ballObject.SetActive( true );
		}
		
		shadowObject.SetActive( true );
		
		afootballPointTarget = null;
		afootballNormalGoal = null;
		m_isGoalAndMiss = 0;
		
		m_isControl = false;
		m_timer.Stop();
		
		m_isFly = false;
		
		m_sideForce = Vector3.zero;
		
	}
	
	/// <summary>
	/// Started by name through JustStop so that StopCoroutine("StopObject") can cancel it. With a
	/// zero delay there is no yield, so the whole body runs inside the StartCoroutine call.
	/// </summary>
	IEnumerator StopObject( float _time )
	{
		m_isCoroutine = true;
	
		if ( _time != 0.0f )
			yield return new WaitForSeconds( _time );
		
		m_state = State.Stop;
		
		m_isControl = false;
		m_timer.Stop();
		FreezeRigidBody( true );
		rayPoint.Stop();
		
		goalEffect.Stop();
		
		// A shot still undecided when the ball stops, such as at the five-second timeout, counts
		// as a miss.
		if ( m_isGoalAndMiss == 0 )
		{
			m_isGoalAndMiss = -1;
			AFootballGameSystem.Instance.Miss( m_isFever );
		}
		
	    if ( IsAssetBundle )
		{
			m_afootballEquipment.SetActive( false );
		}
		else
		{
			ballObject.SetActive( false );
		}
        
		shadowObject.SetActive( false );
		
		trailRenderer.enabled = false;
	    
	    m_isCoroutine = false;
		m_isFly = false;
	}
	
	/// <summary>
	/// Keeps at most one delayed stop pending by cancelling the running one before optionally
	/// starting a new one.
	/// </summary>
	public void JustStop( float delayTime, bool startFunc = true )
	{
		if ( m_isCoroutine )
		{
			m_isCoroutine = false;
			
			StopCoroutine("StopObject");
		}
		
		if ( startFunc )
		{
			StartCoroutine( "StopObject", delayTime );
		}
	}
	
	/// <summary>
	/// Before any shot (state None) this stops the ball outright; once in flight it only ends
	/// steering and leaves the ball flying until the scheduled stop.
	/// </summary>
	public void StopContorl()
	{
		if ( m_state == State.None )
		{
			JustStop( 0.0f );
			return;
		}
		
		m_isControl = false;
		m_timer.Stop();
	}
	
	/// <summary>
	/// A delay of zero or less schedules nothing.
	/// </summary>
	public void SetMiss( float delay )
	{
		if ( delay > 0.0f )
		{
			StartCoroutine( "Miss", delay );
		}
	}
	
	IEnumerator Miss( float delay )
	{
		yield return new WaitForSeconds( delay );
		
		if ( m_isGoalAndMiss == 0 )
		{
			m_isGoalAndMiss = -1;
			AFootballGameSystem.Instance.Miss( m_isFever );
		}
	}
	
	/// <summary>
	/// The launch velocity is force * distance * 1.3, so distance only scales it. The mistake flag
	/// changes only the spin. For force (0,0,1) the torque is cross((0,0,1), up) * 60 = (-60,0,0).
	/// With mistake the direction becomes (1.3,0,0), giving (0,0,78), which spins the ball about a
	/// different axis.
	/// </summary>
	public void Shot( Vector3 force, float horizontal, float vertical, float distance, bool mistake, bool fever )
	{
		m_state = State.Fly;
		
		if ( !m_isAwake )
		{
			Awake();
		}

		Vector3 normalForce = force.normalized;
		
		if ( mistake )
		{
			normalForce = Quaternion.Euler( 0, 90, 0 ) * normalForce * 1.3f;
		}

		// Unfreezing zeroes both velocities, so the launch velocity has to be set after this call.
		FreezeRigidBody ( false );
		
        _rigidbody.velocity = force * distance * 1.3f;
		_rigidbody.AddTorque(Vector3.Cross(normalForce, Vector3.up) * 60.0f );
        
		m_prevPosition = _position;
		m_isFly = true;
		m_isFever = fever;
		
		m_isControl = true;
		
		trailRenderer.enabled = true;
		rayPoint.Play();
		
		if (kickAudio != null)
	    {
	        AudioManager.Instance.PlayAudioClip(kickAudio);
	    }
		
		// Steering is only set up while fever is not at maximum.
		if (!AFootballGameSystem.Instance.IsMaxFever )
		{
			StartCoroutine( "BallControl" );
		}
		
		JustStop( 5.0f, true );
	}
	
	/// <summary>
	/// Steering starts only when this starts m_timer 0.05 s after the kick. Until then
	/// m_timer.IsPlay is false and BallControlUpdate does nothing.
	/// </summary>
	IEnumerator BallControl()
	{
		yield return new WaitForSeconds( 0.05f );

        if (kickAudio != null)
        {
            AudioManager.Instance.PlayAudioClip(flyAudio);
        }
		
		m_timer.Start( AFootballGameSystem.Instance.CurrentTime, 0 );
		
		m_sideForce = Vector3.zero;
		m_isClick = false;
	}
	
	/// <summary>
	/// Sweeping from the last position to the current one catches target colliders that a fast ball
	/// would pass between two physics steps.
	/// </summary>
	void RaycastUpdate()
	{
		// This snapshot makes the goal reaction fire only on the step where the outcome first
		// changes from 0 to 1.
		int saveGoal = m_isGoalAndMiss;

		Vector3 nowPosition = _position;
		Ray ray = new Ray( m_prevPosition, nowPosition - m_prevPosition );
		float distance = Vector3.Distance( m_prevPosition, nowPosition );

		RaycastHit[] raycastHitList = Physics.RaycastAll( ray, distance );
    
		foreach( RaycastHit hit in raycastHitList )
		{
			if ( hit.collider != null )
			{
				// Only a soccer_target1 hit marks a goal. A soccer_target2 hit only records the
				// point target on the collider's parent, and that target persists across steps and
				// wins over the normal goal.
				if ( hit.collider.CompareTag("soccer_target1"))
				{
					m_isGoalAndMiss = 1;
					
					if ( afootballNormalGoal == null )
					{
						afootballNormalGoal = hit.collider.transform.gameObject.GetComponent <AFootballNormalGoal>();		
					}
				}
				else if ( hit.collider.CompareTag("soccer_target2"))
				{
					if ( afootballPointTarget == null )
					{
						GameObject parentObject = hit.collider.transform.parent.gameObject;
						
						if ( parentObject != null )
						{
							afootballPointTarget = parentObject.transform.gameObject.GetComponent<AFootballPointTarget>();
						}
					}
				}
			}
		}
		
		if ( saveGoal == 0 && m_isGoalAndMiss == 1 )
		{
			// Places the goal effect 0.1 units off the surface hit by rayPoint, along its normal.
			Vector3 eff = rayPoint._position + rayPoint.HitNormal * 0.1f;
			
			if ( afootballPointTarget != null )
			{
				goalEffect.transform.position = eff;
				goalEffect.Play();
				
				afootballPointTarget.Hit( m_isFever, m_luckyType );
			}
			else if ( afootballNormalGoal != null )
			{
				afootballNormalGoal.Hit( m_isFever, m_luckyType );
			}
			
			StopContorl();
			rayPoint.Stop();
		}
		
		m_prevPosition = _position;
	}
	
	/// <summary>
	/// Side force is applied scaled by the timer's delta and then shrunk by the same fraction. With
	/// a delta of 0.02 and a force of 1000, a step applies 20 and leaves 980, until it drops to
	/// Epsilon and is zeroed.
	/// </summary>
	void BallControlUpdate()
	{
		if ( m_timer.IsPlay )
		{
			m_timer.Update();	
			
			if(_rigidbody.isKinematic == false)
			{	
				if(m_sideForce.magnitude > 0.0f)
				{
					_rigidbody.AddForce(m_sideForce * m_timer.DeltaTime());
					m_sideForce -= m_sideForce * m_timer.DeltaTime();
					
					if(m_sideForce.magnitude <= Mathf.Epsilon)
					{
						m_sideForce = Vector3.zero;
					}
				}

				if ( InputHelper.IsPress )
				{
					// Drag sampling begins once per press; m_isClick blocks restarting it while
					// the finger stays down.
					if ( !AFootballHelper.drag.IsDraging() && m_isClick == false)
					{
						m_isClick = true;
						AFootballHelper.drag.Start( 0.0f, 0.05f );
					}
					
					// After more than three samples, the horizontal drag size alone sets the
					// strength. Upward vertical motion is cut to 0.001 of its size and so barely
					// tilts the direction. The direction is turned into camera space, and the
					// total is capped at magnitude 1200.
					if ( AFootballHelper.drag.GetCount() > 3 )
					{
						Vector3 delta = AFootballHelper.drag.GetVector( 0 );
						delta.y *= Mathf.Sign( delta.y ) > 0 ? 0.001f : 1.0f;

						float deltaY = Mathf.Abs(delta.x);
						if(deltaY > Mathf.Epsilon)
						{
							deltaY = AFootballHelper.Liner( 0.0f, 0.05f, deltaY, 0.0f, 600.0f);
							m_sideForce += Camera.main.transform.rotation * delta.normalized * deltaY;
							
							if(m_sideForce.magnitude > 1200)
							{
								m_sideForce = m_sideForce.normalized * 1200;
							}
						}
						
						// Resetting the drag makes each later burst of samples add a fresh
						// impulse.
						AFootballHelper.drag.Stop();
						m_isClick = false;
					}
				}
				else
				{
					m_isClick = false;
				}
			}
		}
		else
		{
			if ( m_timer.IsPlay)
			{
				m_timer.Stop();
			}
		}
	}
	
	/// <summary>
	/// Item boxes and coins do not end the ray point; any other collision does.
	/// </summary>
	void OnCollisionEnter( UnityEngine.Collision collision )
	{
		if (collision.gameObject.name == "ItemBox")
		{
			return;
		}
		
		if (collision.gameObject.name.Contains("coin"))
		{
			return;
		}

		rayPoint.Stop();
	}
	
	/// <summary>
	/// Goal triggers are ignored here because RaycastUpdate decides goals; crossing balldeadline
	/// ends an undecided shot as a miss.
	/// </summary>
	void OnTriggerEnter( Collider other )
	{
		if ( other.CompareTag("soccer_target1") || other.CompareTag("soccer_target2") || other.CompareTag("soccer_target3") )
		{
			return;
		}
		
		if ( other.CompareTag("balldeadline"))
		{
			if ( m_isGoalAndMiss == 0 )
			{
				m_isGoalAndMiss = -1;
				AFootballGameSystem.Instance.Miss( m_isFever );
				
				StopContorl();
				rayPoint.Stop();
			}
		}
	}
	
	/// <summary>
	/// Has no effect once the outcome is decided; otherwise it stops and hides the ball at once and
	/// treats the shot as a miss.
	/// </summary>
	public void GoalPost()
	{
		if ( m_isGoalAndMiss == 0 )
		{
			JustStop( 0.0f );
			
			m_isGoalAndMiss = -1;
			AFootballGameSystem.Instance.Miss( m_isFever );
				
			StopContorl();
			rayPoint.Stop();
		}
	}
	
	/// <summary>
	/// Freezing makes the body kinematic with all constraints; unfreezing releases them and clears
	/// both velocities.
	/// </summary>
	private void FreezeRigidBody( bool freeze )
	{
		_rigidbody.isKinematic = freeze;
		_rigidbody.constraints = freeze ? RigidbodyConstraints.FreezeAll : RigidbodyConstraints.None;
		_rigidbody.freezeRotation     = freeze;
		
		if ( !freeze )
		{
			_rigidbody.velocity        = Vector3.zero;
			_rigidbody.angularVelocity = Vector3.zero;
		}
	}
	
	/// <summary>
	/// Virtual so subclasses can replace how the ball model is set up.
	/// </summary>
	protected virtual void OnInitEquipment()
	{
		InitEquipment();
	}
	
	/// <summary>
	/// Loads the current equipment's bundle, or the game's default one when none is equipped. It
	/// spawns its "ball" asset under this object at ballObject's local pose, hidden until
	/// StartObject shows it. Unload(false) frees the bundle but keeps the instance. If loading
	/// fails, m_isAssetBundle stays false and ballObject is used.
	/// </summary>
	private void InitEquipment()
	{
		if ( m_isAssetBundle ) { return; }
		
		Equipment equipment = EquipmentManager.Instance.GetCurrentGameEquipment();
		string assetBundleFullPath;
		
		if ( equipment == null )
		{
			assetBundleFullPath = EquipmentResources.Instance.GetDefaultAssetFullPath( CommonDefine.Game.AFootball );
		}
		else
		{
			assetBundleFullPath = EquipmentResources.Instance.GetAssetFullPath( equipment.EquipmentInfoData.AssetID );
		}
		
		AssetBundle assetBundle = AssetBundle.LoadFromFile(assetBundleFullPath);
		if ( assetBundle != null )
		{
			GameObject loadObject = (GameObject)Instantiate( assetBundle.LoadAsset("ball") );
			m_afootballEquipment = loadObject.GetComponent <AFootballEquipment>();
			
			loadObject.transform.parent = transform;
			loadObject.transform.localPosition = ballObject.transform.localPosition;
			loadObject.transform.localRotation = ballObject.transform.localRotation;

			loadObject.SetActive(false);
			
			assetBundle.Unload( false );
			
			m_isAssetBundle = true;
		}
	}
	
	#endregion
}
