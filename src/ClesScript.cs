/*
 * Drives an on-screen robot guide that walks the player through tutorial steps and otherwise plays
 * idle or status-driven motions. SetTutorial supplies steps keyed by integers from 0, PlayTutorial
 * shows the step at currentIndex, and clicks on the spotlight or back button advance it. Each step
 * is animated by CocosAction sequences that move the robot, grow the spotlight over the step's
 * target, pop in the dialog and then re-enable input through named callbacks. The last step either
 * returns the robot to the position saved in Awake or blows the spotlight open, after which the
 * step's stored action runs.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;
using GalleTec;
using GalleTec.Mainmenu;
using static CommonDefine;

public class ClesScript : MonoBehaviour
{
	public GameObject btn_Cles;
	public GameObject dialog_Obj;
	public GameObject btn_Tutorial;
	public GameObject tutorial_Obj;
	public GameObject btn_Back;

	public BoxCollider spotLightCollider;

	/// <summary>
	/// Completion action of the step last shown by ShowTutorial; it runs in OnOutAnim or
	/// OnNextTutorial, which only the final step reaches.
	/// </summary>
	UnityAction m_Action;

	public UILabel tutorial_Label;

	public Transform dialog_Transform;
	public Transform robot_Transform;
	public Transform spot_Transform;
	public Transform hand_Transform;

	Transform m_Transform;
	/// <summary>
	/// Starting world position captured in Awake; ResetCles and OutAnim return the robot here.
	/// </summary>
	Vector3 m_originalPos;

	/// <summary>
	/// Navigation looks up currentIndex + 1, so keys must be consecutive from 0 for every step to
	/// be reachable. Example: keys 0, 1, 3 stop after step 1.
	/// </summary>
	Dictionary<int, Tutorial> tutorial_Dict = new Dictionary<int, Tutorial>();

	float baseHeight = 30f;
	private int currentIndex;
	//대기 에니메이션들
	string[] idleAnimNames = { "idle1", "idle2", "idle3" };


	/// <summary>
	/// Set by PlayTutorial without dialogOnly, cleared by ResetCles and OnOutAnim; it switches the
	/// idle behaviour and blocks the robot button.
	/// </summary>
	private bool m_isTutorial;

	public RobotAnimation robot_Anim;

	private List<string> m_listMotionName = new List<string>();

	void Awake()
	{
		// Must run before anything moves the robot, since this becomes its return position.
		m_originalPos = robot_Transform.position;

		// One handler serves all three clickable objects and tells them apart by reference.
		UIEventListener.Get(spotLightCollider.gameObject).onClick += OnClickFunction;
		UIEventListener.Get(btn_Back).onClick += OnClickFunction;
		UIEventListener.Get(btn_Cles).onClick += OnClickFunction;
	}

	public bool IsTutorial()
	{
		return m_isTutorial;
	}

	void Update()
	{
		PlayRobotAnimation();
	}

	public void ResetCles()
	{
		m_isTutorial = false;
		dialog_Obj.transform.localScale = new Vector3(0.0f, 0.0f, 1.0f);
		SetDialog("False");
		tutorial_Obj.SetActive(false);
		robot_Transform.position = m_originalPos;
	}

	//idle 일 경우 클레스의 대안행동
	public void PlayRobotAnimation()
	{
		// A new clip is chosen only after the current one ends, so calling this every frame does
		// not restart clips.
		if (!robot_Anim.IsPlaying() && m_isTutorial)
		//커서가 가까워진 상태라면(튜토리얼일경우) 대기동작
		{
			// Unity's integer Random.Range excludes the upper bound, so nIndex is 0 to 2.
			int nIndex = Random.Range(0, idleAnimNames.Length);
			robot_Anim.Play(idleAnimNames[nIndex], true);
		}
		else if (!robot_Anim.IsPlaying() && !m_isTutorial)
		//대기 상태일 경우 
		{
			PlayMotion();
		}
	}

	public void PlayTutorial(bool dialogOnly = false)
	{
		// Cancels any running sequence first so callbacks from an earlier step cannot fire over
		// the new one.
		CocosAction.StopAllActions(gameObject);

		// Nothing happens if currentIndex has no step. Dialog-only mode leaves m_isTutorial
		// unchanged, so the robot keeps its status motions.
		if (tutorial_Dict.ContainsKey(currentIndex))
		{
			if (dialogOnly)
			{
				ShowTutorialDialogOnly(currentIndex);
			}
			else
			{
				m_isTutorial = true;
				ShowTutorial(currentIndex);
			}
		}
	}

	public void PlayEntrance()
	{
		tutorial_Obj.SetActive(false);
		robot_Anim.Play("entrance", true);
	}

	public void ShowTutorial(int index)
	{

		hand_Transform.gameObject.SetActive(false);
		tutorial_Obj.SetActive(true);
		spot_Transform.localScale = new Vector3(2000, 2000, 1.0f);

		// Spotlight clicks stay blocked until AnimationFinished re-enables the collider, so a step
		// cannot be skipped mid-animation.
		spotLightCollider.enabled = false;
		// The dialog is activated so the label is updated and measured, then deactivated again so
		// it appears only when MoveRobot calls SetDialog.
		dialog_Obj.SetActive(true);
		tutorial_Label.text = tutorial_Dict[index].message;
		tutorial_Label.MarkAsChanged();


		// Allows one 50-unit row per 45 units of printed text height plus a spare row. Example:
		// printed height 100 gives 100 / 45 = 2.22, rounded to 2, so height (2 + 1) * 50 = 150.
		int height_multiplier = System.Convert.ToInt32(tutorial_Label.printedSize.y / 45.0f);
		dialog_Transform.gameObject.GetComponent<UIWidget>().height = System.Convert.ToInt32((height_multiplier + 1) * 50);


		dialog_Obj.SetActive(false);

		m_Transform = tutorial_Dict[index].obj_Transform;
		m_Action = tutorial_Dict[index].action;

		Vector3 spotPos = m_Transform.position;

		// Centres the spotlight on the target with z zeroed, then shifts it in local space by the
		// step's offset at local z -10.
		spot_Transform.position = new Vector3(spotPos.x, spotPos.y, 0.0f);

		spot_Transform.localPosition = new Vector3(spot_Transform.localPosition.x + tutorial_Dict[index].offset.x,
													spot_Transform.localPosition.y + tutorial_Dict[index].offset.y,
													-10.0f);
		hand_Transform.position = spot_Transform.position;
		Vector2 scaleCorrectedPos = spot_Transform.position;

		// The destination is the origin when clesAtCenter, else the spotlight position shifted by
		// half the step scale over screen size. Example: scale.x 200 on a 1000-pixel-wide screen
		// adds 0.1 to x.
		if (tutorial_Dict[index].clesAtCenter)
		{
			scaleCorrectedPos = new Vector2(0.0f, 0.0f);
		}
		else
		{
			scaleCorrectedPos.x += ((tutorial_Dict[index].scale.x / 2.0f) / Screen.width);
			scaleCorrectedPos.y += ((tutorial_Dict[index].scale.y / 2.0f) / Screen.height);
		}
		// A null or empty message keeps the dialog inactive during MoveRobot.
		bool hasDialog = !string.IsNullOrEmpty(tutorial_Dict[index].message);
		MoveRobot(robot_Transform.position, scaleCorrectedPos, tutorial_Dict[index].scale / 2.0f, hasDialog);
	}

	public void ShowTutorialDialogOnly(int index)
	{
		tutorial_Obj.SetActive(false);
		dialog_Obj.SetActive(true);
		tutorial_Label.text = tutorial_Dict[index].message;
		tutorial_Label.MarkAsChanged();


		int height_multiplier = System.Convert.ToInt32(tutorial_Label.printedSize.y / 45.0f);
		dialog_Transform.gameObject.GetComponent<UIWidget>().height = System.Convert.ToInt32((height_multiplier + 1) * 50);


		dialog_Obj.SetActive(false);

		ShowDialog();
	}

	public void SetTutorial(Dictionary<int, Tutorial> dict)
	{
		// Restarts from step 0 and replaces any previous steps; nothing shows until PlayTutorial.
		currentIndex = 0;
		tutorial_Dict = dict;
	}

	public void ShowDialog()
	{
		// Activates the dialog, pops it from scale 0 to 1 over 0.25 s, holds 4 s, then ClesOut
		// zeroes its scale while leaving it active.
		CocosAction.RunAction(gameObject, CCSequence.Create(CCCallFunc.Create(gameObject, "SetDialog", "True"),
															CCEaseBackOut.Create(CCActionTween.Create(0.25f, gameObject, "ScaleAnimation", dialog_Obj.transform, 0.0f, 1.0f))
													, CCDelayTime.Create(4.0f)
													, CCCallFunc.Create(gameObject, "ClesOut", "Out")));
	}

	void ClesOut(string arg)
	{
		dialog_Obj.transform.localScale = new Vector3(0.0f, 0.0f, 1.0f);
	}

	/// <summary>
	/// The four tweens run together over 0.5 s; then the dialog is activated if hasDialog and
	/// popped in, the hand appears, and AnimationFinished re-enables the spotlight and back-button
	/// colliders.
	/// </summary>
	public void MoveRobot(Vector2 from, Vector2 to, Vector2 scale, bool hasDialog)
	{
		CocosAction.RunAction(gameObject, CCSequence.Create(
			CCSpawn.Create
			(
				CCEaseBackOut.Create(CCActionTween.Create(0.5f, gameObject, "PositionAnimationX", robot_Transform, from.x, to.x)),
				CCEaseBackOut.Create(CCActionTween.Create(0.5f, gameObject, "PositionAnimationY", robot_Transform, from.y, to.y)),
				CCEaseBackOut.Create(CCActionTween.Create(0.5f, gameObject, "ScaleAnimationX", spot_Transform, 0.0f, scale.x)),
				CCEaseBackOut.Create(CCActionTween.Create(0.5f, gameObject, "ScaleAnimationY", spot_Transform, 0.0f, scale.y))
			)
		, CCCallFunc.Create(gameObject, "SetDialog", hasDialog.ToString())
		, CCEaseBackOut.Create(CCActionTween.Create(0.25f, gameObject, "ScaleAnimation", dialog_Obj.transform, 0.0f, 1.0f))
		, CCCallFunc.Create(gameObject, "SetHand", "true")
		, CCCallFunc.Create(gameObject, "AnimationFinished", "Finished")
		));
	}

	/// <summary>
	/// scale is the spotlight's current x scale, grown uniformly to 5000 alongside the dialog
	/// shrink, robot return and hand hide; OnOutAnim then ends the tutorial.
	/// </summary>
	public void OutAnim(Vector2 from, Vector2 to, float scale)
	{
		CocosAction.RunAction(gameObject, CCSequence.Create(
			CCSpawn.Create
			(
				CCEaseBackOut.Create(CCActionTween.Create(0.25f, gameObject, "ScaleAnimation", dialog_Obj.transform, 1.0f, 0.0f)),
				CCEaseBackOut.Create(CCActionTween.Create(0.5f, gameObject, "PositionAnimationX", robot_Transform, from.x, to.x)),
				CCEaseBackOut.Create(CCActionTween.Create(0.5f, gameObject, "PositionAnimationY", robot_Transform, from.y, to.y)),
				CCEaseBackOut.Create(CCActionTween.Create(0.25f, gameObject, "ScaleAnimation", spot_Transform, scale, 5000.0f)),
				CCCallFunc.Create(gameObject, "SetHand", "false")
			)
		, CCCallFunc.Create(gameObject, "SetDialog", "false")
		, CCCallFunc.Create(gameObject, "OnOutAnim", "Finished")
		));
	}

	/// <summary>
	/// The dialog shrinks and the spotlight halves over 0.15 s, then the spotlight grows to 5000
	/// over 0.45 s; the robot stays put and m_isTutorial stays true.
	/// </summary>
	public void NextTutorial(Vector2 scale)
	{
		CocosAction.RunAction(gameObject, CCSequence.Create(
			CCSpawn.Create
			(
				CCEaseBackOut.Create(CCActionTween.Create(0.25f, gameObject, "ScaleAnimation", dialog_Obj.transform, 1.0f, 0.0f)),
				CCEaseBackOut.Create(CCActionTween.Create(0.15f, gameObject, "ScaleAnimationX", spot_Transform, scale.x, scale.x * 0.5f)),
				CCEaseBackOut.Create(CCActionTween.Create(0.15f, gameObject, "ScaleAnimationY", spot_Transform, scale.y, scale.y * 0.5f))
			)
		, CCSpawn.Create
			(
				CCEaseBackOut.Create(CCActionTween.Create(0.45f, gameObject, "ScaleAnimationX", spot_Transform, scale.x * 0.5f, 5000.0f)),
				CCEaseBackOut.Create(CCActionTween.Create(0.45f, gameObject, "ScaleAnimationY", spot_Transform, scale.y * 0.5f, 5000.0f)),
				CCCallFunc.Create(gameObject, "SetHand", "false")
			)
		, CCCallFunc.Create(gameObject, "OnNextTutorial", "Finished")
		));
	}

	void OnNextTutorial(string arg)
	{
		if (m_Action != null)
			m_Action();
	}

	/// <summary>
	/// These callbacks are invoked by the names passed as strings to the CC actions, so renaming
	/// one means updating those strings. paras[0] holds the current tweened value; the position
	/// setters always write robot_Transform.
	/// </summary>
	void PositionAnimationX(object[] paras)
	{
		float scale = Utilities.LoadFloat(paras[0]);
		robot_Transform.position = new Vector3(scale, robot_Transform.position.y, robot_Transform.position.z);
	}

	/// <summary>
	/// paras[1] is the Transform given to the tween; z scale stays 1.
	/// </summary>
	void ScaleAnimation(object[] paras)
	{
		float scale = Utilities.LoadFloat(paras[0]);
		Transform target = (Transform)paras[1];
		target.localScale = new Vector3(scale, scale, 1.0f);
	}

	/// <summary>
	/// Only one axis changes, so X and Y tweens can run side by side.
	/// </summary>
	void ScaleAnimationX(object[] paras)
	{
		float scale = Utilities.LoadFloat(paras[0]);
		Transform target = (Transform)paras[1];
		target.localScale = new Vector3(scale, target.localScale.y, target.localScale.z);
	}

	void ScaleAnimationY(object[] paras)
	{
		float scale = Utilities.LoadFloat(paras[0]);
		Transform target = (Transform)paras[1];
		target.localScale = new Vector3(target.localScale.x, scale, target.localScale.z);
	}

	void PositionAnimationY(object[] paras)
	{
		float scale = Utilities.LoadFloat(paras[0]);
		robot_Transform.position = new Vector3(robot_Transform.position.x, scale, robot_Transform.position.z);
	}

	void SetHand(string arg)
	{
		bool toggle = Utilities.LoadBool(arg);
		hand_Transform.gameObject.SetActive(toggle);
	}

	/// <summary>
	/// Sequences pass "True", "true", "false" and bool.ToString output here.
	/// </summary>
	void SetDialog(string arg)
	{
		bool toggle = Utilities.LoadBool(arg);
		dialog_Obj.SetActive(toggle);
	}

	void AnimationFinished(string arg)
	{
		bool toggle = Utilities.LoadBool(arg);
		spotLightCollider.enabled = true;
		btn_Back.GetComponent<BoxCollider>().enabled = true;
	}

	/// <summary>
	/// Clears the flag and hides the overlay before running the last step's action.
	/// </summary>
	void OnOutAnim(string arg)
	{
		m_isTutorial = false;
		tutorial_Obj.SetActive(false);
		if (m_Action != null)
			m_Action();
	}

	/// <summary>
	/// Plays the motion.
	/// </summary>
	private void PlayMotion()
	{
		string motionName = "";
		m_listMotionName.Clear();

		//제일 먼저 레벨업을 검사한다.
		if (IsSocialLevelUp()) { m_listMotionName.Add("levelup"); }
		// Gold max adds two clips, so with level-up and gold max both true, levelup, goldmax1 and
		// goldmax2 each have a one-in-three chance.
		if (IsSocialGoldMax()) { m_listMotionName.Add("goldmax1"); m_listMotionName.Add("goldmax2"); }
		if (IsSocialGiftMax()) { m_listMotionName.Add("pointmax"); }

		//모션이 하나도 없는 경우에도...
		if (m_listMotionName.Count > 0)
		{
			motionName = m_listMotionName[Random.Range(0, m_listMotionName.Count)];
		}
		else
		{
			motionName = idleAnimNames[Random.Range(0, idleAnimNames.Length)];
		}

		// Cross-fades over 0.3 s, stopping other clips.
		robot_Anim.CrossFade(motionName, 0.3f, PlayMode.StopAll);
	}

	/// <summary>
	/// Determines whether this instance is social level up.
	/// </summary>
	/// <returns></returns>
	bool IsSocialLevelUp()
	{
		int maxExp = SocialPetInfoManager.Instance.GetSocialPetMaxExp();
		// A max of -1 is treated as no data and reports no level-up.
		if (maxExp == -1) { return false; }
		return (SocialPetInfoManager.Instance.GetSocialPetExp() >= maxExp);
	}

	/// <summary>
	/// Determines whether this instance is social gold max.
	/// </summary>
	/// <returns></returns>
	bool IsSocialGoldMax()
	{
		// Whole minutes of saved time times the per-minute amount; fractions truncate. Example:
		// 150 s gives 2 minutes, so 10 per minute yields 20.
		int saveGameMoneyPerMin = SocialPetInfoManager.Instance.GetSocialPetSaveGameMoney() * (int)(AccountManager.Instance.SavedGameMoneyTime / 60.0f);
		return saveGameMoneyPerMin >= ContentsDefine.i32GainSaveGameMoneyMax;
	}

	/// <summary>
	/// 기프트 포인트가 차서 보상 받아야함..
	/// Determines whether this instance is social gift max.
	/// </summary>
	/// <returns></returns>
	bool IsSocialGiftMax()
	{
		return ( AccountManager.Instance.GiftPoint >= ContentsDefine.i32SpendGiftPointForReward );
	}
	
	/// <summary>
	/// Determines whether this instance is change motion.
	/// </summary>
	/// <returns></returns>
	bool IsChangeMotion()
	{
		// True when any status check used by PlayMotion holds.
		if (IsSocialLevelUp() || IsSocialGoldMax() || IsSocialGiftMax())
			return true;
		return false;
	}

	void OnClickFunction(GameObject go)
	{
		if (go == spotLightCollider.gameObject)
		{
			// Disabled at once so repeated clicks cannot advance twice before AnimationFinished.
			spotLightCollider.GetComponent<BoxCollider>().enabled = false;
			if (tutorial_Dict.ContainsKey(currentIndex + 1))
			{
				currentIndex++;
				ShowTutorial(currentIndex);
			}
			else
			{
				// The last step's shouldReturn picks the exit; this lookup requires currentIndex
				// to be a key.
				if (tutorial_Dict[currentIndex].shouldReturn)
				{
					OutAnim(robot_Transform.position, m_originalPos, spot_Transform.localScale.x);
				}
				else
				{
					NextTutorial(spot_Transform.localScale);
				}
			}
		}
		else if (go == btn_Back)
		{
			// Also advances forward, and does nothing on the last step.
			if (tutorial_Dict.ContainsKey(currentIndex + 1))
			{
				currentIndex++;
				spotLightCollider.enabled = false;
				btn_Back.GetComponent<BoxCollider>().enabled = false;
				ShowTutorial(currentIndex);
			}
		}
		else if (go == btn_Cles)
		{
			// Ignored during a tutorial; otherwise finds the object named Mainmenu and opens its
			// social pet info popup.
			if (!m_isTutorial)
			{
				Mainmenu _mm = GameObject.Find("Mainmenu").GetComponent<Mainmenu>();

				TutorialManagerCles.Instance().SetClesCollider(false);
				UIPopupPanelManager.PlayPopup(_mm.uiPopupPanelSocialPetInfo);

			}
		}
	}

}
