/// <summary>
/// On Start, fills both info labels with the localized SuperItemDesc_1 and SuperItemDesc_2 strings
/// from the Item table.
/// </summary>
public class ItemSelectSuperItemNoItem : MonoBehaviourObject 
{
	public UILabel	labelInfo;
	public UILabel	labelInfo1;

	// Use this for initialization
	void Start () 
	{
		labelInfo.text	= GalleTec.Localization.GetString("Item", "SuperItemDesc_1");
		labelInfo1.text	= GalleTec.Localization.GetString("Item", "SuperItemDesc_2");
	}
}
