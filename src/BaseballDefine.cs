/*
 * Holds constants for scoring, hit speed and pitch delay. It also has score values that are
 * recomputed on every read from the player's equipment and bonus data through CSApi. maxAtk and
 * minAtk come from equipment slot 5.
 */
using UnityEngine;

using CodeStage.AntiCheat.ObscuredTypes;

public class BaseballDefine {

    public const float ballFlyTime = 2.0f;


    static ObscuredInt _meterToScore = (ObscuredInt)(Random.Range((int)minAtk, (int)maxAtk) / 10 < 1 ? 1 : Random.Range((int)minAtk, (int)maxAtk) / 10 ^ _score_enc);
    static ObscuredInt _hurdleScore = (ObscuredInt)((int)((500) * (1 + CSApi.Instance.GetUserBonusInfo().userBonusInfos[1].balloonBonus / 100f)) ^ _score_enc);

    private const int _score_enc = 85;

    public static ObscuredInt maxAtk { get { return CSApi.Instance.GetCurrentInfo().currentEquip[5].maxAttack; } }
    public static ObscuredInt minAtk { get { return CSApi.Instance.GetCurrentInfo().currentEquip[5].minAttack; } }

    public static ObscuredFloat MeterToScore
    {
        get
        {
            // Random integer from minAtk up to but not including maxAtk, divided by 10 with
            // integer division, with a minimum of 1; a range of 30 to 50 gives 3 or 4.
            int draw = Random.Range((int)minAtk, (int)maxAtk) / 10;
            ObscuredFloat temp = draw < 1 ? 1 : draw;
            return temp;
        }
    }

    public static ObscuredFloat HurdleScore
    {
        get
        {
            // With b as the balloonBonus of bonus entry 1, the value is (5000 + b/2)·(10 +
            // b/2000), truncated: b = 0 gives 50000, and b = 200 gives 51510.
            float temp = (int)((5000 + CSApi.Instance.GetUserBonusInfo().userBonusInfos[1].balloonBonus / 2f) * (10 + CSApi.Instance.GetUserBonusInfo().userBonusInfos[1].balloonBonus / 2000f));
            return temp;
        }
    }

    public const float twoCurveBallScoreBonus = 1.2f;
    public const float twoCurveBallHitSpeed = 2.0f;
    public const float maxFeverBallHitSpeed = 2.0f;

    /// <summary>
    /// Seconds between pitches, measured on the game system's clock.
    /// </summary>
    public const float defaultBallDelay = 2.0f;
    public const float maxFeverBallDelay = 0.6f;
}
