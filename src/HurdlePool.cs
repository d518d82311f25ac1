/*
 * Keeps fixed sets of scene objects for reuse. Init collects the children under each configured
 * root, hides them, and queues them. Each getter takes the front object and puts it straight back
 * at the end, so objects are handed out round robin: one is reused only after all the others have
 * been handed out. The caller repositions and shows what it gets, and nothing is given back.
 * Hurdles have one queue per type, filled from the special-stage roots when the game system
 * reports a special stage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HurdlePool : MonoBehaviour
{
    /// <summary>
    /// Six roots indexed by (int)HurdleType; the loop in Init and the array in m_qHurdlePools both
    /// assume six.
    /// </summary>
    public GameObject[] hurdleRoots = new GameObject[6];
	public GameObject[] specialStageHurdleRoots = new GameObject[6];
	public GameObject ballons;
    public GameObject notices;
    public GameObject itemBoxes;
    public GameObject itemCoins;
	public GameObject tracks;

    private Queue<HurdleHurdle>[] m_qHurdlePools = new Queue<HurdleHurdle>[6];
	private Queue<HurdleBallon> m_qBallons;
    private Queue<HurdleNotice> m_qNotices;
    private Queue<HurdleItemBox> m_qItemBox;
    private Queue<HurdleItemCoin> m_qItemCoin;
	private Queue<HurdleTrackBottom> m_qTrakcBottoms;

	public void Init()
	{
		for (int i = 0; i < 6; i++)
		{
			HurdleHurdle[] hurdles = this.hurdleRoots[i].GetComponentsInChildren<HurdleHurdle>();
            HurdleHurdle[] specialHurdles = this.specialStageHurdleRoots[i].GetComponentsInChildren<HurdleHurdle>();

		    // Both sets are hidden below, so the set not in use stays off for the whole game.
		    HurdleHurdle[] usingHurdles = HurdleGameSystem.Instance.IsSpecialStage ? specialHurdles : hurdles;
            this.m_qHurdlePools[i] = new Queue<HurdleHurdle>(usingHurdles);

            foreach (HurdleHurdle hurdle in hurdles)
                hurdle.SetActive(false);

			foreach (HurdleHurdle hurdle in specialHurdles)
                hurdle.SetActive(false);
		}

		this.m_qBallons = new Queue<HurdleBallon>(this.ballons.GetComponentsInChildren<HurdleBallon>());
		foreach (HurdleBallon ballon in this.m_qBallons)
			ballon.Stop();

        this.m_qNotices = new Queue<HurdleNotice>(this.notices.GetComponentsInChildren<HurdleNotice>());
        foreach (HurdleNotice notice in this.m_qNotices)
            notice.Stop();

		this.m_qItemBox = new Queue<HurdleItemBox>(this.itemBoxes.GetComponentsInChildren<HurdleItemBox>());
        foreach (HurdleItemBox itemBox in this.m_qItemBox)
            itemBox.Stop();

		this.m_qItemCoin = new Queue<HurdleItemCoin>(this.itemCoins.GetComponentsInChildren<HurdleItemCoin>());
        foreach (HurdleItemCoin itemCoin in this.m_qItemCoin)
            itemCoin.Stop();

		this.m_qTrakcBottoms = new Queue<HurdleTrackBottom>(this.tracks.GetComponentsInChildren<HurdleTrackBottom>());
		foreach (HurdleTrackBottom trackBottom in this.m_qTrakcBottoms)
		{
            Debug.Log("In");
			trackBottom.Stop();
		}
	}

	public HurdleHurdle GetHurdle(HurdleDefine.HurdleType hurdleType)
	{
        int index = (int)hurdleType;
        // An empty queue for a type gives null, which happens when that type's root has no hurdle
        // children.
        if (this.m_qHurdlePools[index].Count == 0)
            return null;

		HurdleHurdle hurdle = this.m_qHurdlePools[index].Dequeue();
        this.m_qHurdlePools[index].Enqueue(hurdle);

		return hurdle;
	}

	public HurdleBallon GetBallon()
	{
		// The other getters do not check for empty; Dequeue throws if the root had no children.
		HurdleBallon ballon = this.m_qBallons.Dequeue();
		this.m_qBallons.Enqueue(ballon);

		return ballon;
	}

    public HurdleItemBox GetItemBox()
    {
        HurdleItemBox itemBox = this.m_qItemBox.Dequeue();
        this.m_qItemBox.Enqueue(itemBox);

        return itemBox;
    }

    public HurdleItemCoin GetItemCoin()
    {
        HurdleItemCoin itemCoin = this.m_qItemCoin.Dequeue();
        this.m_qItemCoin.Enqueue(itemCoin);

        return itemCoin;
    }

	public HurdleTrackBottom GetTrackBottom()
	{
		HurdleTrackBottom trackBottom = this.m_qTrakcBottoms.Dequeue();
		this.m_qTrakcBottoms.Enqueue(trackBottom);

		return trackBottom;
	}

    public HurdleNotice GetNotice()
    {
        HurdleNotice notice = this.m_qNotices.Dequeue();
        this.m_qNotices.Enqueue(notice);

        return notice;
    }
}
