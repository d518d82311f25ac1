/*
 * Opens a store link through Application.OpenURL when the download button is clicked.
 */
using UnityEngine;

public class UIPopupPanelDownloadMove : UIPopupPanel 
{
	public GameObject btnDownload;

	private void Awake()
	{
		UIEventListener.Get( btnDownload ).onClick += OnClickFunction;
	}

	private void OnClickFunction( GameObject go )
	{
		if( go == btnDownload )
		{
			Application.OpenURL( "market://CrossPromotion/" );
		}
	}

}
