/*
 * Sets up the Twitter integration on Awake and logs the result of each Twitter operation. Awake
 * first passes its GameObject to TwitterSNSAgent.RetainGameObject with a static flag shared by all
 * instances, then calls TwitterSNS.Instance(). The other methods are private handlers for login,
 * logout, posting, timeline, user info and follow results. Each handler only writes a Debug.Log
 * line, and only while debug is true.
 */
using UnityEngine;
using System.Collections.Generic;

public class TwitterSNSListener : MonoBehaviour
{
	/// <summary>
	/// Gates every log line below; when it is false, every handler does nothing.
	/// </summary>
	public bool debug = true;

    /// <summary>
    /// Static, so one value is shared by every TwitterSNSListener; it is passed by reference so
    /// RetainGameObject can read and update it.
    /// </summary>
    static bool _instanceFound = false;

    void Awake()
    {
        TwitterSNSAgent.RetainGameObject(ref _instanceFound, gameObject, null);

        // Get the instance to create the TwitterSNS GameObject
        TwitterSNS.Instance();
    }
	
	void OnEnable()
	{
	}
	
	void OnDisable()
	{
	}

	void OnUserLoggedIn()
	{
		if( debug )
		{
			Debug.Log( GetType().ToString() + " - OnUserLoggedIn() Fired." );
		}
	}
	
	void OnUserFailedToLogIn( string err )
	{
		if( debug )
		{
			Debug.Log( GetType().ToString() + " - OnUserFailedToLogIn() Fired. Error: " + err );
		}
	}

	void OnUserLoggedOut()
	{
		if( debug )
		{
			Debug.Log( GetType().ToString() + " - OnUserLoggedOut() Fired." );
		}
	}

	void OnScreenShotPosted()
	{
		if( debug )
		{
			Debug.Log( GetType().ToString() + " - OnScreenShotPosted() Fired." );
		}
	}
	
	void OnFailedToPostScreenShot( string err )
	{
		if( debug )
		{
			Debug.Log( GetType().ToString() + " - OnFailedToPostScreenShot() Fired. Error: " + err );
		}
	}

	void OnImagePosted()
	{
		if( debug )
		{
			Debug.Log( GetType().ToString() + " - OnImagePosted() Fired." );
		}
	}
	
	void OnFailedToPostImage( string err )
	{
		if( debug )
		{
			Debug.Log( GetType().ToString() + " - OnFailedToPostImage() Fired. Error: " + err );
		}
	}

	void OnMessagePosted()
	{
		if( debug )
		{
			Debug.Log( GetType().ToString() + " - OnMessagePosted() Fired." );
		}
	}
	
	void OnFailedToPostMessage( string err )
	{
		if( debug )
		{
			Debug.Log( GetType().ToString() + " - OnFailedToPostMessage() Fired. Error: " + err );
		}
	}

	void OnUserTimelineDataArrived( List<TwitterTimelineStatus> statuses )
	{
		if( debug )
		{
			Debug.Log( GetType().ToString() + " - OnUserTimelineDataArrived() Fired." );
			// A null list logs only the header line above; an empty list logs nothing more.
			if( statuses != null )
			{
				for( int i = 0; i < statuses.Count; i++ ) 
				{
					// Logs one line per status, indexed from 0, so the second entry logs as
					// StatusInfo[1] with its id, creation date and text.
					Debug.Log( "StatusInfo[" + i + "]: id -> " + statuses[i].id + ", dateCreated -> " + statuses[i].dateCreated + ", text -> " + statuses[i].text );
				}
			}
		}
	}
	
	void OnFailedToGetUserTimelineData( string err )
	{
		if( debug )
		{
			Debug.Log( GetType().ToString() + " - OnFailedToGetUserTimelineData() Fired. Error: " + err );
		}
	}

	void OnUserInfoArrived( TwitterUserInfo userInfo )
	{
		if( debug )
		{
			Debug.Log( GetType().ToString() + " - OnUserInfoArrived Fired. id -> " + userInfo.id + ", screenName -> " + userInfo.screenName);
		}
	}
	
	void OnFailedToGetUserInfo( string err )
	{
		if( debug )
		{
			Debug.Log( GetType().ToString() + " - OnFailedToGetUserInfo() Fired. Error: " + err );
		}
	}

	void OnUserFollowed( string userScreenName )
	{
		if( debug )
		{
			Debug.Log( GetType().ToString() + " - OnUserFollowed() Fired. userScreenName: " + userScreenName );
		}
	}

	void OnFailedToFollowUser( string userScreenName, string err )
	{
		if( debug )
		{
			Debug.Log( GetType().ToString() + " - OnFailedToFollowUser() Fired. userScreenName -> " + userScreenName + ", Error -> " + err );
		}
	}
}
