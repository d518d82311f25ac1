/*
 * Hides its own GameObject when the close button is clicked, or passes CloseSelf to
 * FacebookManager's login call when the login object is clicked.
 */
using UnityEngine;

using GalleTec;

public class FistInControl : MonoBehaviour
{

	public GameObject Close_Btn;
	public GameObject login_Obj;
	
	void Start () {
		UIEventListener.Get(Close_Btn).onClick += OnClickFunction;
		UIEventListener.Get(login_Obj).onClick += OnClickFunction;
	}

	void OnClickFunction(GameObject btn)
	{
		if (btn == Close_Btn)
		{
			CloseSelf ();
		}
		else if ( btn == login_Obj)
		{
			FacebookManager.Instance().FacebookLogin(CloseSelf);
		}
	}

	void CloseSelf()
	{
		gameObject.SetActive(false);
	}

}
