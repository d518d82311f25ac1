/// <summary>
/// Mail reward type as the server sends it in a56; the same numbering as the chest and reward types.
/// </summary>
public enum eMailType
{
	GAME_MONEY = 1,
	CASH = 2,
	CHARACTER = 3,
	EQUIP = 4,
	CHEST = 5,
}
