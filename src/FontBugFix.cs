using UnityEngine;

/// <summary>
/// Asks each dynamic font to render a glyph at a large size at start.
/// </summary>
public class FontBugFix : MonoBehaviour
{
	public UIFont[]	bigFonts;
	public int		fontSize = 1200;
	
	// Use this for initialization
	void Start()
	{
		foreach( UIFont someFont in bigFonts )
		{
			if( someFont.isDynamic == true )
			{	
				someFont.dynamicFont.RequestCharactersInTexture( "|", fontSize );
			}
		}
	}
	
	// Update is called once per frame
	void Update()
	{
	
	}
}
