/*
 * Aims and launches the stone held in curlingstone. Each frame, Update swings the aim slider back
 * and forth. While the game plays, Update applies fever or normal settings to the held stone, then
 * throws it on a press or on an upward swipe. Throw builds a force whose sideways part comes from
 * the slider and whose forward part comes from ThowPower, then hands control to the camera.
 * UadateCurling samples touch positions in camera-local space for the swipe test.
 */
using UnityEngine;



public class Curling_stone : MonoBehaviourObject
{
	public enum CurlingState
	{
		Ready,
		Start,
	}



	float minX = 0.5f;
	float maxX = -0.5f;
	float maxBackAngle = -80f;
	float maxFrontAngle = 20f;
	float rotateSpeed = 700f;
	float dragSpeedMin = 750f;
	float dragSpeedMax = 3000f;
	float throwPowerMin = 600f;
	float throwPowerMax = 1000f;
	float m_fPower;
	public float forceRatio = 0.1f;

	#region Params
	public ParticleSystem FeverEffect;
	public ParticleSystem FeverEffect2;

	public GameObject obj_shotSlider;
	public Transform StoneCamera;

	/// <summary>
	/// Forward part of the shot force: FeverCheck sets it to 6500 during max fever and to 800
	/// otherwise.
	/// </summary>
	public float ThowPower;
	/// <summary>
	/// Slider position from 0 to 1. Throw maps it linearly to a sideways force from -600 to 600, so
	/// 0.5 gives 0.
	/// </summary>
	public float m_slider_shot_value;
	/// <summary>
	/// Counts slider reversals. An even count moves the slider up toward 1 and an odd count moves
	/// it down toward 0.
	/// </summary>
	public int m_shot_gagecount;

	public Camera uiCamera;
	public CurlingCamera cameras;


	public stoneBall curlingstone;
	public ItemManager itemManager;
	public CurlingItemBox curlingItemBox;
	bool IsCurrentTouch;
	Vector3 CurrentTouchPos;
	Vector3 LastTouchPos;

	float currentTime;

	Vector3 m_touchStartPos;
	float m_touchStartObjectPosX;
	float m_touchStartRotation;
	Quaternion m_awakeRatate;

	Quaternion _slider_quaternion1 = Quaternion.Euler(0f, 30f, 0f);
	Quaternion _slider_quaternion2 = Quaternion.Euler(0f, -30f, 0f);

	Rigidbody m_rigid;
	bool IsBtnChange;
	#endregion

	public bool IsReadyStone
	{
		get
		{
			return curlingstone != null;
		}
	}

	void Awake()
	{
		FeverEffect2.Stop();
		m_rigid = GetComponent<Rigidbody>();
		// Stored so Throw can restore the starting rotation.
		m_awakeRatate = _transform.rotation;

	}

	// Update is called once per frame
	void Update()
	{
		Update_Slide();
		if (CurlingGameSystem.Instance.IsPlaying)
		{
			#region Fever
			if (IsReadyStone)
			{
				// Runs every frame while a stone is held, so the settings are reapplied each frame
				// rather than once.
				FeverCheck();
			}
			else
			{
				obj_shotSlider.SetActive(false);
			}
			#endregion
			if (InputHelper.IsPress)
			{
				Throw();
			}
			else if (IsCurrentTouch && CurrentTouchPos.y < LastTouchPos.y && 0.1f < CurlingGameSystem.Instance.CurrentTime - currentTime && curlingstone != null)
			{
				Throw();
			}
		}
	}

	void Update_Slide()
	{
		if (obj_shotSlider.activeSelf)
		{
			if (m_shot_gagecount % 2 == 0)
			{
				// Moves at 2 per second, so a full sweep takes half a second; at 60 fps each frame
				// adds about 0.033.
				m_slider_shot_value = m_slider_shot_value + Time.deltaTime * 2f;

				if (m_slider_shot_value >= 1f)
				{
					m_slider_shot_value = 1f;

					// Bumping the counter reverses the slider on the next frame.
					m_shot_gagecount = m_shot_gagecount + 1;
				}
			}
			else
			{

				m_slider_shot_value = m_slider_shot_value - Time.deltaTime * 2f;

				if (m_slider_shot_value <= 0f)
				{

					m_slider_shot_value = 0f;

					m_shot_gagecount = m_shot_gagecount + 1;
				}
			}
			// Value 0 gives -30 degrees of yaw, 1 gives +30, and 0.5 faces straight ahead.
			obj_shotSlider.transform.localRotation = Quaternion.Slerp(_slider_quaternion2, _slider_quaternion1, m_slider_shot_value);
		}
	}
	void UadateCurling()
	{

		if (!IsReadyStone) return;

		if (InputHelper.IsPressed)
		{
			Ray ray2 = Camera.main.ScreenPointToRay(InputHelper.TouchPos);
			// Converting the ray origin into main-camera local space lets Update compare vertical
			// movement through y.
			CurrentTouchPos = Camera.main.transform.InverseTransformPoint(ray2.origin);
			currentTime = CurlingGameSystem.Instance.CurrentTime;
		}
		Ray ray = Camera.main.ScreenPointToRay(InputHelper.TouchPos);
		LastTouchPos = Camera.main.transform.InverseTransformPoint(ray.origin);

		IsCurrentTouch = true;
	}

	void Throw()
	{
		if (!IsReadyStone) return;
		// Touches that hit the GUI layer through the UI camera do not throw, so button taps are
		// ignored.
		if (Physics.Raycast(uiCamera.ScreenPointToRay(Input.mousePosition), 10000f, 1 << LayerMask.NameToLayer("GUI"))) return;
		Vector3 temp = LastTouchPos - CurrentTouchPos;
		float upDistance = temp.magnitude;
		float power = Mathf.Lerp(550f, 840f, upDistance / 0.2f);
		if (CurlingGameSystem.Instance.IsMaxFever)
		{
			if (!AudioManager.Instance.IsPlaying(CurlingGameSystem.Instance.audio_FeverShoot))
			{
				AudioManager.Instance.PlayAudioClip(CurlingGameSystem.Instance.audio_FeverShoot);
			}
			// Example: slider 0.25 gives sideways -300, so with ThowPower 6500 the force is (-300,
			// 0, 6500).
			curlingstone.StoneShoot(new Vector3(Mathf.Lerp(-600f, 600f, m_slider_shot_value), 0, ThowPower), new Vector3(0, 0, 0));
		}
		else
		{
			if (!AudioManager.Instance.IsPlaying(CurlingGameSystem.Instance.audio_Throw))
			{
				AudioManager.Instance.PlayAudioClip(CurlingGameSystem.Instance.audio_Throw);
			}
			curlingstone.StoneShoot(new Vector3(Mathf.Lerp(-600f, 600f, m_slider_shot_value), 0, ThowPower), new Vector3(0, 0, 0));
		}
		cameras.GetStateType = CurlingCamera.CameraStateType.Move;
		curlingstone.IsGoShooter = true;
		IsCurrentTouch = false;
		// The rotation is reset and the stone reference cleared until the stone comes back after
		// scoring (stoneBall), so a thrown stone is not thrown again.
		_transform.rotation = m_awakeRatate;
		StopReady();
	}

	void FeverCheck()
	{
		if (CurlingGameSystem.Instance.IsMaxFever)
		{
			if (!obj_shotSlider.activeSelf)
			{
				obj_shotSlider.SetActive(true);
			}
			CurlingGameSystem.Instance.feverSystem.SetFeverGageHold(false);
			FeverEffect2.Play();
			FeverEffect.gameObject.SetActive(true);
			ThowPower = 6500;
			StoneCamera.localScale = new Vector3(.5f, .5f, .5f);
			// In fever the stone is scaled to 4 and StoneCamera is halved.
			curlingstone._transform.localScale = new Vector3(4f, 4f, 4f);
		}
		else
		{
			if (itemManager.IsItemTime(CurlingGameSystem.Instance.CurrentTime))
			{
				// The item box receives a time two units after now, and NextItem then receives the
				// current time.
				curlingItemBox.Play(CurlingGameSystem.Instance.CurrentTime + 2f);
				itemManager.NextItem(CurlingGameSystem.Instance.CurrentTime);
			}
			obj_shotSlider.SetActive(true);
			FeverEffect2.Stop();
			FeverEffect.gameObject.SetActive(false);
			ThowPower = 800;
			// Normal scale is 2 times the skill multiplier; a multiplier of 1.5 gives 3 on each
			// axis.
			curlingstone._transform.localScale = new Vector3(2f * CurlingGameSystem.Instance.GetSkillSizeUp, 2f * CurlingGameSystem.Instance.GetSkillSizeUp, 2f * CurlingGameSystem.Instance.GetSkillSizeUp);
		}
	}

	/// <summary>
	/// 컬링스톤 날라가는거 막기, stone 참조시 null 처리.
	/// </summary>
	void StopReady()
	{
		// This makes IsReadyStone false, which stops FeverCheck, Throw and UadateCurling until a
		// new stone is assigned.
		curlingstone = null;
	}

	public Vector3 CurlingSoot()
	{
		Vector3 dragVector = DragHelper.CurrentDragVector;
		float dragTime = DragHelper.CurrentDragTime;
		// Speed is drag length over drag time, clamped to 750 to 3000; for example, 600 units in
		// 0.2 gives 3000.
		float speed = Mathf.Clamp(Vector3.Distance(dragVector, Vector3.zero) / dragTime, dragSpeedMin, dragSpeedMax);
		float percent = (speed - dragSpeedMin) / (dragSpeedMax - dragSpeedMin);

		float power = (throwPowerMax - throwPowerMin) * percent + dragSpeedMin;

		// Sideways drag is scaled by forceRatio and vertical drag becomes forward. A nonzero
		// result ends with length 540, so drag (100, 200) gives (10, 0, 200), which becomes about
		// (27, 0, 539).
		Vector3 force = new Vector3(dragVector.x * forceRatio, 0, dragVector.y);
		force.Normalize();
		force *= 540;
		Debug.Log(force);
		return force;
	}
}
