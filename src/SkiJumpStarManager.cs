/*
 * Places a row of pooled star objects along the player's flight line once per flight, and scores
 * each star when the player passes its line position. Awake hides every child of each container
 * and pools the children by EStar index. The first LineCollision after AllRemove places the stars.
 * Every LineCollision then collects the stars behind the given position, playing a sound and
 * adding event score. Update pulls each collected star toward the player and hides it on arrival.
 * AllRemove must run between flights, or the next flight keeps the old stars and places none.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 비행 경로 위의 별: 날아오를 때 점프 게이지 레벨과 정확도의 배치 패턴으로 놓고, 플레이어가 지나가면 점수
/// </summary>
public class SkiJumpStarManager : MonoBehaviour
{
	// 별.

	private class Star
	{
		public Transform transform;
		public SkiJumpDefine.EStar type;
		public float linePosition;
		public bool collision;
	}

	private const int												STAR_SLOT_COUNT = 4;					// 한 번에 놓는 별 수.
	private const float												STAR_LINE_START = 0.2f;					// 첫 별의 라인 좌표.
	private const float												STAR_LINE_STEP = 0.05f;					// 별 사이 라인 간격.

	public Transform[]												m_StarContainers = null;				// 종류별 (EStar 순서) 별 부모 GameObject.
	public AudioClip												m_StarSound = null;						// 별 획득 소리.

	/// <summary>
	/// One pool per EStar value, indexed like m_StarContainers; m_StarPoolIndex holds each pool's
	/// round-robin cursor.
	/// </summary>
	private List<Transform>[]										m_StarPools;
	private int[]													m_StarPoolIndex;
	private List<Star>												m_ActiveStars = new List<Star>();
	private bool													m_IsSetting = false;					// 이번 비행에 별을 놓았는지.

	protected void Awake()
	{
		m_StarPools = new List<Transform>[m_StarContainers.Length];
		m_StarPoolIndex = new int[m_StarContainers.Length];

		for (int i = 0; i < m_StarContainers.Length; ++i)
		{
			m_StarPools[i] = new List<Transform>();

			for (int j = 0; j < m_StarContainers[i].childCount; ++j)
			{
				Transform star = m_StarContainers[i].GetChild(j);
				star.gameObject.SetActive(false);
				m_StarPools[i].Add(star);
			}
		}
	}

	protected void Update()
	{
		SkiJumpPlayer player = SkiJumpGameSystem.Instance.m_Player;

		// 먹은 별은 플레이어에게 날아가서 사라진다.
		for (int i = m_ActiveStars.Count - 1; i >= 0; --i)
		{
			// Iterating backwards lets RemoveAt drop an arrived star without skipping the star
			// after it.
			Star star = m_ActiveStars[i];

			if (!star.collision)
				continue;

			star.transform.position = Vector3.MoveTowards(star.transform.position, player._position, SkiJumpDefine.STAR_MOVE_SPEED * Time.deltaTime);

			// MoveTowards returns the target itself once the remaining distance is within one
			// frame's step, so the star lands exactly on the player and passes this test.
			if (Vector3.Distance(star.transform.position, player._position) <= Mathf.Epsilon)
			{
				star.transform.gameObject.SetActive(false);
				m_ActiveStars.RemoveAt(i);
			}
		}
	}

	/// <summary>
	/// 라인과의 충돌. 비행의 첫 호출에서 별을 놓는다.
	/// </summary>
	public void LineCollision(float _LinePosition)
	{
		if (!m_IsSetting)
		{
			m_IsSetting = true;
			SettingStars();
		}

		foreach (Star star in m_ActiveStars)
		{
			// Each star scores only once, because collision is set before scoring. Every star
			// whose linePosition is below the passed position counts, so passing 0.3 collects the
			// stars at 0.2 and 0.25 in the same call.
			if (!star.collision && star.linePosition < _LinePosition)
			{
				star.collision = true;

				if (m_StarSound != null)
				{
					AudioManager.Instance.PlayAudioClip(m_StarSound);
				}

				SkiJumpGameSystem.Instance.AddEventScore(GetScore(star.type));
			}
		}
	}

	/// <summary>
	/// 전부 지운다.
	/// </summary>
	public void AllRemove()
	{
		foreach (Star star in m_ActiveStars)
		{
			star.transform.gameObject.SetActive(false);
		}

		m_ActiveStars.Clear();
		m_IsSetting = false;
	}

	private void SettingStars()
	{
		SkiJumpPlayer player = SkiJumpGameSystem.Instance.m_Player;
		// Accuracy is capped at PERFECT so it stays a valid pattern index. The gauge level is the
		// outer index of the normal pattern, while fever mode uses a table indexed by accuracy
		// alone.
		int accuracy = Mathf.Min((int)SkiJumpGameSystem.Instance.Accuracy, (int)SkiJumpDefine.EAccuracy.PERFECT);
		int level = (int)SkiJumpGameSystem.Instance.JumpGaugeLevel;

		for (int slot = 0; slot < STAR_SLOT_COUNT; ++slot)
		{
			SkiJumpDefine.EStar type;

			if (SkiJumpGameSystem.Instance.NowFeverMode)
				type = SkiJumpDefine.FEVER_STAR_ARRANGEMENT_PATTERN[accuracy, slot];
			else
				type = SkiJumpDefine.STAR_ARRANGEMENT_PATTERN[level, accuracy, slot];

			Transform tr = NextStar(type);

			// If there is no pool for the type, or the pool is empty, this slot gets no star.
			if (tr == null)
				continue;

			// Slots 0 to 3 land at line positions 0.2, 0.25, 0.3 and 0.35.
			float line = STAR_LINE_START + STAR_LINE_STEP * slot;

			// Placed 0.2 units above the flight path point at that line position.
			tr.position = player.FlyPoistion(line) + (Vector3.up * 0.2f);
			tr.gameObject.SetActive(true);

			Star star = new Star();
			star.transform = tr;
			star.type = type;
			star.linePosition = line;
			star.collision = false;
			m_ActiveStars.Add(star);
		}
	}

	private Transform NextStar(SkiJumpDefine.EStar type)
	{
		int index = (int)type;

		if (index >= m_StarPools.Length || m_StarPools[index].Count == 0)
			return null;

		// Round-robin: with three stars pooled, successive calls hand out 0, 1, 2 and then 0
		// again.
		Transform star = m_StarPools[index][m_StarPoolIndex[index]];
		m_StarPoolIndex[index] = (m_StarPoolIndex[index] + 1) % m_StarPools[index].Count;

		return star;
	}

	private int GetScore(SkiJumpDefine.EStar type)
	{
		switch (type)
		{
			case SkiJumpDefine.EStar.GOLD:
				return SkiJumpDefine.STAR_GOLD_SCORE;
			case SkiJumpDefine.EStar.RAINBOW:
				return SkiJumpDefine.STAR_RAINBOW_SCORE;
			// SILVER and any other type score as silver.
			default:
				return SkiJumpDefine.STAR_SILVER_SCORE;
		}
	}
}
