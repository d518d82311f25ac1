/// <summary>
/// One-time hints of the main menu. Each is pending until its id is in the account's tutorial
/// list; the calls that finish a hint send its id to the server through UpdateTutorial.
/// </summary>
public class TutorialManager
{
	public static class TutorialID
	{
		public const int ChatInput			= 110;
		public const int FirstReward		= 120;
		public const int FirstBuySuperItem	= 130;
		public const int FacebookLogin		= 140;
		public const int SocialPetAppear	= 150;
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
