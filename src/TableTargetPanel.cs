/*
 * Shows a countdown ring for an incoming shot. Play stores the shot time, then each frame picks
 * the sprite and edge flag from the first targetStateInfos entry whose showTime exceeds the time
 * remaining. Shot, or running past forceStopTime, resets it to defaultTargetStateInfo.
 */
using UnityEngine;

public class TableTargetPanel : MonoBehaviour
{
    [System.Serializable]
    public class TargetStateInfo
    {
        public string spriteName;
        public bool isEdge;
        public float showTime;
    }

    public UISprite ringSprite;
    public GameObject edgeSprite;
    public TargetStateInfo[] targetStateInfos;
    public TargetStateInfo defaultTargetStateInfo;

    public float forceStopTime = -0.3f;

    private bool m_isShot;
    private float m_fShotTime;
    private float m_fMaxShowTime;

	void Awake()
    {
        foreach(var targetStateInfo in targetStateInfos)
        {
            if(targetStateInfo.showTime > m_fMaxShowTime)
            {
                m_fMaxShowTime = targetStateInfo.showTime;
            }
        }
    }

    void Update()
    {
	    if(m_isShot)
        {
            UpdateState();
        }
    }

    public void Play(float shotTime)
    {
        m_isShot = true;
        m_fShotTime = shotTime;
    }

    public void Shot()
    {
        Stop();
    }

    private void Stop()
    {
        m_isShot = false;
        ChangeTargetSprite(defaultTargetStateInfo);
    }

    void UpdateState()
    {
        // Remaining time turns negative after the shot moment; with forceStopTime at -0.3, a ball
        // 0.35 s late gives -0.35 and the panel stops.
        float remainTime = m_fShotTime - TableGameSystem.Instance.CurrentTime;
        if(remainTime < forceStopTime)
        {
            Stop();
            return;
        }

        // The first entry in array order wins, so entries need ascending showTime for the nearest
        // threshold to apply; e.g. with 0.5 then 1.0, at 0.7 remaining the 1.0 entry is chosen. If
        // the remaining time is above every showTime, the sprite stays as it was.
        foreach (var targetStateInfo in targetStateInfos)
        {
            if(remainTime < targetStateInfo.showTime)
            {
                ChangeTargetSprite(targetStateInfo);
                break;
            }
        }
    }

    void ChangeTargetSprite(TargetStateInfo info)
    {
        ringSprite.spriteName = info.spriteName;
        edgeSprite.SetActive(info.isEdge);
    }
}
