/*
 * Drives one character card on a selection screen. SetInfo fills its widgets from a Character and
 * leaves the card dimmed, shrunk to 0.8 and unselected. Select and DeSelect animate between that
 * look and the highlighted one, while In and Out fade the whole card. Every animation first stops
 * any running action on the card's GameObject, so a new call cancels the previous one midway. The
 * tweens call OnXAnimation, OnYAnimation and AlphaAnimation by name with each interpolated value.
 */
using UnityEngine;
using GalleTec;
using static CSApi;

public class CharacterSelection : MonoBehaviour
{
	public GameObject selected_Obj;
	public UISprite background_Sprite;
	public UITexture char_Texture;
	public UITexture shadow_Texture;
	public UISprite skillIcon_Sprite;
	public UILabel name_Label;
	public UILabel slogan_Label;
	public UILabel skillTitle_Label;
	public UILabel skillDes_Label;
	public UILabel storyTitle_Label;
	public UILabel storyContent_Label;

	[HideInInspector]
	public bool isSelected;
	[HideInInspector]
	public int id;


	public void SetInfo(Character info)
	{
		isSelected = false;
		id = info.id;
		selected_Obj.SetActive(false);
		char_Texture.mainTexture = GameCharacterResources.Instance.GetFullSizeTexture(info.id);
		char_Texture.MakePixelPerfect();
		char_Texture.color = Color.grey;
		char_Texture.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
		shadow_Texture.mainTexture = char_Texture.mainTexture;
		// Reads info.skills[1][0], so the skills data needs an element at index 1 with at least
		// one entry.
		skillIcon_Sprite.spriteName = "skill_" + info.skills[1][0].type;
		name_Label.text = Localization.GetString("CharName", "char_" + info.id);
		string _title = (info.id == 1001) ? "tutorial_title_12" : "tutorial_title_13";
		slogan_Label.text = Localization.GetString("Tutorial", _title);
		skillTitle_Label.text = Localization.GetString("Tutorial", "tutorial_title_1");
		skillDes_Label.text = Localization.GetString("Skill", "skilldesc_" + info.skills[1][0].type, info.skills[1][0].effect);
		storyTitle_Label.text = Localization.GetString("Tutorial", "tutorial_title_2");
		storyContent_Label.text = Localization.GetString("CharStory", "charstory_" + info.id);

		// Sets the alpha of the selected-state children to 0 so that Select's fade in starts from
		// transparent.
		SetAlpha(selected_Obj.transform, 0f);
	}

	public void Select(UnityEngine.Events.UnityAction action = null)
	{
		isSelected = true;
		CocosAction.StopAllActions(gameObject);
		// First, over 0.25s, the frame swaps to the lit look, the character scales from 0.8 to 1
		// and the background grows from 697x1162 to 1235x1215. Then selected_Obj fades in, and the
		// callback runs last.
		CocosAction.RunAction(gameObject, CCSequence.Create (
			CCSpawn.Create (
				CCCallFunc.Create(() => {SetBackground(true);}),
				CCEaseBackOut.Create(CCScaleTo.Create(char_Texture.gameObject, 0.25f, 1f)),
				CCEaseBackOut.Create(CCActionTween.Create(0.25f, gameObject, "OnXAnimation", background_Sprite, 697, 1235)),
				CCEaseBackOut.Create(CCActionTween.Create(0.25f, gameObject, "OnYAnimation", background_Sprite, 1162, 1215))
			),
			CCEaseBackOut.Create(CCActionTween.Create(0.25f, gameObject, "AlphaAnimation", selected_Obj.transform, 0, 1)),
			CCCallFunc.Create(() => {if (action != null) action();})
		));
	}

	public void DeSelect(UnityEngine.Events.UnityAction action = null)
	{
		isSelected = false;
		CocosAction.StopAllActions(gameObject);
		// The fade out runs alongside the shrink. The frame returns to the dim look only after the
		// shrink completes.
		CocosAction.RunAction(gameObject, CCSequence.Create (
			CCSpawn.Create (
				CCEaseBackOut.Create(CCActionTween.Create(0.15f, gameObject, "AlphaAnimation", selected_Obj.transform, 1, 0)),
				CCEaseBackOut.Create(CCScaleTo.Create(char_Texture.gameObject, 0.25f, 0.8f)),
				CCEaseBackOut.Create(CCActionTween.Create(0.25f, gameObject, "OnXAnimation", background_Sprite, 1235, 697)),
				CCEaseBackOut.Create(CCActionTween.Create(0.25f, gameObject, "OnYAnimation", background_Sprite, 1215, 1162))
			),
			CCCallFunc.Create(() => {SetBackground(false);}),
			CCCallFunc.Create(() => {if (action != null) action();})
		));
	}

	public void In(UnityEngine.Events.UnityAction action = null)
	{
		CocosAction.StopAllActions(gameObject);
		CocosAction.RunAction(gameObject, CCSequence.Create (
			CCDelayTime.Create(0.25f),
			CCEaseBackOut.Create(CCActionTween.Create(0.15f, gameObject, "AlphaAnimation", transform, 0, 1)),
			CCCallFunc.Create(() => {if (action != null) action();})
		));
	}
	
	public void Out(UnityEngine.Events.UnityAction action = null)
	{
		CocosAction.StopAllActions(gameObject);
		CocosAction.RunAction(gameObject, CCSequence.Create (
			CCEaseBackOut.Create(CCActionTween.Create(0.15f, gameObject, "AlphaAnimation", transform, 1, 0)),
			CCCallFunc.Create(() => {if (action != null) action();})
		));
	}

	void OnXAnimation(params object[] paras) 
	{
		// paras[0] is the tweened value. The int cast truncates it, so 697.9 becomes a width of
		// 697.
		float value = Utilities.LoadFloat(paras[0], 0);
		background_Sprite.width = (int)value;
	}

	void OnYAnimation(params object[] paras) 
	{
		float value = Utilities.LoadFloat(paras[0], 0);
		background_Sprite.height = (int)value;
	}

	void AlphaAnimation(params object[] paras) 
	{
		float value = Utilities.LoadFloat(paras[0], 0);
		// The cast needs the tween target to be a Transform, as In, Out, Select and DeSelect pass.
		Transform parentTransform = (Transform)paras[1];
		SetAlpha(parentTransform, value);
	}

	void SetBackground(bool isOn)
	{
		background_Sprite.spriteName = (isOn) ? "guide_frame2" : "guide_frame1";
		char_Texture.color = (isOn) ? Color.white : Color.grey;
		selected_Obj.SetActive(isOn);
	}

	void SetAlpha(Transform parentTransform, float value)
	{
		foreach (Transform child in parentTransform) {
			// Only at the card's top level does it stop at a child named "Selected", so that child
			// and later siblings keep their alpha. Deeper levels never match this test.
			if(parentTransform == transform && child.name == "Selected") break;
			if(child.GetComponent<UISprite>() != null) {
				Color color = child.GetComponent<UISprite>().color;
				color.a = value;
				if(child.name == "Name_Sprite") {
					// Name_Sprite is capped at 178/255 of the value, so a value of 1 gives about
					// 0.70.
					color.a = 178f / 255f * value;
				}
				child.GetComponent<UISprite>().color = color;
			} else if(child.GetComponent<UILabel>() != null) {
				Color color = child.GetComponent<UILabel>().color;
				color.a = value;
				child.GetComponent<UILabel>().color = color;
			} else if(child.GetComponent<UITexture>() != null) {
				Color color = child.GetComponent<UITexture>().color;
				color.a = value;
				if(child.name == "Shadow_Texture") {
					// The shadow stays at half the value, so a full fade in gives it 0.5 alpha.
					color.a = value * 0.5f;
				}
				child.GetComponent<UITexture>().color = color;
			}

			// Recurses into every child, including those already changed, so nested widgets fade
			// along with their parent.
			SetAlpha(child, value);
		}
	}
}
