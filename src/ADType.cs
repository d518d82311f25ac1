public enum ADType
{
	// Summary:
	//     None advertising type
	NONE = 0,
	//
	// Summary:
	//     Overlay view ad, which is displayed between your application content until manually closed
	//     by the user or in case of skippable video after a few seconds.
	INTERSTITIAL = 1,
	//
	// Summary:
	//     Ad, which will be seen at the top or at bottom of your activity.
	BANNER = 2,
    //
    // Summary:
    //     Ad, which will be seen in container BannerView that added to scene
    BANNER_VIEW = 3,
    //
    // Summary:
    //     Video, which are displayed between your application content for rewards purpose.
    REWARDED_VIDEO = 4,

	/// <summary>
	/// Added after REWARDED_VIDEO with the next value, 5.
	/// </summary>
	NON_SKIPPABLE_VIDEO = 5
}
