using UnityEngine;

/// <summary>
/// First character choice of a new player, shown during the first tutorial: one card per
/// character of the server's list. Touching a card selects it and deselects the others, records
/// the choice and moves the tutorial on, which sets it on the server. CanTouch lets the tutorial
/// lock the cards.
/// </summary>
public class LeftPanel_FirstSelect : GamePanel
{
	public CharacterSelection[] selections;

	private bool m_canTouch = true;

	void Start()
	{
		foreach (CharacterSelection selection in selections)
		{
			UIEventListener.Get(selection.gameObject).onClick += OnClickFunction;
		}
	}

	/// <summary>
	/// The first tutorial's one step is the pick: when it is done the picked character is set on
	/// the server, and its reply brings the lobby home.
	/// </summary>
	protected override void OnIn()
	{
		MainLobby.Instance.SetTutorialObj(200, new TutorialObj[] { new TutorialObj(null, () => CSApi.Instance.AvatarSet(AccountManager.Instance.CharacterSelection, OnAvatarSet)) });
		Reset();
	}

	void OnAvatarSet(bool isSuccess, object userData)
	{
		if (isSuccess)
		{
			MainLobby.Instance.ShowHome();
		}
		else
		{
			Reset();
			MainLobby.Instance.ShowTutorial(200);
		}
	}

	/// <summary>
	/// Fills the cards again, all unselected.
	/// </summary>
	public void Reset()
	{
		CSApi.Character[] characters = CSApi.Instance.GetCharacterInfo().characters;

		for (int i = 0; i < selections.Length; i++)
		{
			bool hasCharacter = i < characters.Length;
			selections[i].gameObject.SetActive(hasCharacter);
			if (hasCharacter)
			{
				selections[i].SetInfo(characters[i]);
			}
		}
	}

	public void CanTouch(bool isOn)
	{
		m_canTouch = isOn;
	}

	void OnClickFunction(GameObject btn)
	{
		if (!m_canTouch)
			return;

		foreach (CharacterSelection selection in selections)
		{
			if (selection.gameObject == btn)
			{
				if (!selection.isSelected)
				{
					AccountManager.Instance.CharacterSelection = selection.id;
					selection.Select(MainLobby.Instance.NextTutorial);
				}
			}
			else if (selection.isSelected)
			{
				selection.DeSelect();
			}
		}
	}
}
