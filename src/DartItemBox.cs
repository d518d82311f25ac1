/*
 * Item box that appears at a random one of boxPositions when played. When a collider tagged ball
 * enters it, it applies its item, stops, and plays a burst effect at the box's spot.
 */
using UnityEngine;

public class DartItemBox : ItemBoxBase
{
    public Transform[] boxPositions;

    public ParticleSystem itemBoxEffect;

    public Transform boxObjectPosition;

    public void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("ball") == true)
        {
            Hit();
        }
    }

    private void Hit()
    {
        DoItem();
        Stop();

        // The effect is placed at the box before playing so the burst shows where the box was hit.
        itemBoxEffect.transform.position = boxObjectPosition.position;
        itemBoxEffect.Play();
    }

    protected override void OnPlay()
    {
        _gameObject.SetActive(true);
        // With three positions, Random.Range(0, 3) picks index 0, 1 or 2, since the integer upper
        // bound is excluded.
        boxObjectPosition.position = boxPositions[Random.Range(0, boxPositions.Length)].position;
    }

    protected override void OnStop()
    {
        _gameObject.SetActive(false);
    }
}
