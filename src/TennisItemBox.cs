/*
 * Item box that, when a collider tagged ball enters its trigger, applies its item through DoItem,
 * stops and plays its effect. OnPlay and OnStop show and hide the box's game object.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class TennisItemBox : ItemBoxBase
{
    public ParticleSystem itemBoxEffect;

    public void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("ball"))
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
