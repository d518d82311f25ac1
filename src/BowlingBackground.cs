/*
 * Controls the bowling background. Awake collects the child galleries and starts the looping
 * background clip, which OnDestroy stops. NextRound replays the fever animation for the current
 * level and toggles the max-fever effects. After a strike round it also makes every gallery play
 * its strike reaction.
 */
using UnityEngine;

public class BowlingBackground : MonoBehaviour
{
	public Animation feverAnimation;
	public string[] feverAnimations;
    public ParticleSystem[] maxFeverEffects;

	public AudioClip backgroundAudioClip;

    private BowlingGallery[] m_gallerys;

	private void Awake()
	{
		m_gallerys = GetComponentsInChildren<BowlingGallery>();

		AudioManager.Instance.PlayAudioClip(backgroundAudioClip, true, true);
	}

	private void OnDestroy()
	{
		AudioManager.Instance.StopAudioClip(backgroundAudioClip);
	}

	public void NextRound()
	{
		int fever = BowlingGameSystem.Instance.CurrentFever;
		feverAnimation.Stop();
		// The current fever level indexes feverAnimations directly.
		feverAnimation.Play(feverAnimations[fever]);

		bool isMaxFever = BowlingGameSystem.Instance.IsMaxFever;

		foreach (var effect in maxFeverEffects)
		{
            if (effect == null)
                continue;

            effect.gameObject.SetActive(isMaxFever);
        }

        if (BowlingGameSystem.Instance.IsLastRoundStrike)
        {
            PlayStrikeGallery();
        }
    }

    private void PlayStrikeGallery()
    {
        foreach (var gallery in m_gallerys)
        {
            gallery.PlayStrike();
        }
    }
}
