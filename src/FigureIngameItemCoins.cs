/*
 * Runs a timed coin bonus over the coin pieces found among its children. Play starts every piece
 * and any Animation, then sets a deadline and a count of nine. Each HitCoin awards one coin
 * through the game system, and the bonus stops when the count reaches zero or when UpdateTime sees
 * the deadline has passed.
 */
using UnityEngine;
using System.Collections.Generic;

public class FigureIngameItemCoins : MonoBehaviour
{
	private int m_iCurrCoinCount = 0;

	private bool m_isPlaying;
	private float m_fCoinEndTime;
	private List<IngameItemCoin> m_vCoins = new List<IngameItemCoin>();

	private void Awake()
	{
		// Set
		IngameItemCoin[] temp = GetComponentsInChildren<IngameItemCoin>();
		for (int iCount = 0; iCount < temp.Length; iCount++)
		{
			m_vCoins.Add(temp[iCount]);
		}
	}

	private void Start()
	{
		Stop();
	}

	// Update Time
	public void UpdateTime(float currentTime)
	{
		if (m_isPlaying && m_fCoinEndTime < currentTime)
		{
			Stop();
		}
	}

	// play
	public void Play(float endTime)
	{
		for (int iCount = 0; iCount < m_vCoins.Count; iCount++)
		{
			m_vCoins[iCount].Play();
		}

		if (GetComponent<Animation>())
		{
			GetComponent<Animation>().Play();
		}

		m_fCoinEndTime = endTime;
		m_isPlaying = true;
		m_iCurrCoinCount = 9;
	}

	public void Stop()
	{
		m_isPlaying = false;

		for (int iCount = 0; iCount < m_vCoins.Count; iCount++)
		{
			m_vCoins[iCount].Stop();
		}
	}

	public void HitCoin()
	{
		// Hits that arrive after a stop award nothing.
		if (!m_isPlaying) return;

		FigureGameSystem.Instance.AddCoin();

		if ((--m_iCurrCoinCount) == 0)
		{
			Stop();
		}
	}

	public bool is_play()
	{
		return m_isPlaying;
	}
}
