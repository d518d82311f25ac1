/*
 * Mini-game item box that, when a ball-tagged collider enters, applies its item through the base
 * class, stops and plays an effect. When it plays, it activates and moves to a randomly chosen
 * preset position.
 */
using UnityEngine;

/// <summary>
/// 미니게임 아이템 박스.
/// </summary>
public class AFootballItemBox : ItemBoxBase
{
    public ParticleSystem itemBoxEffect;
    public Transform[] boxPositions;
    public Transform boxPosition;

    /// <summary>
    /// 충돌.
    /// </summary>
    public void OnTriggerEnter(Collider a_other)
    {
        if (a_other.CompareTag("ball"))
        {
            this.Hit();
        }
    }

    /// <summary>
    /// 박스 충돌.
    /// </summary>
    private void Hit()
    {
        this.DoItem();
        this.Stop();

        // The effect is placed at boxPosition, not at the random position chosen in OnPlay.
        this.itemBoxEffect.transform.position = this.boxPosition.position;
        this.itemBoxEffect.Play();
    }

    protected override void OnPlay()
    {
        this._gameObject.SetActive(true);
        // The integer form of Random.Range excludes the upper bound, so four positions give an
        // index from 0 to 3.
        this._position = this.boxPositions[Random.Range(0, boxPositions.Length)].position;
    }

    protected override void OnStop()
    {
        this._gameObject.SetActive(false);
    }
}
