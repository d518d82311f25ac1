using UnityEngine;

public class RankListOneSlotButton : MonoBehaviourObject {
	
	public enum Mode
	{
		None = 0,
		SendPossible,     // 스테미너 보낼 수 있어
		SendOk,           // 스테미너를 보낼 수 있는데 아직 보낼 수 있는 시간이 아님
		SendMeOn,         // 나에게 보내기를 켜야해
		SendPossibleSleep, // 보낼 수 있는 휴먼 유저
		SendOff,          // 이 유저는 스태미너를 보낼 수 없음
	}

	public GameObject giftObject;
	public UILabel gift_Label;
	public GameObject[] buttons;
	Mode m_lastMode = Mode.None;

	public string defaultButton = "Send";
	public string okButton = "Sent";
	public string disableButton = "Off";
	public string onButton = "On";
	public string sleepButton = "Sleep";

	/// <summary>
	/// The gift badge updates on every call, because isDoubleGift can change without the mode
	/// changing. The button swap runs only when the mode differs from the last one.
	/// </summary>
	public void SetMode(Mode mode, bool isDoubleGift) {

		if(mode == Mode.SendPossible || mode == Mode.SendPossibleSleep)
		{
			gift_Label.text = GalleTec.Localization.GetString("Original", "GiftPoint", "X2");
			giftObject.SetActive(isDoubleGift);
		}
		else
		{
			giftObject.SetActive(false);
		}

		if(m_lastMode == mode)
			return;
		
		switch(mode) {
		case Mode.SendPossible:
			SetButton(defaultButton);
			break;
		case Mode.SendOk:
			SetButton(okButton);
			break;
		case Mode.SendMeOn:
			SetButton(onButton);
			break;
		case Mode.SendOff:
			SetButton(disableButton);
			break;
		case Mode.SendPossibleSleep:
			SetButton(sleepButton);
			break;
		}

		m_lastMode = mode;
	}
	
	/// <summary>
	/// Buttons are matched by GameObject name against the strings above: the one with that name is
	/// shown and every other is hidden.
	/// </summary>
	void SetButton(string name) {
		for(int i=0; i < buttons.Length; i++) {
			if(buttons[i].name!= name) {
				buttons[i].SetActive(false);
			} else {
				buttons[i].SetActive(true);
			}
		}
	}	
}
