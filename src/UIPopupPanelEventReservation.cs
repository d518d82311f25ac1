/*
 * Handles the event reservation button: it reports the reservation to the server and opens an
 * external page whose address ends with the player's UID. On success the callback stores the
 * returned cash and shows a confirmation message.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

public class UIPopupPanelEventReservation : UIPopupPanel 
{
	public GameObject btnEvent;

	private void Awake()
	{
		UIEventListener.Get( btnEvent ).onClick += OnClickFunction;
	}

	private void OnClickFunction( GameObject go )
	{
		if( go == btnEvent )
		{
			AdvanceReservation();
		}
	}

	private void AdvanceReservation()
	{
		// The page is opened right after the request is sent, without waiting for the callback, so
		// it opens even if the request fails.
		string url = "http://ReservationPage/" + AccountManager.Instance.UID;
		
		CSApi.Instance.AdvanceReservation( AdvanceReservationCallback );

		Application.OpenURL( url );
	}

	private void AdvanceReservationCallback( bool isSuccess, int errorCode, string responseData )
	{
		// Failures are ignored: no shop is opened and no message is shown.
		if( false == isSuccess )
			return;

		var dic = (Dictionary<string, object>)Json.Deserialize( responseData );
		int cash = System.Convert.ToInt32( dic["a75"] );
		
		AccountManager.Instance.SetCash( cash );

		MessageBoxManager.Instance.PlayOkPopup( GalleTec.Localization.GetString("Original", "MessageBox_AdvanceReservation" ) );
	}
}
