using UnityEngine;

/// <summary>
/// 보너스 코인 게임진행 시 올라가는 풍선 ( 장애물 역할 )
/// </summary>
public class ArcheryBalloon : MonoBehaviourObject
{
    public ParticleSystem particle;
    public AudioClip audioClip;

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("ball"))
        {
            Hit();
        }
    }

    /// <summary>
    /// 풍선을 활용하는 보너스 진행 시, 풍선 파괴 및 파괴 사운드. 파괴된 풍선을 비활성화
    /// </summary>
    public void Hit()
    {
        // Effect plays at the balloon's spot before the balloon is hidden.
        particle.transform.position = _position;
        particle.Play();

        // Reached both from arrows and from a "ball" trigger, so every route scores the same.
        ArcheryGameSystem.Instance.HitBalloon();
        AudioManager.Instance.PlayAudioClip(audioClip);
        SetActive(false);
    }
}
