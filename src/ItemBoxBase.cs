///////////////////////////////////////////////////////////////////////////////////////////////////
// ItemBoxBase 클래스
///////////////////////////////////////////////////////////////////////////////////////////////////
using UnityEngine;

/// <summary>
/// Runs a timed item box. Play marks it active with a stop time 5 time units after the given time.
/// Each UpdateTime call stops it once that time has passed and then always calls the OnUpdateTime
/// hook. Subclasses react to start and stop through OnPlay and OnStop. DoItem passes the box's item
/// type to the item manager and plays its sound; each of these happens only if that reference is
/// set.
/// </summary>
public abstract class ItemBoxBase : MonoBehaviourObject 
{
    public ItemManager itemManager;

    public AudioClip doItemAudioClip;

    protected abstract void OnPlay();
    protected abstract void OnStop();

    bool m_isPlay;
    float m_fStopTime;

    CommonDefine.ItemType m_itemType;

    public void Play(float currentTime)
    {
        m_isPlay = true;
        m_fStopTime = currentTime + 5.0f;

        OnPlay();
    }

    public void Stop()
    {
        m_isPlay = false;
        OnStop();
    }

    public void UpdateTime(float currentTime)
    {
        if(m_isPlay)
        {
            if(m_fStopTime < currentTime)
            {
                Stop();
            }
        }

        OnUpdateTime(currentTime);
    }

    public void SetItemType(CommonDefine.ItemType itemType)
    {
        m_itemType = itemType;
    }

    public void DoItem()
    {
        if (itemManager != null)
            itemManager.DoItem(m_itemType);

        if(doItemAudioClip != null)
            AudioManager.Instance.PlayAudioClip(doItemAudioClip);
    }

    public CommonDefine.ItemType ItemType
    {
        get { return m_itemType; }
    }

    public bool is_play()
    {
        return m_isPlay;
    }

    protected virtual void OnUpdateTime(float currentTime)
    {

    }
}
