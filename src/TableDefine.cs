/*
 * Holds the table-game constants: one shot is worth 6500 points, and a ball is out once more than
 * 0.3 s pass after its hit time.
 */
using UnityEngine;

public class TableDefine
{
    public const float defaultBitTime = 1f;
    private const int _score_enc = 100;
    private const int _oneScore = 750;

    static public float OneScore
    {
        get
        {
            return (100 * 65);
        }
    }


    public const float ballOutTime = 0.3f;
    static public bool IsOut(float delayTime)
    {
        return delayTime > ballOutTime;
    }


}
