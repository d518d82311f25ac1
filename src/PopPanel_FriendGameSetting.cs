/*
 * A setup popup where the player picks the sport, the cost kind and the bet amount for a friend
 * room. SetInfo stores three indices, and In builds the sport list from the account's sport data
 * with a leading -1 "random" entry, loads the coin and gem amount tables, and draws the current
 * choice. Each arrow click moves one index with wraparound, and then all three rows are redrawn.
 * Confirm copies the indices onto mLeftFriendWar and closes the popup, while Cancel closes it
 * without writing anything. SetInfo should run before In, because In reads those indices to draw
 * the rows.
 */
using UnityEngine;

public class PopPanel_FriendGameSetting : GamePanel
{
	public UILabel TopTitle_Label ;
	public GameObject sporttypeleft_btn ;
	public GameObject sporttyperight_btn ;
	public UISprite sporttype_Sprite;
	public UILabel sporttypeTitle_Label ;
	public UILabel sporttype_Label ;
	public UILabel costTitle_Label ;
	public GameObject costkindleft_btn ;
	public GameObject costkindright_btn ;
	public UISprite costkind_Sprite ;
	public UILabel costkind_Label ;
	public GameObject costamountleft_btn ;
	public GameObject costamountright_btn ;
	public UILabel costamount_Label ;
	public GameObject Cancel_btn ;
	public UILabel Cancel_Label ;
	public GameObject Confirm_btn ;
	public UILabel Confirm_Label ;

	public LeftPanel_FriendWar mLeftFriendWar ;

	/// <summary>
	/// Position in sporttypearray, not a sport id; position 0 holds the -1 random entry.
	/// </summary>
	private int msportindex ;
	private int[] sporttypearray ;
	/// <summary>
	/// Coin and gem bet tables; the same mcostamountIndex selects from whichever one matches
	/// mcostkind.
	/// </summary>
	private int[] betcoinarray ;
	private int[] betgemarray ;
	private int msportset ;
	/// <summary>
	/// Cost kind as drawn by the Set*Cost* helpers: 0 free, 1 coin, 2 gem.
	/// </summary>
	private int mcostkind;
	private int mcostamountIndex;

	void Start () {
		UIEventListener.Get(sporttypeleft_btn).onClick += OnClickFunction;
		UIEventListener.Get(sporttyperight_btn).onClick += OnClickFunction;
		UIEventListener.Get(costkindleft_btn).onClick += OnClickFunction;
		UIEventListener.Get(costkindright_btn).onClick += OnClickFunction;
		UIEventListener.Get(costamountleft_btn).onClick += OnClickFunction;
		UIEventListener.Get(costamountright_btn).onClick += OnClickFunction;
		UIEventListener.Get(Cancel_btn).onClick += OnClickFunction;
		UIEventListener.Get(Confirm_btn).onClick += OnClickFunction;
	}

	void Update () {
		// Escape closes this popup only while it is the manager's current popup, so it does
		// nothing while another popup sits on top.
		if ( Input.GetKeyDown ( KeyCode.Escape ) && GamePanelManager.Instance.CurrentPopPanel == this )
		{
			GamePanelManager.Instance.ClosePopup ( this ) ;
		}
	}

	void InitialText()
	{
		TopTitle_Label.text = GalleTec.Localization.GetString("GameMode", "openroom_setting_title");
		sporttypeTitle_Label.text = GalleTec.Localization.GetString("GameMode", "openroom_sport");
		costTitle_Label.text = GalleTec.Localization.GetString("GameMode", "openroom_cost");
		Cancel_Label.text = GalleTec.Localization.GetString ("Common", "cancel");
		Confirm_Label.text = GalleTec.Localization.GetString ("Common", "confirm");
	}
	public override void In (UnityEngine.Events.UnityAction action = null)
	{
		var SportData = AccountManager.Instance.SportsData;
		int index = 0;
		// One slot more than SportData holds, because slot 0 is -1 (random); for keys "1", "4",
		// "7" the array becomes [-1, 1, 4, 7], in SportData's key order.
		sporttypearray = new int[SportData.Count+1];
		sporttypearray[0] = -1;
		foreach(string key in SportData.Keys)
		{
			index++;
			sporttypearray[index] = int.Parse(key);
		}
		betcoinarray = CSApi.Instance.GetFriendlyCashInfo().CoinArray;
		betgemarray = CSApi.Instance.GetFriendlyCashInfo().GemArray;
		// Draws the row from the stored index, so an index from SetInfo past the array's end would
		// throw here.
		int msporttype = sporttypearray[msportindex];
		sporttype_Sprite.spriteName = SetSportTypeSprite(msporttype);
		sporttype_Label.text = SetSportTypeText(msporttype);
		costkind_Sprite.spriteName = SetCostTypeSprite(mcostkind);
		costkind_Label.text = SetCostTypeText(mcostkind);
		// A cost kind outside 0-2 leaves the amount label as it was.
		if(mcostkind == 1)
		{
			costamount_Label.text = betcoinarray[mcostamountIndex].ToString();
		}
		else if(mcostkind == 2)
		{
			costamount_Label.text = betgemarray[mcostamountIndex].ToString();
		}
		else if(mcostkind == 0)
		{
			costamount_Label.text = "--";
		}
		InitialText ();
		base.In(action);
	}

	/// <summary>
	/// Stores the values without range checks; In and the click handler later use them directly as
	/// array indices.
	/// </summary>
	public void SetInfo (int sportindex, int costkind, int amountIndex)
	{
		msportindex = sportindex ;
		mcostkind = costkind ;
		mcostamountIndex = amountIndex;
	}

	public void OnClickFunction ( GameObject btn )
	{
		if ( btn == sporttypeleft_btn )
		{
			// Wraps around: with 4 entries, left from 0 goes to 3 and right from 3 goes back to 0.
			if(msportindex == 0)
			{
				msportindex = (sporttypearray.Length - 1);
			}
			else
			{
				msportindex--;
			}
		}
		else if ( btn == sporttyperight_btn )
		{
			if(msportindex == sporttypearray.Length - 1)
			{
				msportindex = 0;
			}
			else
			{
				msportindex++;
			}
		}
		else if ( btn == costkindleft_btn )
		{
			// The top cost kind depends on Level: below 10 only free and coin take turns (0↔1); at
			// 10 or above, left goes 0→2→1→0.
			mcostkind = (mcostkind == 0) ? ((AccountManager.Instance.Level >= 10) ? 2 : 1) : (mcostkind - 1);
		}
		else if ( btn == costkindright_btn )
		{
			// Right is the mirror of left: at the level's top kind it returns to 0, otherwise it
			// adds one, so at level 10+ it goes 0→1→2→0.
			mcostkind = (mcostkind == ((AccountManager.Instance.Level >= 10) ? 2 : 1)) ? 0 : (mcostkind + 1);
		}
		else if ( btn == costamountleft_btn )
		{
			// Wraps over betcoinarray's length; with 5 amounts, left from 0 gives 4. The index is
			// kept even while the cost kind is free.
			mcostamountIndex = (mcostamountIndex == 0) ? (betcoinarray.Length - 1) : (mcostamountIndex - 1) ;
		}
		else if ( btn == costamountright_btn )
		{
			mcostamountIndex = (mcostamountIndex == betcoinarray.Length - 1) ? 0 : (mcostamountIndex + 1) ;
		}
		else if ( btn == Cancel_btn )
		{
			ClosePopup();
		}
		else if ( btn == Confirm_btn )
		{
			//設定資料
			mLeftFriendWar.CreateSportKindindex = msportindex ;
			mLeftFriendWar.CreateKind = mcostkind;
			mLeftFriendWar.CreateAmount = mcostamountIndex;

			ClosePopup ();
		}
		// The redraw below runs after every click, including Cancel and Confirm after ClosePopup.
		int msporttype = sporttypearray[msportindex];
		sporttype_Sprite.spriteName = SetSportTypeSprite(msporttype);
		sporttype_Label.text = SetSportTypeText(msporttype);
		costkind_Sprite.spriteName = SetCostTypeSprite(mcostkind);
		costkind_Label.text = SetCostTypeText(mcostkind);
		if(mcostkind == 1)
		{
			costamount_Label.text = betcoinarray[mcostamountIndex].ToString();
		}
		else if(mcostkind == 2)
		{
			costamount_Label.text = betgemarray[mcostamountIndex].ToString();
		}
		else if(mcostkind == 0)
		{
			costamount_Label.text = "--";
		}
	}

	/// <summary>
	/// -1 maps to the random icon; any other value is cast to CommonDefine.Game and the enum name
	/// is appended, so a value with no enum member adds its digits instead.
	/// </summary>
	private string SetSportTypeSprite(int msporttype)
	{
		if(msporttype == -1)
		{
			return "Icon_s_Random";
		}
		else
		{
			return "Icon_s_" + (CommonDefine.Game)msporttype;
		}
	}

	/// <summary>
	/// The localization key under "Common" is the CommonDefine.Game name, built the same way as the
	/// sprite name.
	/// </summary>
	private string SetSportTypeText(int msporttype)
	{
		if(msporttype == -1)
		{
			return GalleTec.Localization.GetString("GameMode", "openroom_sport_ar");
		}
		else
		{
			return GalleTec.Localization.GetString("Common", ((CommonDefine.Game)msporttype).ToString() );
		}
	}

	/// <summary>
	/// Free and unknown kinds both give an empty sprite name, so no icon is shown.
	/// </summary>
	private string SetCostTypeSprite(int mcostkind)
	{
		if(mcostkind == 0)
		{
			return string.Empty;
		}
		else if(mcostkind == 1)
		{
			return "ICON_coin";
		}
		else if(mcostkind == 2)
		{
			return "ICON_crystal";
		}
		else
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// Unknown cost kinds produce empty label text.
	/// </summary>
	private string SetCostTypeText(int mcostkind)
	{
		if(mcostkind == 0)
		{
			return GalleTec.Localization.GetString("GameMode", "openroom_cost_free");
		}
		else if(mcostkind == 1)
		{
			return GalleTec.Localization.GetString("Common", "coin");
		}
		else if(mcostkind == 2)
		{
			return GalleTec.Localization.GetString("Common", "gem");
		}
		else
		{
			return string.Empty;
		}

	}
}
