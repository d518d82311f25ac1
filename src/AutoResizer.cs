/*
 * Runs once in Awake to rescale and shift the transform so that a layout built for a 640x960
 * portrait screen fits the device's aspect ratio.
 */
using UnityEngine;

public class AutoResizer : MonoBehaviourObject
{
	public enum Anchor
	{
		Top,
		Bottom,
		Left,
		Right,
		Center,
	}
	
	public const float	DEFAULT_SCREEN_WIDTH	= 640f;
	public const float	DEFAULT_SCREEN_HEIGHT	= 960f;
	
	public Anchor	anchor	= Anchor.Center;
	public float	cellWidth	= 100f;
	public float	cellHeight	= 100f;
	
	void Awake()
	{
		UpdateSize();
	}
	
	void UpdateSize()
	{
		float fScreenWidth = (float)Screen.width;
		float fScreenHeight = (float)Screen.height;
		
		float fScreenRatio = fScreenHeight / fScreenWidth;
		float fSizeRatio = (float)DEFAULT_SCREEN_HEIGHT / (float)DEFAULT_SCREEN_WIDTH;
		
		// This is an exact float comparison, so any other ratio, even one that is nearly equal,
		// goes on to be rescaled.
		if( fSizeRatio == fScreenRatio ) return;
		
		// The scale is the screen's height-to-width ratio divided by 1.5; a 640x1136 screen gives
		// 1.775 / 1.5, about 1.18, applied to both x and y.
		float fScale = fScreenRatio / fSizeRatio;
		
		Vector3 vScale = _transform.localScale;
		vScale.x *= fScale;
		vScale.y *= fScale;
		_transform.localScale = vScale;
		
		// Half of a cell's growth, e.g. cellHeight 100 at scale 1.2 gives 10, shifts the object
		// toward the inside so the anchored edge stays put; Center leaves the position unchanged.
		float fWidthScale = cellWidth * ( fScale - 1f ) / 2f;
		float fHeightScale = cellHeight * ( fScale - 1f ) / 2f;
		
		Vector3 vPosition = _transform.localPosition;
		switch( anchor )
		{
			case Anchor.Top:
			{
				vPosition.y -= fHeightScale;
				break;
			}
			case Anchor.Bottom:
			{
				vPosition.y += fHeightScale;
				break;
			}
			case Anchor.Left:
			{
				vPosition.x -= fWidthScale;
				break;
			}
			case Anchor.Right:
			{
				vPosition.x += fWidthScale;
				break;
			}
		}
		_transform.localPosition = vPosition;
	}
}
