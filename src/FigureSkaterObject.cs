/*
 * Fever and click effects on the loaded skater model. Max fever shows the fever particle object
 * and normal hides it, both skipping a null particle, and a note click plays its clip.
 */
using UnityEngine;

public class FigureSkaterObject : MonoBehaviour
{
    public ParticleSystem feverParticle;
    public Animation skaterAnimation;
    public AudioClip noteClickClip;

    public void OnMaxFever()
    {
        if(null != feverParticle)
        {
            feverParticle.gameObject.SetActive(true);
        }        
    }

    public void OnNormal()
    {
        if (null != feverParticle)
        {
            feverParticle.gameObject.SetActive(false);
        }
    }

    public void PlayNoteClick()
    {
        AudioManager.Instance.PlayAudioClip(noteClickClip);
    }
}
