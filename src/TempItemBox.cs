/*
 * Item box that applies its item when an object tagged ball enters its trigger, then hides itself
 * and plays the box effect. OnPlay and OnStop toggle _gameObject.
 */
using UnityEngine;

public class TempItemBox : ItemBoxBase
{
    public ParticleSystem itemBoxEffect;

    public void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("ball"))
        {
            Hit();
        }
    }

    void Hit()
    {
        DoItem();

        Stop();

        itemBoxEffect.Play();
    }

    protected override void OnPlay()
    {
        _gameObject.SetActive(true);
    }

    protected override void OnStop()
    {
        _gameObject.SetActive(false);
    }
}
