/*
 * Shows the daily attendance reward board the first time the popup opens: past days are marked as
 * collected and today's slot is animated. On close it either shows the news or starts the first
 * tutorial step. The attendance count, the reward list and the maximum count come from
 * AccountManager; the count is one-based and is turned into a zero-based slot index. The OK button
 * closes the popup through Out.
 */
using UnityEngine;
using GalleTec;

public class UIPopupPanelDailyReward : UIPopupPanel 
{
	#region Inspector

	public DailyRewardEffect[]	rewardEffects;
	public GameObject[]			reward_Objs;

	public UILabel	title_Label;
	public UILabel	des_1_Label;
	public UILabel	reward_1_Label;
	public UILabel	reward_2_Label;
	public UILabel	reward_3_Label;
	public UILabel	state_Label;
	public UILabel	next_Label;

	public Transform	background_Transform;
	public Transform	confirm_Transform;

	public Mainmenu mainMenu;
	public UIPopupPanelSportSelect uiPopupPanelSportSelect;

	public GameObject Btn_Ok;
	#endregion

	private void Awake()
	{
		UIEventListener.Get(Btn_Ok).onClick += OnClick;
	}
	
	protected override void OnIn( bool isFirstCall )
	{
		// When isFirstCall is false, the board and labels stay as they were last set.
		if( isFirstCall == false )
			return;

		// Example: DailyAttendanceCnt 3 gives index 2, so slots 0–2 get effects, slots 0–1 show
		// Get, slot 2 animates, and LanguageCheck receives 3.
		int index = AccountManager.Instance.DailyAttendanceCnt - 1;
		int maxCount = AccountManager.Instance.DailyAttendanceRewardMaxCnt;
		AccountManager.DailyReward[] rewards = AccountManager.Instance.DailyRewards;
		PlayGetAnimation( index, rewards );

		LanguageCheck( index + 1 );
	}

	protected override void OnOut()
	{
		PlayTutorial_1();
	}

	private void Reset ()
	{
		for(int i = 0; i < rewardEffects.Length; i++)
		{
			rewardEffects[i].SetActive(false);
		}

		for(int i = 0; i < reward_Objs.Length; i++)
		{
			reward_Objs[i].transform.FindChild("Get").gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// If tutorial 100 is complete, the news is shown; otherwise a one-step tutorial is built on
	/// the sport-select left button, using text keyed 101.
	/// </summary>
	private void PlayTutorial_1()
	{
		if(AccountManager.Instance.HasCompletedTutorial(100))
		{
			mainMenu.ShowNews ();
		}
		else
		{
			string content_0;
			content_0 = Localization.GetString("Tutorial", 101.ToString());
			// The tutorial's callback presses the left button on the sport-select popup.
			Tutorial tut1 = new Tutorial(uiPopupPanelSportSelect.btn_Left.transform, content_0, new Vector2(105,105), Vector2.zero, true, false, delegate() 
			{
				uiPopupPanelSportSelect.OnPress(uiPopupPanelSportSelect.btn_Left,false);
			});

			var tutList = new System.Collections.Generic.Dictionary<int, Tutorial>();
			tutList.Add(0, tut1);
			TutorialManagerCles.Instance().SetTutorial(tutList);

			TutorialManagerCles.Instance().ShowTutorial(false);
		}
	}

	private void PlayGetAnimation ( int index, AccountManager.DailyReward[] rewards )
	{
		for(int i = 0; i < rewardEffects.Length; i++)
		{
			// Effects are on for every slot up to and including today's index.
			if(i <= index)
			{
				rewardEffects[i].SetActive(true);
			}
		else
			{
				rewardEffects[i].SetActive(false);
			}
		}

		for(int i = 0; i < reward_Objs.Length; i++)
		{
			// Each reward object must have children named Get, Icon, Type_Label and Count_Label,
			// or FindChild returns null and the access throws.
			GameObject get = reward_Objs[i].transform.FindChild("Get").gameObject;
			get.SetActive(false);

			UISprite icon = reward_Objs[i].transform.FindChild("Icon").gameObject.GetComponent<UISprite>();

			string spriteName = string.Empty;
			string label = string.Empty;
			// The rewards array is indexed by slot, so it needs at least reward_Objs.Length
			// entries; other reward types leave the sprite name and label key empty.
			switch(rewards[i].rewardType)
			{
			case CommonDefine.DailyAttendanceRewardType.GameMoney:
				spriteName = "Reward_coin_small";
				label = "DailyReward_RewardInfo_GameMoney";
				break;
				
			case CommonDefine.DailyAttendanceRewardType.Cash:
				spriteName = "Reward_diamond_small";
				label = "DailyReward_RewardInfo_Cash";
				break;
				
			case CommonDefine.DailyAttendanceRewardType.ConsumeItem:
				spriteName = "Reward-Sprites_icon_box";
				label = "DailyReward_RewardInfo_ConsumeItem";
				break;
			}

			icon.spriteName = spriteName;
			icon.MakePixelPerfect();

			UILabel type = reward_Objs[i].transform.FindChild("Type_Label").gameObject.GetComponent<UILabel>();
			type.text = Localization.GetString("Original", label);

			UILabel count = reward_Objs[i].transform.FindChild("Count_Label").gameObject.GetComponent<UILabel>();
			// The N0 format adds group separators and drops decimals, for example 12000 becomes
			// 12,000 in an English culture.
			count.text = rewards[i].amount.ToString("N0");

			// Slots after today only get Get hidden and no animation.
			if(i == index)
			{
				Animation anim = reward_Objs[i].GetComponent<Animation>();
				anim.Play();
			}
			else if(i < index)
			{
				get.SetActive(true);
			}
		}
	}

	private void LanguageCheck (int current)
	{
		title_Label.text = Localization.GetString("DailyReward", "daily_title");
		des_1_Label.text = Localization.GetString("DailyReward", "daily_des_1");

		// The key is built from the one-based day, for example day 3 reads reward_get_3.
		state_Label.text = Localization.GetString("DailyReward", "reward_get_" + current);
		// Below the maximum, the next day's number (current+1) is shown; at or above it, the
		// full-attendance message is shown.
		next_Label.text = current < AccountManager.Instance.DailyAttendanceRewardMaxCnt ? Localization.GetString("Original", "DailyReward_EffectInfo",current+1) : Localization.GetString("Original", "DailyReward_EffectInfo_Full");
		
		reward_1_Label.text = Localization.GetString("DailyReward", "reward_1");
		reward_2_Label.text = Localization.GetString("DailyReward", "reward_2");
		reward_3_Label.text = Localization.GetString("DailyReward", "reward_3");
	}

	#region Event

	private void OnClick( GameObject btn )
	{
		// The handler checks the sender, because it is registered as a general click listener.
		if( Btn_Ok == btn )
		{
			Out();
		}
	}

	#endregion


}
