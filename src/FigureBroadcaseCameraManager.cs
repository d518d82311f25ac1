/*
 * Moves one camera between broadcast viewpoints. A looping coroutine picks a random viewpoint,
 * parents the moving camera under it and tweens it to the viewpoint's origin, while easing field
 * of view and near clip over one second. Entering max fever stops the loop and moves the camera to
 * the fever viewpoint; leaving fever restarts the loop. LateUpdate aims the moving camera above
 * the player after each frame's movement.
 */
using UnityEngine;
using System.Collections;

public class FigureBroadcaseCameraManager : MonoBehaviour
{
	public Camera		feverCamera;
	public	Camera		testMoveCamera;
	public	Camera[]	ArrBroadCamera;
	public	Transform	PlayerTrans;

	private	Camera		m_currCamera;
	private	Vector3		m_lookAtOffset;
	private	bool		m_isMaxFever;

	private	bool	m_isMoveCamera;
	private bool	m_isChangeFov;

	void Start()
	{
		m_isMaxFever 	= FigureGameSystem.Instance.IsMaxFever;
		m_lookAtOffset	= new Vector3( 0f, 1.5f, 0f );

		m_currCamera = testMoveCamera;
		// Started by name so that OnFever can stop it with StopCoroutine using the same string.
		StartCoroutine("ChangeCamera");
	}
	
	void Update()
	{
		if( m_isMaxFever != FigureGameSystem.Instance.IsMaxFever )
		{
			m_isMaxFever = FigureGameSystem.Instance.IsMaxFever;

			if( m_isMaxFever )
			{
				OnFever();
			}
			else
			{
				OnNormal();
			}
		}
	}

	void LateUpdate()
	{
		if( null != PlayerTrans )
		{
			m_currCamera.transform.LookAt( PlayerTrans.position + m_lookAtOffset, Vector3.up );
		}
	}

	IEnumerator ChangeCamera()
	{
		while( true )
		{
			Camera tCamera = ArrBroadCamera[Random.Range( 0, ArrBroadCamera.Length )];
			yield return StartCoroutine( MoveCamera( tCamera ) );

			yield return new WaitForSeconds( 5.0f );
		}
	}

	IEnumerator MoveCamera( Camera targetCamera )
	{
		iTween.Stop(testMoveCamera.gameObject);
		yield return new WaitForEndOfFrame();

		Hashtable hash = new Hashtable();
		
		hash.Add("islocal", true);
		hash.Add("time", 3.5f);
		hash.Add("position", Vector3.zero);
		
		// Parenting first makes the local tween to Vector3.zero land exactly on the target
		// viewpoint.
		testMoveCamera.transform.parent = targetCamera.transform;
		iTween.MoveTo( testMoveCamera.gameObject, hash );

		testMoveCamera.near = targetCamera.near;
		StartCoroutine( ChangeCameraFov( 1f, targetCamera.fov, targetCamera.near ) );
	}

	void OnFever()
	{
		StopCoroutine( "ChangeCamera" );

		StartCoroutine( MoveCamera( feverCamera ) );
	}

	void OnNormal()
	{
		StartCoroutine("ChangeCamera");
	}

	private	IEnumerator ChangeCameraFov( float fSec, float fFov, float fNear )
	{
		// Rate per second that reaches fFov after fSec; e.g. 60 to 40 over 1 second gives -20 per
		// second.
		float fVelocity = fFov - testMoveCamera.fov;
		fVelocity /= fSec;

		float fNearVelocity = fNear - testMoveCamera.near;
		fNearVelocity /= fSec;

		while( true )
		{
			fSec -= Time.deltaTime;
			if( 0.0f >= fSec )
			{
				testMoveCamera.fov		= fFov;
				testMoveCamera.near		= fNear;

				break;
			}

			testMoveCamera.fov += fVelocity * Time.deltaTime;
			testMoveCamera.near += fNearVelocity * Time.deltaTime;

			yield return new WaitForEndOfFrame();
		}
	}
}
