using UnityEngine;

/// <summary>
/// Passes item events on to both tournament and challenge UIs; both fields must be assigned.
/// </summary>
public class TempUI : MonoBehaviour
{
    public UIIngameTournament uiIngameTournament;
    public UIIngameChallenge uiIngameChallenge;

    bool m_isGamePlaying;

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
