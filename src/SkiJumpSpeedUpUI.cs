using UnityEngine;

public class SkiJumpSpeedUpUI : MonoBehaviour {

    float m_Delay;

    public GameObject m_Right;
    public GameObject m_Life;

    // Use this for initialization
    void Start () {
        // Hides itself at startup; Unity calls Update only on active objects, so the guide clips
        // run only after Play shows it.
        gameObject.SetActive(false);
    }
	
	// Update is called once per frame
	void Update () {

        // Restarting each clip once it stops loops both guides for as long as the object stays
        // visible.
        if (!m_Life.GetComponent<Animation>().isPlaying)
        {
            m_Life.GetComponent<Animation>().Play("PlayGuide_Type1");
        }

        if (!m_Right.GetComponent<Animation>().isPlaying)
        {
            m_Right.GetComponent<Animation>().Play("PlayGuide_Type1");
        }
    }

    public void Play()
    {
        // Only toggles visibility.
        if (!gameObject.activeSelf)
            gameObject.SetActive(true);
    }

    public void Stop()
    {
        if (gameObject.activeSelf)
            gameObject.SetActive(false);
    }
}
