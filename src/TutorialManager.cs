/// <summary>
/// One-time hints of the main menu. Each is pending until its id is in the account's tutorial
/// list; the calls that finish a hint send its id to the server through UpdateTutorial.
/// </summary>
public class TutorialManager
{
	public class TutorialID : CommonDefine.TutorialID
	{
	}

	static bool IsPending(int id)
	{
		return !AccountManager.Instance.HasCompletedTutorial( id );
	}

	public static bool IsShowFirstRewardTutorial
	{
		get { return IsPending( TutorialID.FirstReward ); }
	}

	public static bool IsShowFirstBuySuperItemTutorial
	{
		get { return IsPending( TutorialID.FirstBuySuperItem ); }
	}

	public static void PlayedFirstBuySuperItemTutorial()
	{
		AccountManager.Instance.UpdateTutorial( TutorialID.FirstBuySuperItem );
	}

	/// <summary>
	/// True while the Facebook login hint is pending.
	/// </summary>
	public static bool IsFacebookLogin
	{
		get { return IsPending( TutorialID.FacebookLogin ); }
	}

	public static void LoginFacebook()
	{
		if( IsFacebookLogin )
		{
			AccountManager.Instance.UpdateTutorial( TutorialID.FacebookLogin );
		}
	}

	public static bool IsShowSocialPetAppearTutorial
	{
		get { return IsPending( TutorialID.SocialPetAppear ); }
	}

	public static void TouchedSocialPet()
	{
		if( IsShowSocialPetAppearTutorial )
		{
			AccountManager.Instance.UpdateTutorial( TutorialID.SocialPetAppear );
		}
	}
}
