/*
 * Plays the effect and sound for a picked-up item. It first stops the previous item's object and
 * sound, so only one item effect runs at a time.
 */
using UnityEngine;

public class UIIngameItem : MonoBehaviour
{
	public AudioClip[] itemAudioClip;

	public AnimationObject[] itemObjects;

	public GameObject[] deactiveActiveSkills;

	private int m_lastIdx;

	private void Awake()
	{
		this.m_lastIdx = -1;
	}

	public void Play(CommonDefine.ItemType itemType)
	{
		// The item's index selects the same slot in all three arrays, so they must line up;
		// m_lastIdx of -1 means no previous item.
		int num = CommonDefine.ItemTypeToIndex(itemType);
		if (this.m_lastIdx >= 0)
		{
			if (this.itemObjects[this.m_lastIdx] != null)
			{
				this.itemObjects[this.m_lastIdx].SetActive(false);
			}
			AudioManager.Instance.StopAudioClip(this.itemAudioClip[this.m_lastIdx]);
		}
		AudioManager.Instance.PlayAudioClip(this.itemAudioClip[num]);
		if (this.itemObjects[num] != null)
		{
			this.itemObjects[num].PlayAnimation();
		}
		if (this.deactiveActiveSkills[num] != null && this.deactiveActiveSkills[num].activeSelf)
		{
			this.deactiveActiveSkills[num].SetActive(false);
		}
		this.m_lastIdx = num;
	}
}
