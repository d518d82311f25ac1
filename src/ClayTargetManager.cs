/*
 * Owns the per-type target pools and launches each round. Awake builds one queue per target type
 * from clayTargetGroups and registers every target with ClayFire. Play launches a random number of
 * targets, and each launch reuses the least recently launched target of its type. Item and coin
 * launches come on top of the regular target of the same call.
 */
using UnityEngine;
using System.Collections.Generic;

public class ClayTargetManager : MonoBehaviour 
{
	public ClayTargetForce[] clayTargetForces; // 3종류의 시작지점에 따른 다른 값이 필요

	public ItemManager itemManager;
	public ClayFire clayFire;

	public GameObject[] clayTargetGroups;

	int m_iNextCoinTargetCount;

	Queue<ClayTarget>[] m_qClayTargets;

	void Awake()
	{
		m_qClayTargets = new Queue<ClayTarget>[(int)ClayDefine.TargetType.type_count];
		for(int i = 0; i < m_qClayTargets.Length; ++i)
		{
			m_qClayTargets[i] = new Queue<ClayTarget>();
			// clayTargetGroups is read in enum order, so it needs one group per type up to
			// type_count.
			ClayTarget[] clayTargets = clayTargetGroups[i].GetComponentsInChildren<ClayTarget>();
			clayFire.SetTargets(clayTargets);
			foreach(ClayTarget clayTarget in clayTargets)
			{
				m_qClayTargets[i].Enqueue(clayTarget);
			}
		}
	}

	/// <summary>
	/// During max fever, a round is skipped while every max-fever target is already in flight.
	/// </summary>
	public void Play()
	{
		// 한번에 생성될 타겟만큼 하나씩 생성한다
		if(ClayGameSystem.Instance.IsMaxFever && IsAllPlaying(ClayDefine.TargetType.MaxFever))
			return;
		
		int c = ClayGameSystem.Instance.TargetCount;
		for(int i = 0; i < c; ++i)
		{
			PlayTarget();
		}
	}

	public void PlayCoin(int count)
	{
		m_iNextCoinTargetCount = count;
	}

	bool IsAllPlaying(ClayDefine.TargetType type)
	{
		int index = ClayDefine.TargetTypeToIndex(type);
		foreach(ClayTarget clayTarget in m_qClayTargets[index])
		{
			if(!clayTarget.IsPlaying)
				return false;
		}
		return true;
	}

	/// <summary>
	/// An item or coin target is launched in addition to the regular target below, not instead of
	/// it. Item time takes priority over pending coins.
	/// </summary>
	void PlayTarget()
	{
		// 타겟 생성
		if(itemManager.IsItemTime(ClayGameSystem.Instance.CurrentTime))
		{
			PlayTarget(ClayDefine.TargetType.Item);
			itemManager.NextItem(ClayGameSystem.Instance.CurrentTime);
		}
		else if(m_iNextCoinTargetCount > 0)
		{
			PlayTarget(ClayDefine.TargetType.Coin);
			m_iNextCoinTargetCount --;
		}

        ClayDefine.TargetType targetType;
        if (ClayGameSystem.Instance.IsMaxFever)
        {
            targetType = ClayDefine.TargetType.MaxFever;
        }
        else
        {
            targetType = ClayGameSystem.Instance.MakeTargetType();
        }
        PlayTarget(targetType);
	}
	
	void PlayTarget(ClayDefine.TargetType type)
	{
		int index = ClayDefine.TargetTypeToIndex(type);
		
		Vector3 startPosition;
		Vector3 force;
		// clayTargetForces is indexed by the same type index, so each launched type needs a force
		// entry.
		clayTargetForces[index].GetForce(ClayGameSystem.Instance.EndPositionSize01, out startPosition, out force);

		ClayTarget clayTarget = m_qClayTargets[index].Dequeue(); // 가장 오래전에 사용한 놈 부터 꺼낸다
		clayTarget.Play(startPosition, force);
		// Re-enqueueing at the back rotates the pool. If every target of the type is flying, the
		// oldest one is reset and launched from its new start.
		m_qClayTargets[index].Enqueue(clayTarget);
	}
}
