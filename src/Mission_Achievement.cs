/// <summary>
/// Mission ids of the achievements that opening chests and buying equipment count towards.
/// </summary>
public enum Mission_Achievement
{
	TreasureBox_OpenCommon,
	TreasureBox_OpenFine,
	TreasureBox_OpenRare,
	TreasureBox_EquipmentAcquisition,
	TreasureBox_GetEquipmentSports1,
	TreasureBox_GetEquipmentSports2,
	StarShop_BuyEquipment_Gold,
}
