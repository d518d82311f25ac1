/*
 * Plays the target's reaction: the fever animation at max fever, otherwise a random smash
 * animation followed by a queued return to idle.
 */
using UnityEngine;

public class TableTarget : MonoBehaviour
{
    public Animation animationObject;
    public string idleAnimationName;
    public string[] smashAnimationNames;
    public string feverAnimationName;

    public float playDelayTime = 0.1f;

    public void Play()
    {
        if (TableGameSystem.Instance.IsMaxFever)
        {
            animationObject.Play(feverAnimationName);
        }
        else
        {
            // Integer Random.Range excludes the maximum, so any index from 0 to Length-1 can be
            // chosen.
            animationObject.Play(smashAnimationNames[Random.Range(0, smashAnimationNames.Length)]);
            animationObject.PlayQueued(idleAnimationName);
        }
    }

    public float GetPlayTime(float nextBallStartTime)
    {
        // Start time that leads the next ball by playDelayTime; e.g. 2.0 with the default 0.1
        // gives 1.9.
        return nextBallStartTime - playDelayTime;
    }
}
