/*
 * Drives the guide character shown during tutorials; it lives in a persistent object cloned from a
 * Resources prefab. Tutorial holds one step's target, message, highlight size and offset, and
 * options, and SetTutorial and ShowTutorial pass steps to the ClesScript on the PanelTutorial
 * child. PetRoot's x scale marks visibility, where 0 or less means hidden, so ShowTutorial and
 * ShowMenu scale it in first. ClesIn and ClesOut tween that scale over 0.25 seconds and store a
 * callback that OnClesAnimation runs when the tween ends.
 */
using UnityEngine;
using System.Collections.Generic;

public class Tutorial {
	public Transform obj_Transform;
	public string message;
	public Vector2 scale;
	public Vector2 offset;
	public bool clesAtCenter;
	public bool shouldReturn;
	public UnityEngine.Events.UnityAction action;
	public Tutorial(Transform _obj_Transform, string _message, Vector2 _scale, Vector2 _offset, bool _clesAtCenter = false, bool _shouldReturn = false, UnityEngine.Events.UnityAction _action = null) {
		obj_Transform = _obj_Transform;
		message = _message;
		scale = _scale;
		offset = _offset;
		clesAtCenter = _clesAtCenter;
		shouldReturn = _shouldReturn;
		action = _action;
	}
}
public class TutorialManagerCles : MonoBehaviour {
	
	public static TutorialManagerCles _instance;

	UnityEngine.Events.UnityAction m_action;

	public static void Init() {
		_instance = Instance();
	}


	public bool IsTutorial()
	{
		ClesScript clesScript = transform.FindChild("PanelTutorial").gameObject.GetComponent<ClesScript>();
		return clesScript.IsTutorial();
	}

	public static TutorialManagerCles Instance() {
		if (_instance == null) {
			GameObject go = Instantiate(Resources.Load("Cles") as GameObject) as GameObject;
			go.name = "Cles";
			_instance = go.AddComponent<TutorialManagerCles>();
			DontDestroyOnLoad(go);
		}
		return _instance;
	}
	public void SetTutorial(Dictionary<int, Tutorial> dict) {
		ClesScript clesScript = transform.FindChild("PanelTutorial").gameObject.GetComponent<ClesScript>();
		clesScript.SetTutorial(dict);
	}
	public void ShowTutorial(bool isDialogOnly = false) {
		ClesScript clesScript = transform.FindChild("PanelTutorial").gameObject.GetComponent<ClesScript>();
		Transform clesTransform = transform.FindChild("PanelTutorial").FindChild("PetRoot");

		// When the guide is hidden, the tutorial starts only after the scale-in finishes;
		// otherwise it starts at once.
		if (clesTransform.localScale.x <= 0) {
			ClesIn(() => {
				clesScript.PlayTutorial(isDialogOnly);
			});
		} else {
			clesScript.PlayTutorial(isDialogOnly);
		}
	}


	public void ShowMenu()
	{

		GameObject cameraObj = transform.FindChild("Camera").gameObject;
		cameraObj.SetActive(false);
		ClesScript clesScript = transform.FindChild("PanelTutorial").gameObject.GetComponent<ClesScript>();
		cameraObj.SetActive(true);
		Transform clesTransform = transform.FindChild("PanelTutorial").FindChild("PetRoot");
		if (clesTransform.localScale.x <= 0) {
			ClesIn();
		}
	}

	public void ClesAnimation(Transform clesTransform, float scale) {
		// Tweens from the current x scale to the target with a back-out ease, then calls
		// OnClesAnimation by name with "Finished".
		CocosAction.RunAction(gameObject, 
		                            CCSequence.Create(CCEaseBackOut.Create(CCActionTween.Create(0.25f, this.gameObject, "ScaleAnimation", clesTransform, clesTransform.localScale.x, (double)scale)),
		                                              CCCallFunc.Create(gameObject, "OnClesAnimation", "Finished")
		                                              )
		                            );
	}
	void ScaleAnimation(object [] paras) {
		// paras[0] is the tweened value, read as a float with 0 as the default, and paras[1] is
		// the transform passed to the tween.
		float tempScale = GalleTec.Utilities.LoadFloat(paras[0], 0f);
		Transform clesTransform = (Transform)paras[1];
		clesTransform.localScale = new Vector3(tempScale, tempScale, 1);
	}

	void OnClesAnimation(string arg) {
		GalleTec.Utilities.DebugLog(arg);
		if (m_action != null) {
			m_action();
		}

		Transform clesTransform = transform.FindChild("PanelTutorial").FindChild("PetRoot");
		// After a scale-out to 0, PetRoot is deactivated.
		if (clesTransform.localScale.x <= 0) {
			clesTransform.gameObject.SetActive(false);
		}
	}
	public void ClesIn(UnityEngine.Events.UnityAction action = null) {
		CocosAction.StopAllActions(gameObject);
		// m_action is overwritten, so a callback stored by an earlier ClesIn or ClesOut is
		// replaced by this one.
		m_action = action;
		Transform clesTransform = transform.FindChild("PanelTutorial").FindChild("PetRoot");
		clesTransform.gameObject.SetActive(true);
		ClesAnimation(clesTransform, 1f);
	}
	public void ClesOut(UnityEngine.Events.UnityAction action = null) {
		CocosAction.StopAllActions(gameObject);
		m_action = action;
		ClesScript clesScript = transform.FindChild("PanelTutorial").gameObject.GetComponent<ClesScript>();
		clesScript.ResetCles();
		Transform clesTransform = transform.FindChild("PanelTutorial").FindChild("PetRoot");
		// When the guide is already hidden, no tween runs, so the callback is invoked right away
		// and PetRoot is deactivated.
		if (clesTransform.localScale.x > 0) {
			ClesAnimation(clesTransform, 0f);
		} else {
			if (m_action != null) {
				m_action();
			}
			clesTransform.gameObject.SetActive(false);
		}
	}

	public void SetClesCollider(bool isOn) {
		BoxCollider col = transform.FindChild("PanelTutorial").FindChild("PetRoot").FindChild("Cles").GetComponent<BoxCollider>();
		col.enabled = isOn;
	}
}
