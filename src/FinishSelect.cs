using UnityEngine;

public class FinishSelect : MonoBehaviour {

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// Opens the tournament ready screen after a sport has been chosen.
    /// </summary>
    public void FinishSelectSport() {
        MainLobby.Instance.ShowTournamentReady();
    }
}
