/*
 * Holds the football game's tuning constants for timing, distances, kick input, ball power, goal
 * scale, camera offsets and combo scaling, plus score lookups. Score values are returned as
 * ObscuredFloat from the anti-cheat library, which keeps them masked in memory.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class AFootballDefine
{
    #region score
    const int _score_enc = 101;
    const int _score_normal = 909;
    const int _score_hard = 1973;

    const int _score_hurdle = 2465;
    #endregion

    /// <summary>
    /// Area types passed to GetScore.
    /// </summary>
    public enum AreaType
    {
        NORMAL, HIGH
    }

    public const float nextRoundTime = 2f;
    public const float hurdleAppearTime = 10f;
    public const float hurdleTime = 5f;

    public const float distanceToGround = 0.35f;
    public const float distanceToGoalPost = 36.666f;
    public const float angleToGoalPost = 30f;

    public const float kickStartLine = 0.77f;
    public const float kickDragLimitTime = 0.1f;
    public const float kickHorizontalScale = 0.25f;
    
    public const float ballControlPower = 600f;
    /// <summary>
    /// Twice the base control power, so 1200.
    /// </summary>
    public const float ballControlMaxPower = ballControlPower * 2f;

    public const float ballLifeTime = 5f;
    

    public const float goalPostDefaultScale = 1f;
    public const float goalPostFeverScale = 1.25f;

    /// <summary>
    /// Static so AFootballCamera can read them as Vector3 values; the Y part is added after the XZ
    /// part has been rotated.
    /// </summary>
    public static Vector3 cameraOffsetY   = new Vector3(0f, 0.475f, 0f);
    public static Vector3 cameraOffsetXZ  = new Vector3(0f, 0f, -3.9f);
    public const float cameraAngleX = -2.939f;

    /// <summary>
    /// The array length (4) caps the combo multiplier in AFootballGameSystem.Goal.
    /// </summary>
    public static ObscuredFloat[] targetComboScale = { 1f, 0.5f, 0.25f, 0.125f };
    
    public const float gameSpeedRate = 0.4f;


    /// <summary>
    /// Each shown branch assigns the value of _score_hard, converted from int to ObscuredFloat.
    /// </summary>
    public static ObscuredFloat GetScore(AreaType type)
    {
        ObscuredFloat result = _score_hard;

        if(type == AreaType.NORMAL)
        {
            result = _score_hard;
        }

        else if(type == AreaType.HIGH)
        {
            result = _score_hard;
        }

        return result;
    }

    /// <summary>
    /// Converts the hurdle constant to an obscured float on each read.
    /// </summary>
    public static ObscuredFloat HurdleScore
    {
        get
        {
            return _score_hurdle;
        }
    }
}
