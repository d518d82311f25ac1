using UnityEngine;
using GalleTec;

/// <summary>
/// Ui popup panel web login.
/// </summary>
public class UIPopupPanelWebLogin : UIPopupPanel
{
	/// <summary>
	/// 타이틀 레이블.
	/// </summary>
	public UILabel title_Label;

	/// <summary>
	/// 계정 레이블.
	/// </summary>
	public UILabel account_Label;

	/// <summary>
	/// 패스워드 레이블.
	/// </summary>
	public UILabel password_Label;

	/// <summary>
	/// 계정 정보 레이블.
	/// </summary>
	public UILabel accountInfo_Label;

	/// <summary>
	/// 패스워드 정보 레이블.
	/// </summary>
	public UILabel passwordInfo_Label;

	/// <summary>
	/// 버튼 ( 계정 복사하기 ).
	/// </summary>
	public GameObject btn_CopyAccount;

	/// <summary>
	/// 버튼 ( 패스워드 복사하기 ).
	/// </summary>
	public GameObject btn_CopyPassword;

	/// <summary>
	/// Copy_Labels.
	/// </summary>
	public UILabel[] copy_Labels;

	//-----------------------------------------------
	#region 화면 관련
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		// Both copy buttons share one handler, which tells them apart by the clicked object.
		UIEventListener.Get(btn_CopyAccount).onClick += OnClickFunction;
		UIEventListener.Get(btn_CopyPassword).onClick += OnClickFunction;
	}

	/// <summary>
	/// 화면이 호출될때..
	/// </summary>
	/// <param name="isFirst">If set to <c>true</c> is first.</param>
	protected override void OnIn(bool isFirst)
	{
		// Texts and login info are reloaded on every opening, so a language or account change
		// shows the next time the popup opens.
		LanguageCheck();
	}

	/// <summary>
	/// Languages the check.
	/// </summary>
	void LanguageCheck()
	{
		title_Label.text = Localization.GetString("Setting", "weblogin_title");
		account_Label.text = Localization.GetString("Setting", "weblogin_account");
		password_Label.text = Localization.GetString("Setting", "weblogin_password");

		API.WebLoginInfo weblogininfo = API.GetWebLoginInfo();
		accountInfo_Label.text = weblogininfo.account;
		passwordInfo_Label.text = weblogininfo.password;

		Localization.UpdateLabels(copy_Labels, "Setting", "copy");
	}
	#endregion

	/// <summary>
	/// Raises the click function event.
	/// </summary>
	/// <param name="go">Go.</param>
	void OnClickFunction(GameObject go)
	{
		if (go == btn_CopyAccount)
		{
			// Copies what the label shows, so the clipboard matches the screen rather than a fresh
			// API value.
			API.CopyTextToClipboard(accountInfo_Label.text);
		} else if (go == btn_CopyPassword)
		{
			API.CopyTextToClipboard(passwordInfo_Label.text);
		}
	}
}
