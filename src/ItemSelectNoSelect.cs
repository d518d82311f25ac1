/// <summary>
/// On Start, fills the two labels with the localized ItemSelect_NoSelect_Line1 and Line2 strings
/// from the Original table.
/// </summary>
public class ItemSelectNoSelect : MonoBehaviourObject 
{
	public UILabel	labelLine1;	
	public UILabel	labelLine2;	
	
	#region UNITY MESSAGE
	// Use this for initialization
	void Start () 
	{
		labelLine1.text	= GalleTec.Localization.GetString("Original", "ItemSelect_NoSelect_Line1");
		labelLine2.text	= GalleTec.Localization.GetString("Original", "ItemSelect_NoSelect_Line2");
	}
	#endregion
}
