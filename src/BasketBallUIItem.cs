/*
 * Shows one item icon at a time: Play maps the item type to an index, hides the previously shown
 * icon, shows the new one and plays the animation at the same index.
 */
using UnityEngine;

public class BasketBallUIItem : MonoBehaviour
{
    public GameObject[] itemObjects;
    public string[] itemObjectAnimation;

    private int m_lastIdx;
    void Awake()
    {
        m_lastIdx = -1;
    }

    // Method
    public void Play(CommonDefine.ItemType itemType)
    {
        int idx = CommonDefine.ItemTypeToIndex(itemType);

        if (m_lastIdx >= 0)
        {
            itemObjects[m_lastIdx].SetActive(false);
        }

        itemObjects[idx].SetActive(true);

        GetComponent<Animation>().Stop();
        GetComponent<Animation>().Play(itemObjectAnimation[idx]);

        m_lastIdx = idx;
    }
}
