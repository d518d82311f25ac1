/*
 * Turns touch input into shots. Each frame while the game plays, it checks the gun's fire-rate
 * gates, aims the gun at the touch and hit-tests every registered target in screen space. Targets
 * arrive from ClayTargetManager through SetTargets, and Start loads the gun model from the
 * equipped item's asset bundle.
 */
using UnityEngine;
using System.Collections.Generic;

public class ClayFire : MonoBehaviourObject
{
	public Camera gameCamera;
	public Camera uiCamera;

	ClayGun m_clayGun;

	List<ClayTarget> m_vTargets = new List<ClayTarget>();

	void Awake()
	{
		if(gameCamera == null) gameCamera = Camera.main;
	}

	void Start()
	{
		InitEquipment();
	}

	void Update()
	{
		if(ClayGameSystem.Instance.IsPlaying)
		{	
			// A fresh press goes through the gun's Pressed gate. Only without a fresh press does
			// holding fire through Press, which also requires an auto-fire gun. Both gates stamp
			// the fire time when they return true.
			if(InputHelper.IsPressed) // 일반 사격
			{
				if(m_clayGun.Pressed) // 총의 딜레이
				{
					Shot(InputHelper.TouchPos);
				}
			}
			else if(InputHelper.IsPress) // 연사
			{
				if(m_clayGun.Press) // 총의 딜레이
				{
					Shot(InputHelper.TouchPos);
				}
			}
		}
	}
	
	void InitEquipment()
	{
		CSApi.Equipment equip = CSApi.Instance.GetCurrentInfo ().currentEquip [2];
		string assetName;
		if (equip == null) {
			assetName = EquipmentResources.Instance.GetDefaultAssetFullPath(CommonDefine.Game.ClayShooting);
		} else {
			assetName = EquipmentResources.Instance.GetAssetFullPath(equip.spriteID);
		}
		AssetBundle asset = AssetBundle.LoadFromFile(assetName);
		GameObject obj = (GameObject)Instantiate(asset.LoadAsset("gun"));
		obj.transform.parent = _transform;
		obj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		m_clayGun = obj.GetComponent<ClayGun>();
		// Unload(false) frees the bundle but keeps the instantiated gun alive.
		asset.Unload(false);
    }
	
	void Shot(Vector3 pos)
	{
		if(!ClayGameSystem.Instance.IsPlaying) return;
		if(ClayGameSystem.Instance.IsFireLock) return;
		// Touches on GUI-layer objects seen by the UI camera fire nothing.
		if(Physics.Raycast(uiCamera.ScreenPointToRay(pos), 10000.0f, 1 << LayerMask.NameToLayer("GUI"))) return;
		
		Vector3 targetPos = pos;
		// Depth 5000 gives a far world point, so the gun turns along the line of sight rather than
		// toward the near plane.
		targetPos.z = 5000.0f;
		targetPos = gameCamera.ScreenToWorldPoint(targetPos);
		
		Vector3 direction = targetPos - _position;
		_transform.localRotation = Quaternion.FromToRotation(new Vector3(0.0f, 0.0f, 1.0f), direction);
		
		// 충돌체크
		Queue<ClayTarget> hitTargets = new Queue<ClayTarget>();
		foreach(ClayTarget clayTarget in m_vTargets)
		{
			if(!clayTarget.IsPlaying)
				continue;

			// 타겟의 스크린상 좌표를 구해서 범위 체크 
			Vector3 targetScreenPos = gameCamera.WorldToScreenPoint(clayTarget._position); 
			// Zeroing depth keeps the distance a pure screen-space measure.
			targetScreenPos.z = 0.0f;

			// Example: a 160 px radius with a ratio of 1.5 accepts touches within 240 px of the
			// target's screen center.
			float checkDis = ClayDefine.ShotCheckDistance * clayTarget.hitDistanceRatio;
			if(checkDis >= Vector3.Distance(pos, targetScreenPos))
			{
				hitTargets.Enqueue(clayTarget);
			}
		}

		// Only a shot that reaches no target stops the combo. The gun's hit sound plays once,
		// however many targets are hit.
		if(hitTargets.Count == 0)
		{
			ClayGameSystem.Instance.FailedFire();
		}
		else
		{
			m_clayGun.PlayHit(ClayGameSystem.Instance.IsMaxFever);
		}

		// 맞은 타겟 처리
		foreach(ClayTarget clayTarget in hitTargets)
		{
			clayTarget.Hit();
		}

		m_clayGun.PlayShot(ClayGameSystem.Instance.IsMaxFever);
	}

	public void SetTargets(ClayTarget[] targets)
	{
		m_vTargets.AddRange(targets);
	}

	public void SetTarget(ClayTarget target)
	{
		m_vTargets.Add(target);
	}
}
