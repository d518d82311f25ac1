/*
 * Runs a daily roulette popup with free, ad-unlocked and paid spins. In resets the state and fills
 * five rolling slots with random rewards. A spin click asks the server to start the roulette in
 * one of three ways: directly, after a video ad, or after an order, a store purchase and a retried
 * final confirmation. The show runs as chained tweens. Four reward objects slide one after another
 * to pos4. Then five slots scroll left in 360-unit steps, wrapping from past -720 to 720 and
 * slowing down, and end by showing the server's result. ChangeBtnStatus gates the buttons on
 * alreadybuycash, canChange and alreadyfree.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GalleTec;

public class PopPanle_DailyRollBonus:GamePanel {
	public PopPanel_RewardList mpopRewardList;
	public GameObject close_btn;

	public GameObject PopGet_Obj;
	public UILabel PopGetTitle_Label;
	public UILabel PopGetReward_Label;
	public UILabel PopGetDes_Label;
	public GameObject PopGet_Btn;
	public UILabel PopGet_Label;

	public DailyRobotControl mRobotControl;

	public UITexture RouletteBg_Texture;
	public UITexture RouletteFrame_Texture;
	public GameObject RouletteShine_Obj;
	public GameObject RewardRoll_List;
	public GameObject Arrow_obj;

	public GameObject[] Reward_obj = new GameObject[4];
	public GameObject[] RewardRoll_obj = new GameObject[5];

	public GameObject Spin_Btn;
	public UISprite SpinBg_Sprite;
	public UILabel Spin_Label;
	public UILabel SpinCost_Label;

	public GameObject List_Btn;
	public UISprite ListBg_Sprite;
	public UILabel List_Label;
	public UISprite ListICon_Sprite;

	public GameObject ChangeTab_Btn;
	public UISprite ChangeBg_Sprite;
	public UISprite ChangeIcon_Sprite;
	public UILabel Chance_Label;

	public GameObject Reward_List;
	public int NowRoulette;
	/// <summary>
	/// Compared with &gt; in Update, so the order of the enum values matters.
	/// </summary>
	public RouletteStatus NowStatus = RouletteStatus.Free;
	private bool alreadyfree = false;

	public enum RouletteStatus {
		Free = 0,
		ADFree,
		BuyShop,
		GetReward,
	}
	public UILabel BigTitle_Label;
	public GameObject AD_Icon_obj;

	public UIPlaySound msound;
	public UIPlaySound mWin;

	private CSApi.RouletteAllInfo mInfo;
	private int retryCount;
	private bool freespin;

	void Start()
	{
		UIEventListener.Get (close_btn).onClick += OnClickFunction;

		UIEventListener.Get (Spin_Btn).onClick += OnClickFunction;
		UIEventListener.Get (ChangeTab_Btn).onClick += OnClickFunction;
		UIEventListener.Get (List_Btn).onClick += OnClickFunction;

		UIEventListener.Get (PopGet_Btn).onClick += OnClickFunction;
		ResetFirstShowObj ();
		// Start sets these slide targets, overwriting any values set in the inspector.
		pos4 [0] = new Vector3 (-352, 195, 0);
		pos4 [1] = new Vector3 (331, 240, 0);
		pos4 [2] = new Vector3 (-356, -226, 0);
		pos4 [3] = new Vector3 (327, -123, 0);
	}
	void Update(){
		// Escape closes the popup only when the status is above Free, matching the hidden close
		// button in Free.
		if(Input.GetKeyDown(KeyCode.Escape) && GamePanelManager.Instance.CurrentPopPanel == this && NowStatus > RouletteStatus.Free )
			GamePanelManager.Instance.ClosePopup( this );
	}
	void InitialText()
	{
		BigTitle_Label.text = Localization.GetString ("Roulette", "roulette_name_free");
		Spin_Label.text = Localization.GetString ("Roulette", "btn_spin_free");
		Chance_Label.text = Localization.GetString ("Roulette", "btn_roulette_change");
		List_Label.text = Localization.GetString ("Roulette", "btn_roulette_rewardinfo");

		PopGetTitle_Label.text = Localization.GetString ("Roulette", "roulette_spinok_title");
		PopGetDes_Label.text = Localization.GetString ("Roulette", "roulette_spinok_tip");
		PopGet_Label.text = Localization.GetString ("Common", "confirm");
	}
	public override void In(UnityEngine.Events.UnityAction action = null)
	{
		InitialText ();
		// Resets the per-open flags so that a new opening allows one free spin.
		freespin = false;
		alreadybuycash = false;
		NowRoulette = 1;
		NowStatus = RouletteStatus.Free;
		ButtonRouletteStatus ();
		canChange = false;
		mInfo = CSApi.Instance.GetRouletteInfo ();
		for (int i = 0; i<RewardRoll_obj.Length; i++) {
			// Random.Range with ints excludes its maximum, so the index stays within 0 to Count-1
			// of the first roulette type's list.
			RewardRoll_obj [i].GetComponent<RollReward> ().SetReward (mInfo.mRolettTypeInfo [NowRoulette - 1].RouletteTypeInfo [Random.Range (0, mInfo.mRolettTypeInfo [NowRoulette - 1].RouletteTypeInfo.Count)],false);
		}
		Reward_List.SetActive (false);
		RewardRoll_List.SetActive (false);
		Arrow_obj.SetActive (false);
		// The change tab starts disabled until a result sets canChange.
		ChangeTab_Btn.GetComponent<BoxCollider> ().enabled = false;
		ChangeIcon_Sprite.color = Color.gray;
		ChangeBg_Sprite.color = Color.gray;
		Chance_Label.color = Color.gray;
		ChangeRouletteStatus (NowRoulette);
		mRobotControl.ChangRobotKind ();
		base.In (action);
	}
	protected override void OnOut ()
	{
		// Leaving the panel requests the roulette info again with no callback.
		CSApi.Instance.GetRoulette (null);
	}
	protected override void OnIn ()
	{
		mRobotControl.RobotSet ("RobotIn");
	}

	void OnClickFunction(GameObject btn)
	{
		if (btn == Spin_Btn) {
			// Stops any running tween sequence on this object before a new spin request.
			CocosAction.StopAllActions (gameObject);
			switch (NowStatus) {
			case RouletteStatus.Free:
				// freespin becomes true after a successful free start, so repeated clicks send no
				// second free request.
				if (!freespin)
					CSApi.Instance.StartRoulette (1, OnStartRoulette);
				break;
			case RouletteStatus.ADFree:
				CSApi.Instance.CallAdvertisement (11, OnCallAdvertisement);
				break;
			case RouletteStatus.BuyShop:
				// The paid path continues in OnRouletteOrder, which buys the product of the second
				// roulette type.
				CSApi.Instance.RouletteOrder (2, OnRouletteOrder);
				break;
			}
		} else if (btn == PopGet_Btn) {
			// Confirming the result puts the sliding slots back to the origin, ends the robot
			// show, and re-enables the buttons.
			ResetFirstShowObj ();
			mRobotControl.EndShow ();
			PopGet_Obj.SetActive (false);
			ChangeBtnStatus (true);
		} else if (btn == ChangeTab_Btn) {
			mRobotControl.NormalChangeRobot ();
		} else if(btn == close_btn){
			ClosePopup ();
		}else if (btn == List_Btn) {
			GamePanelManager.Instance.PlayPopup (mpopRewardList);
		}
	}
	void OnRouletteOrder(bool isSuccess, object userdata)
	{
		if (isSuccess) {
			// Buys the product with the order's purchase token; on success OnPurchase starts the
			// final confirmation.
			GalleTec.API.Purchase( CSApi.Instance.GetRouletteInfo().mRolettTypeInfo[1].ProductID,
				CSApi.Instance.GetOrderInfo().purchaseToken, AccountManager.Instance.BillingIdentity, AccountManager.Instance.UID,
				"YOUR_BILLING_PUBLIC_KEY", OnPurchase);
		}
		else {

			GamePanelManager.Instance.PlayMessage(Localization.GetString("Common", "title"),
				Localization.GetString("Common", "MessageBox_Error_Common"));
		}
	}
	void OnPurchase(bool isSuccess, object userData){
		if (isSuccess) {
			StartCoroutine(FinalOrder(0.0f));
		}else {
			// Error code -11 offers the account bind flow instead of the generic purchase error.
			if (GalleTec.API.GetPurchaseInfo().error == -11) {
				GamePanelManager.Instance.PlayMessage(Localization.GetString("Menu", "bind"),
					Localization.GetString("Shop", "buy_first_desc"), () => {
						GalleTec.API.AccountSwitchAndBind(OnAccountSwitchAndBind);
					});
			}else {
				GamePanelManager.Instance.PlayMessage(Localization.GetString("Common", "title"),
					Localization.GetString("Shop", "buy_error"));
			}
		}
	}
	/// <summary>
	/// Waits before confirming, so the first attempt runs at once (delay 0) and retries run two
	/// seconds apart.
	/// </summary>
	IEnumerator FinalOrder(float delay){
		yield return new WaitForSeconds(delay);
		CSApi.Instance.RouletteFinal (2, CSApi.Instance.GetOrderInfo().purchaseToken, OnRouletteFinal);
	}
	void OnRouletteFinal(bool isSuccess, object userData){
		if (isSuccess) {
					retryCount = 0;
			// Marks the paid spin as used; ChangeBtnStatus then keeps Spin disabled while the
			// status is BuyShop.
			alreadybuycash = true;
			mRobotControl.StartShow ();
				} else {
					// Retries up to 15 times after the first failure, for at most 16 confirmation
					// calls. retryCount is reset on success or when giving up, so the next
					// purchase starts fresh.
					if(retryCount < 15){
						retryCount++;
						StartCoroutine(FinalOrder(2.0f));
					}else{
						retryCount = 0;
						GamePanelManager.Instance.PlayMessage(Localization.GetString("Common", "title"),
							Localization.GetString("Shop", "buy_error"));
					}
				}
	}
	void OnAccountSwitchAndBind(bool isSuccess, object userData) {
		if (isSuccess) {
			GamePanelManager.Instance.PlayMessage(Localization.GetString("Menu", "bind"),
				Localization.GetString("Menu", "switch_success"), Restart);
		}else {
			GamePanelManager.Instance.PlayMessage(Localization.GetString("Menu", "bind"),
				Localization.GetString("Menu", "switch_error"), null);
		}
	}
	/// <summary>
	/// After an account switch, refreshes the token, clears cached friend, pool and rank data, and
	/// returns to the title scene.
	/// </summary>
	void Restart() {
		GalleTec.API.RefreshToken();
		FriendManager.Instance.ClearAll();
		PoolManager.Instance.ClearAll();
		RankManager.Instance.Reset();
		SceneManager.Instance.ChangeSceneAsync(SceneManager.Scene.Title);
	}
	void OnCallAdvertisement(bool isSuccess, object userdata)
	{
		if (isSuccess) {
			CSApi.ADInfo mInfo = CSApi.Instance.GetADInfo ();
			// Plays the video only when the daily count is unlimited (-1) or below the limit;
			// otherwise the click does nothing.
			if (mInfo.GetBonusCount == -1 || mInfo.TodayBonusCount < mInfo.GetBonusCount)
			{
				GalleTec.ADAPI.ShowVideoAd( string.Empty, OnVideoAd);
			}
		}
	}
	void OnVideoAd(bool isSuccess, object userData) {
		if (isSuccess ) {
			// Once an ad spin is used, the change tab can no longer be enabled.
			alreadyfree = true;
			CSApi.Instance.StartRoulette (1, OnStartRoulette);
		}
	}
	public void OnStartRoulette(bool isSuccess, object userdata)
	{
		if (isSuccess) {
			mRobotControl.StartShow ();
			// freespin is set only for the Free status, so ad spins do not block a later free
			// click.
			if (NowStatus == RouletteStatus.Free)
				freespin = true;
		}
	}

	public int index = 0;
	public Vector3[] pos4 = new Vector3[4];
	public Vector3[] pos10 = new Vector3[10];
	/// <summary>
	/// Slides Reward_obj[index] to pos over 0.2 seconds, then calls playsound and CheckObject by
	/// method name. Renaming those methods breaks the chain silently.
	/// </summary>
	public void SetRunAction4(Vector3 pos){
		CocosAction.StopAllActions (Reward_obj [index]);
		CocosAction.RunAction (Reward_obj [index], 
			CCSequence.Create (
				CCEaseBackIn.Create (CCMoveTo.Create (0.2f, pos,CCCoordinate.Local) ),
				CCCallFunc.Create (gameObject, "playsound"),
				CCCallFunc.Create (gameObject, "CheckObject")));
	}
	void playsound(){
		msound.Play ();
	}
	/// <summary>
	/// Advances to the next slot. With index 0 moved first, the calls move slots 1, 2 and 3. When
	/// index reaches 3, the robot loop starts and the buttons are re-enabled while the last slide
	/// is still running. At index 4 the chain stops.
	/// </summary>
	public void CheckObject(){
		index++;
		if (index < pos4.Length) {
			SetRunAction4 (pos4 [index]);
			if (index == pos4.Length - 1) {
				mRobotControl.PlayLoop ();
				ChangeBtnStatus (true);
			}
		}
	}
	public void makeRewardRoll(){
		RewardRoll_List.SetActive (true);
		Arrow_obj.SetActive (true);
		RunSelect ();
	}

	/// <summary>
	/// Runs 20 steps that move all five slots 360 units left. There are 16 fast 0.15-second steps,
	/// then eased steps of 0.35, 0.45 and 0.65 seconds, then a 0.8-second bounce. CheckPosition
	/// runs around each step, and GetRewardShow runs at the end.
	/// </summary>
	public void RunSelect(){
		CocosAction.RunAction (gameObject, 
			CCSequence.Create(
			CCRepeat.Create(CCSequence.Create(CCCallFunc.Create(gameObject, "CheckPosition"),
				CCSpawn.Create(
					CCMoveBy.Create (RewardRoll_obj [0], 0.15f, new Vector3 (-360, 0, 0), CCCoordinate.Local),
					CCMoveBy.Create (RewardRoll_obj [1], 0.15f, new Vector3 (-360, 0, 0), CCCoordinate.Local),
					CCMoveBy.Create (RewardRoll_obj [2], 0.15f, new Vector3 (-360, 0, 0), CCCoordinate.Local),
					CCMoveBy.Create (RewardRoll_obj [3], 0.15f, new Vector3 (-360, 0, 0), CCCoordinate.Local),
					CCMoveBy.Create (RewardRoll_obj [4], 0.15f, new Vector3 (-360, 0, 0), CCCoordinate.Local)
				),
				CCCallFunc.Create(gameObject, "CheckPosition")),16),
			CCSequence.Create(CCCallFunc.Create(gameObject, "CheckPosition"),
				CCActionEase.Create(CCSpawn.Create(
					CCMoveBy.Create (RewardRoll_obj [0], 0.35f, new Vector3 (-360, 0, 0), CCCoordinate.Local),
					CCMoveBy.Create (RewardRoll_obj [1], 0.35f, new Vector3 (-360, 0, 0), CCCoordinate.Local),
					CCMoveBy.Create (RewardRoll_obj [2], 0.35f, new Vector3 (-360, 0, 0), CCCoordinate.Local),
					CCMoveBy.Create (RewardRoll_obj [3], 0.35f, new Vector3 (-360, 0, 0), CCCoordinate.Local),
					CCMoveBy.Create (RewardRoll_obj [4], 0.35f, new Vector3 (-360, 0, 0), CCCoordinate.Local)
				)), 
				CCCallFunc.Create(gameObject, "CheckPosition")),
			CCSequence.Create(CCCallFunc.Create(gameObject, "CheckPosition"),
				CCActionEase.Create(CCSpawn.Create(
					CCMoveBy.Create (RewardRoll_obj [0], 0.45f, new Vector3 (-360, 0, 0), CCCoordinate.Local),
					CCMoveBy.Create (RewardRoll_obj [1], 0.45f, new Vector3 (-360, 0, 0), CCCoordinate.Local),
					CCMoveBy.Create (RewardRoll_obj [2], 0.45f, new Vector3 (-360, 0, 0), CCCoordinate.Local),
					CCMoveBy.Create (RewardRoll_obj [3], 0.45f, new Vector3 (-360, 0, 0), CCCoordinate.Local),
					CCMoveBy.Create (RewardRoll_obj [4], 0.45f, new Vector3 (-360, 0, 0), CCCoordinate.Local)
				)), 
				CCCallFunc.Create(gameObject, "CheckAnswerPosition")),
			CCSequence.Create(CCCallFunc.Create(gameObject, "CheckPosition"),
				CCActionEase.Create(CCSpawn.Create(
					CCMoveBy.Create (RewardRoll_obj [0], 0.65f, new Vector3 (-360, 0, 0), CCCoordinate.Local),
					CCMoveBy.Create (RewardRoll_obj [1], 0.65f, new Vector3 (-360, 0, 0), CCCoordinate.Local),
					CCMoveBy.Create (RewardRoll_obj [2], 0.65f, new Vector3 (-360, 0, 0), CCCoordinate.Local),
					CCMoveBy.Create (RewardRoll_obj [3], 0.65f, new Vector3 (-360, 0, 0), CCCoordinate.Local),
					CCMoveBy.Create (RewardRoll_obj [4], 0.65f, new Vector3 (-360, 0, 0), CCCoordinate.Local)
				)), 
				CCCallFunc.Create(gameObject , "CheckPosition")),
			CCSequence.Create(CCCallFunc.Create(gameObject, "CheckPosition"),
				CCEaseBounceOut.Create(CCSpawn.Create(
					CCMoveBy.Create (RewardRoll_obj [0], 0.8f, new Vector3 (-360, 0, 0), CCCoordinate.Local),
					CCMoveBy.Create (RewardRoll_obj [1], 0.8f, new Vector3 (-360, 0, 0), CCCoordinate.Local),
					CCMoveBy.Create (RewardRoll_obj [2], 0.8f, new Vector3 (-360, 0, 0), CCCoordinate.Local),
					CCMoveBy.Create (RewardRoll_obj [3], 0.8f, new Vector3 (-360, 0, 0), CCCoordinate.Local),
					CCMoveBy.Create (RewardRoll_obj [4], 0.8f, new Vector3 (-360, 0, 0), CCCoordinate.Local)
				)), 
				CCCallFunc.Create(gameObject, "GetRewardShow"))
			));
	}
	int runindex = 0;
	/// <summary>
	/// A slot that has moved past -720 jumps to 720 with a new random reward. For example, a slot
	/// at -720 moves to -1080 and is sent to 720. Random rewards always come from the first
	/// roulette type.
	/// </summary>
	void CheckPosition(){
		msound.Play ();
		foreach (GameObject RouuI in RewardRoll_obj) {
			if (RouuI.transform.localPosition.x < -720) {
				RouuI.transform.localPosition = new Vector3 (720, 0, 0);
				RouuI.GetComponent<RollReward> ().SetReward (mInfo.mRolettTypeInfo [0].RouletteTypeInfo [Random.Range (0, mInfo.mRolettTypeInfo [0].RouletteTypeInfo.Count)],false);
			}
		}
		runindex++;

	}
	void GetRewardShow(){
		mWin.Play ();
		// Toggles NowRoulette between 1 and 2 after each result.
		NowRoulette = NowRoulette == 1 ? 2 : 1;
		RewardRoll_obj [2].GetComponent<RollReward> ().SetReward (CSApi.Instance.GetRouletteResult(),true);
		canChange = true;
		// Builds the text as the localized bonus name, using the table chosen by CheckConstkey,
		// plus two spaces and the amount.
		PopGetReward_Label.text = Localization.GetString (CheckConstkey (CSApi.Instance.GetRouletteResult ().Type), CSApi.Instance.GetRouletteResult ().ADBonusName) + "  " + CSApi.Instance.GetRouletteResult ().GiveAmount;
		PopGet_Obj.SetActive (true);
	}
	/// <summary>
	/// Chooses the localization table by reward type. Types 3 and 5 have their own tables; 1, 2, 4
	/// and any other value use Common.
	/// </summary>
	string CheckConstkey(int type){
		switch (type) {
		case 1:
		case 2:
			return "Common";
		case 3:

			return "ItemName";
		case 5:
			return "Box";
		default:
			return "Common";
		}
	}
	void CheckAnswerPosition(){
		foreach (GameObject RouuI in RewardRoll_obj) {
			if (RouuI.transform.localPosition.x < -720) {
				RouuI.transform.localPosition = new Vector3 (720, 0, 0);
				RouuI.GetComponent<RollReward> ().SetReward (CSApi.Instance.GetRouletteResult (),false);
			}
		}
	}

	bool canChange;
	bool alreadybuycash;
	public void ChangeRouletteStatus(int num)
	{
		// Roulette 1 shows a white background without shine; any other number shows yellow with
		// shine.
		if (num == 1) {
			RouletteBg_Texture.color = Color.white;
			RouletteShine_Obj.SetActive (false);
		}
		else{
			RouletteBg_Texture.color = Color.yellow;
			RouletteShine_Obj.SetActive (true);
		}
		ChangeBtnStatus (true);
	}
	/// <summary>
	/// Passing false grays out and disables Spin, List and Change. Passing true enables Spin and
	/// List, then may disable Spin again. Change is enabled only when a result exists and no ad
	/// spin was used; otherwise it is left unchanged.
	/// </summary>
	public void ChangeBtnStatus(bool ison)
	{
		if (!ison) {
			Spin_Btn.GetComponent<BoxCollider> ().enabled = false;
			Spin_Label.color = Color.gray;
			SpinBg_Sprite.color = Color.gray;
			SpinCost_Label.color = Color.gray;

			List_Btn.GetComponent<BoxCollider> ().enabled = false;
			List_Label.color = Color.gray;
			ListICon_Sprite.color = Color.gray;
			ListBg_Sprite.color = Color.gray;

			ChangeTab_Btn.GetComponent<BoxCollider> ().enabled = false;
			ChangeIcon_Sprite.color = Color.gray;
			ChangeBg_Sprite.color = Color.gray;
			Chance_Label.color = Color.gray;
		} else {
			Spin_Btn.GetComponent<BoxCollider> ().enabled = true;
			Spin_Label.color = Color.white;
			SpinBg_Sprite.color = Color.white;
			SpinCost_Label.color = Color.white;

			List_Btn.GetComponent<BoxCollider> ().enabled = true;
			List_Label.color = Color.white;
			ListICon_Sprite.color = Color.white;
			ListBg_Sprite.color = Color.white;
			if (alreadybuycash && NowStatus == RouletteStatus.BuyShop) {
				Spin_Btn.GetComponent<BoxCollider> ().enabled = false;
				Spin_Label.color = Color.gray;
				SpinBg_Sprite.color = Color.gray;
				SpinCost_Label.color = Color.gray;	
			}
			if (canChange && !alreadyfree) {
				ChangeTab_Btn.GetComponent<BoxCollider> ().enabled = true;
				ChangeIcon_Sprite.color = Color.white;
				ChangeBg_Sprite.color = Color.white;
				Chance_Label.color = Color.white;
			}
		}
	}

	public void ButtonRouletteStatus()
	{
		switch(NowStatus)
		{
		case RouletteStatus.Free:
			close_btn.SetActive (false);
			Spin_Label.text = Localization.GetString ("Roulette", "btn_spin_free");
			BigTitle_Label.text = Localization.GetString ("Roulette", "roulette_name_free");
			SpinCost_Label.text = string.Empty;
			AD_Icon_obj.SetActive (false);
			break;
		case RouletteStatus.ADFree:
			close_btn.SetActive (true);
			Spin_Label.text = Localization.GetString ("Roulette", "btn_spin_free");
			BigTitle_Label.text = Localization.GetString ("Roulette", "roulette_name_free");
			SpinCost_Label.text = string.Empty;
			AD_Icon_obj.SetActive (true);
			break;
		case RouletteStatus.BuyShop:
			close_btn.SetActive (true);
			Spin_Label.text = Localization.GetString ("Roulette", "btn_spin_cash");
			BigTitle_Label.text = Localization.GetString ("Roulette", "roulette_name_cash");
			string purchase = string.Empty;
			// This local mInfo hides the roulette info field of the same name.
			GalleTec.API.ProductInfo mInfo = GalleTec.API.GetProductInfo();
			for( int i = 0; i < mInfo.products.Length; i ++ )
			{
				// If several products match, the last one sets the price; if none match, the cost
				// label stays empty.
				if (mInfo.products [i].id == CSApi.Instance.GetRouletteInfo ().mRolettTypeInfo [1].ProductID) {
					purchase = mInfo.products[i].currencySymbol + mInfo.products[i].price;
				}
			}
			SpinCost_Label.text = purchase;
			AD_Icon_obj.SetActive (false);
			break;
		default:
			break;
		}
	}
	public void ResetFirstShowObj(){
		// Moves all four reward objects back to the local origin in one instant spawn action.
		CocosAction.RunAction (gameObject, 
			CCSpawn.Create(  
				CCSetPosition.Create (Reward_obj[0], new Vector3 (0, 0, 0), CCCoordinate.Local),
				CCSetPosition.Create (Reward_obj[1], new Vector3 (0, 0, 0), CCCoordinate.Local),
				CCSetPosition.Create (Reward_obj[2], new Vector3 (0, 0, 0), CCCoordinate.Local),
				CCSetPosition.Create (Reward_obj[3], new Vector3 (0, 0, 0), CCCoordinate.Local)
			)
		);
		Reward_List.SetActive (false);
	}
}
