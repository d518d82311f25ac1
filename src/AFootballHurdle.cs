/*
 * Obstacle that reacts only to colliders tagged ball by playing its particle at its own position,
 * reporting the hit to the game system, playing a sound and deactivating itself.
 */
using UnityEngine;

/// <summary>
/// 장애물.
/// </summary>
public class AFootballHurdle : MonoBehaviourObject
{
    public ParticleSystem particle;
    public AudioClip audioClip;

    /// <summary>
    /// 부딪치면.
    /// </summary>
    private void OnTriggerEnter(Collider a_other)
    {
        if (a_other.CompareTag("ball"))
        {
            this.Hit();
        }
    }

    /// <summary>
    /// 맞았다.
    /// </summary>
    private void Hit()
    {
        this.particle.transform.position = this._position;
        this.particle.Play();
        AFootballGameSystem.Instance.HitHurdle();
        AudioManager.Instance.PlayAudioClip(audioClip);

        this.SetActive(false);
    }
}
