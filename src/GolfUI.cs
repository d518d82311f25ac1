using UnityEngine;

/// <summary>
/// Forwards item effects to both tournament and challenge UIs; both must be assigned.
/// </summary>
public class GolfUI : MonoBehaviour
{
	public UIIngameTournament uiIngameTournament;
	public UIIngameChallenge uiIngameChallenge;

	bool m_isGamePlaying = false;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void PlayItem(CommonDefine.ItemType itemType)
	{
		uiIngameTournament.PlayItem(itemType);
		uiIngameChallenge.PlayItem(itemType);
	}
}
