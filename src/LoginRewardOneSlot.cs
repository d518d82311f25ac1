using System.Collections;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// One day of the login bonus calendar: the day, its reward and the received stamp. Today's stamp
/// drops in with PlayLoginAnimation.
/// </summary>
public class LoginRewardOneSlot : MonoBehaviour
{
	public UILabel day_Label;
	public RewardItem rewardItem;
	public GameObject received_Obj;

	public const float stampTime = 0.3f;

	public void SetInfo(CSApi.LoginReward info)
	{
		day_Label.text = GalleTec.Localization.GetString("Common", "day", info.day);
		rewardItem.SetInfo(info.type, info.giveAmount, info.itemID, 0, 0);
		received_Obj.SetActive(info.isReceived);
	}

	public void PlayLoginAnimation(UnityAction action)
	{
		StartCoroutine(Stamp(action));
	}

	IEnumerator Stamp(UnityAction action)
	{
		received_Obj.SetActive(true);

		// The stamp shrinks from twice its size onto the day.
		float time = 0f;
		while (time < stampTime)
		{
			float scale = Mathf.Lerp(2f, 1f, time / stampTime);
			received_Obj.transform.localScale = new Vector3(scale, scale, 1f);
			yield return null;
			time += Time.deltaTime;
		}
		received_Obj.transform.localScale = Vector3.one;

		if (action != null)
		{
			action();
		}
	}
}
