using UnityEngine;

/// <summary>
/// The in-game active skill button. A touch is reported through onClickActiveSkill; the screen
/// calls PlayActiveSkill once the game accepted the skill, which plays the effect and spends the
/// button for the rest of the game.
/// </summary>
public class TournamentActiveSkill : MonoBehaviour
{
	public delegate void OnClickActiveSkill();

	public OnClickActiveSkill onClickActiveSkill;

	public GameObject btnActiveSkill;
	public GameObject effect_Obj;

	void Awake()
	{
		UIEventListener.Get(btnActiveSkill).onClick += OnClickFunction;
	}

	public void PlayActiveSkill()
	{
		if (effect_Obj != null)
		{
			effect_Obj.SetActive(true);
		}

		btnActiveSkill.SetActive(false);
	}

	void OnClickFunction(GameObject go)
	{
		if (onClickActiveSkill != null)
		{
			onClickActiveSkill();
		}
	}
}
