/*
 * Controls a group of child coins as a timed set. Play shows every coin and runs an optional
 * Animation until an end time. The owner must call UpdateTime with the current time so the group
 * hides itself once that time has passed.
 */
using UnityEngine;
using System.Collections.Generic;

public class IngameItemCoins : MonoBehaviour {

	private bool m_isPlaying = false;
	private float m_fCoinEndTime = 0;
	
	private List<IngameItemCoin> m_vCoins= new List<IngameItemCoin>(); 

	void Awake()
	{
		// Collected once in Awake; GetComponentsInChildren skips inactive objects by default, so
		// coins must be active at that point.
		IngameItemCoin[] coins = GetComponentsInChildren<IngameItemCoin>();
		foreach (IngameItemCoin coin in coins) 
		{
			m_vCoins.Add(coin);
		}
	}

	void Start () 
	{
		Stop();
	}

	public void UpdateTime(float currentTime)
	{
		// Requires a time strictly later than the end time; a time equal to it keeps the coins
		// shown.
		if (m_isPlaying == true && m_fCoinEndTime < currentTime)
		{
			Stop();
		}
	}

	public void Play(float endTime)
	{
		foreach (IngameItemCoin coin in m_vCoins) 
		{
			coin.Play();
		}

		// The bool cast uses Unity's object check, so a missing component skips the animation.
		if ((bool)this.GetComponent<Animation> ()) 
		{
			this.GetComponent<Animation> ().Play ();
		}

		m_fCoinEndTime = endTime;
		m_isPlaying = true;
	}
	
	public void Stop()
	{
		m_isPlaying = false;
		foreach (IngameItemCoin coin in m_vCoins) 
		{
			coin.Stop();
		}
	}

	public bool is_play() { return m_isPlaying; }
	public List<IngameItemCoin> get_coins() { return m_vCoins; }
}
