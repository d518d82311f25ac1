using UnityEngine;

/// <summary>
/// 볼링 장비: 공 스킨 프리팹. 터치, 굴리기, 충돌 때 보이는 오브젝트와 소리
/// </summary>
[AddComponentMenu("GALNEVEX/Equipment/BowlingEquipment")]
public class BowlingEquipment : MonoBehaviourObject
{
	public GameObject feverObject;
	public GameObject touchShowObject;
	public GameObject flyShowObject;

	public AudioClip touchAudio;
	public AudioClip flyAudio;
	public AudioClip collisionAudio;

	public float audioPlayMinimumForce = 3f;

	// 던지기 전 (볼링 공이 놓여 있는 상태)
	public void OnStart()
	{
		SetActiveObject(touchShowObject, false);
		SetActiveObject(flyShowObject, false);
		SetActiveObject(feverObject, BowlingGameSystem.Instance.IsMaxFever);
	}

	// 굴러가는 중 터치했을 때
	public void OnTouch()
	{
		AudioManager.Instance.PlayAudioClip(touchAudio);
		SetActiveObject(touchShowObject, true);
	}

	// 공을 굴렸을 때
	public void OnFly()
	{
		AudioManager.Instance.PlayAudioClip(flyAudio);
		SetActiveObject(touchShowObject, false);
		SetActiveObject(flyShowObject, true);
	}

	// 충돌했을 때: 세게 부딪쳤을 때만 소리
	public void OnCollision(Collision collision)
	{
		if (collision.relativeVelocity.magnitude >= audioPlayMinimumForce)
			AudioManager.Instance.PlayAudioClip(collisionAudio);
	}

	private void SetActiveObject(GameObject go, bool isActive)
	{
		if (go != null)
			go.SetActive(isActive);
	}
}
