using UnityEngine;

public class RouletteRewardShowControl : MonoBehaviour {
    public PopPanle_DailyRollBonus mPopPanel_Daily;

    public GameObject[] mobj;


	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        // At most one of the two objects is shown, and neither is shown when NowRoulette is not 1
        // or 2.
        mobj[0].SetActive(mPopPanel_Daily.NowRoulette == 1);
        mobj[1].SetActive(mPopPanel_Daily.NowRoulette == 2);
	}
}
