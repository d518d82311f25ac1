/*
 * Shows the clean-shot bonus popup: Play activates the object, writes the bonus to every label,
 * plays one randomly chosen clip and restarts the animation and particles.
 */
using UnityEngine;
using GalleTec;

public class BasketBallUICleanShot : MonoBehaviour
{
    public UILabel[] bonusLabels;
    public ParticleSystem particle;

    public AudioClip[] cleanShotAudioClip;

    public void Play(int bonusScore)
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        string temp = GetBonusText(bonusScore);
        foreach(var label in bonusLabels)
        {
            label.text = temp;
        }

        //clean shot sound 중 랜덤으로 플레이
        int rndIdx = Random.Range(0, cleanShotAudioClip.Length);
        // Random.Range with ints excludes the upper bound, so any index from 0 to Length-1 can be
        // chosen.
        AudioManager.Instance.PlayAudioClip(cleanShotAudioClip[rndIdx]);

        PlayAnimation();
    }

    string GetBonusText(int bonusScore)
    {
        return bonusScore.ToString();
    }

    private void PlayAnimation()
    {
        // Stopping first makes a repeat clean shot restart the clip from its beginning.
        GetComponent<Animation>().Stop();
        GetComponent<Animation>().Play();
        particle.Play();
    }
}
