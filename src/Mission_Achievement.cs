/// <summary>
/// Server mission ids of the achievements that opening chests and buying equipment count towards.
/// They lie in the groups MissionSlot routes to chest opening (28-30, 49-52) and to the shop (31-33).
/// </summary>
public enum Mission_Achievement
{
	TreasureBox_OpenCommon = 28,
	TreasureBox_OpenFine = 29,
	TreasureBox_OpenRare = 30,
	StarShop_BuyEquipment_Gold = 31,
	TreasureBox_EquipmentAcquisition = 49,
	TreasureBox_GetEquipmentSports1 = 50,
	TreasureBox_GetEquipmentSports2 = 51,
}
