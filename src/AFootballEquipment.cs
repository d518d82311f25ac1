/*
 * Holds optional kick, kick-fever and flight sound clips. It plays the kick or flight clip through
 * AudioManager, or returns false without playing when that clip is unset.
 */
using UnityEngine;

[AddComponentMenu("GALNEVEX/Equipment/AFootballEquipment")]
public class AFootballEquipment : MonoBehaviourObject
{
    public AudioClip kickFeverAudio = null;
    public AudioClip kickAudio = null;
    public AudioClip flyAudio = null;

    public bool KickAudio()
    {
        if(kickAudio == null) {
            return false;
        }

        AudioManager.Instance.PlayAudioClip(kickAudio);
        return true;
    }

    public bool FlyAudio()
    {
        if(flyAudio == null) {
            return false;
        }

        AudioManager.Instance.PlayAudioClip(flyAudio);
        return true;
    }
}
