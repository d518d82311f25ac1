/// <summary>
/// Tutorial ids kept in the account's tutorial list. A group id marks the whole group done; a
/// detail id (group plus step) marks one step, and its text is the "Tutorial" string of that id.
/// </summary>
public class Tutorials
{
	public enum TutorialGroup
	{
		FirstPlay = 100,
		FiveStar = 1100,
	}

	public enum TutorialDetail
	{
		SelectCharacter_1 = 101,
		SetLobby_2 = 102,
		FiveStar_Rating2 = 1102,
		FiveStar_Rating3 = 1103,
		FiveStar_Rating4 = 1104,
	}
}
