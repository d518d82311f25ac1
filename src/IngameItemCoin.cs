/*
 * A single pickup coin that adds one coin to the game system and hides itself when an object
 * tagged ball enters its trigger.
 */
using UnityEngine;

public class IngameItemCoin : MonoBehaviourObject {

    public GameSystemBase gameSystemInstance;

    /// <summary>
    /// When false, trigger contacts are ignored and Hit must be called directly.
    /// </summary>
    public bool isTriggerHit = true;

    public void OnTriggerEnter(Collider other)
    {
        if (isTriggerHit == true && other.CompareTag("ball"))
        {
            Hit ();
        }
    }

    public void Play()
    {
        _gameObject.SetActive(true);
    }

    public void Stop()
    {
        _gameObject.SetActive(false);
    }

    public void Hit()
    {
        gameSystemInstance.AddCoin();
        Stop();
    }
}
