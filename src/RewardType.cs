/// <summary>
/// Kind of a mail or login reward (the reply's type field). Gold, Cash and Certificate carry an
/// amount; Equip (4) shows its sport and grade; Box (5) is a chest.
/// </summary>
public enum RewardType
{
	None = 0,
	Gold = 1,
	Cash = 2,
	Certificate = 3,
	Equip = 4,
	Box = 5,
}
