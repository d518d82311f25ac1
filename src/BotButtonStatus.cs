/*
 * Drives the look of one bottom-bar button. setOnOff(true) widens and lifts it into its selected
 * state, and setOnOff(false) shrinks it back and refreshes its optional notification badge and
 * tutorial arrow. Width changes run as a short eased tween started by SetWidthTween, and
 * ScaleAnimation applies each step.
 */
using UnityEngine;

public class BotButtonStatus : MonoBehaviour {

	public GameObject micon;
	public GameObject mbg;
	public GameObject mLabel;
	public Animation mAnima;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void setOnOff(bool ison) {

		if (ison) {
			if(transform.FindChild("Notify_Obj")!=null) transform.FindChild("Notify_Obj").gameObject.SetActive(false);
			if(transform.FindChild("Arrow")!=null) transform.FindChild("Arrow").gameObject.SetActive(false);
			mLabel.SetActive(true);
			micon.transform.localPosition = new Vector2(0,45);
			micon.GetComponent<UISprite>().color = Color.white;
			// Expands from 190 to 330 wide. The off branch checks for exactly 330 to decide
			// whether to animate back.
			SetWidthTween(mbg.GetComponent<UISprite>() , 190 , 330);
			mbg.GetComponent<UISprite>().height = 220;
			mbg.GetComponent<UISprite>().spriteName = "Home_select_Y";
			mbg.transform.localPosition = new Vector3(0,0,0);
			if(!mAnima.isPlaying)
				mAnima.Play("baropen");

		} else {
			if(transform.FindChild("Notify_Obj")!=null){
				// The badge shows the count of new equipment: a count of 3 gives a visible badge
				// reading 3, and a count of 0 hides it.
				if(CSApi.Instance.GetNewEquipmentCount()>0){
					transform.FindChild("Notify_Obj").gameObject.SetActive(true);
					UILabel Count_Label = transform.FindChild("Notify_Obj").FindChild("Count_Label").gameObject.GetComponent<UILabel>();
					Count_Label.text = CSApi.Instance.GetNewEquipmentCount().ToString();
				}else{
					transform.FindChild("Notify_Obj").gameObject.SetActive(false);
				}

			}
			if(transform.FindChild("Arrow")!=null){
				if(!MainLobby.Instance.HasCompleteTutorial(900) || !MainLobby.Instance.HasCompleteTutorial(1000)) transform.FindChild("Arrow").gameObject.SetActive(true);
			}
			mLabel.SetActive(false);
			micon.transform.localPosition = new Vector3(0,0,0);
			micon.GetComponent<UISprite>().color = new Color(1 , 1 , 1 , 0.6f);
			mbg.GetComponent<UISprite>().height = 180;
			// A width of 330 means the button was expanded, so it tweens back and plays the close
			// animation. Any other width is set straight to 190 with no animation.
			if(mbg.GetComponent<UISprite>().width==330){
				SetWidthTween(mbg.GetComponent<UISprite>() , 330 , 190);
				if(!mAnima.isPlaying)
					mAnima.Play("barclose");
			}
			else
			{
				mbg.GetComponent<UISprite>().SetRect(0 , 0 , 190 , 181);
			}
			mbg.GetComponent<UISprite>().spriteName = "Home_select_N";
			mbg.transform.localPosition = new Vector3(0,-10,0);
		}
	}

	void SetWidthTween(UISprite mSprite , float from , float to){
		CocosAction.RunAction(this.gameObject,
		                      CCEaseBackOut.Create(
			CCActionTween.Create(0.2f,gameObject,"ScaleAnimation",mSprite,from,to )
		));
	}
	/// <summary>
	/// Tween step: paras[0] holds the current value, read as an int with 0 as the fallback, and
	/// paras[1] holds the sprite whose width it sets.
	/// </summary>
	private void ScaleAnimation(object[] paras)
	{

		int _X = GalleTec.Utilities.LoadInt(paras[0], 0);
		UISprite m_Group = (UISprite)paras[1];
		m_Group.width = _X;
	}
}
