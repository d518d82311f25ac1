using System;

/// <summary>
/// Ad placement ids; none is 0, so a default value means no placement.
/// </summary>
public enum ADID
{
	// Summary:
	//     None Type
	none = 0,
    // Challenge Timer Reward AD                [2016-09-06 추가]
    ChallengeEndAD = 1,

    PKChestEndAD = 2,       //누군가와 PK 패배후 광고
    LoseTipAD = 3,
    CardLessAD = 4,
    CoinLessAD = 5,
    ChallengeTimeAD = 6,

    Challenge1TipAD = 7,
    Challenge2TipAD = 8,
    Challenge3TipAD = 9,

    ResultBonusAD = 10,
    DailyBonusAgainAD = 11,

}
