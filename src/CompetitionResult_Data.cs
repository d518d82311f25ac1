/*
 * Plain holder for one challenge result read from a server reply: ID, opponent UID, state, game
 * and both scores.
 */
using UnityEngine;
using GalleTec;

public class CompetitionResult_Data 
{
    public int             challengeId;
    public string          targetUID;
    public CommonDefine.ChallengeState   challengeState;
    public CommonDefine.Game             game;
    public int             myScore;
    public int             targetScore;    
}
