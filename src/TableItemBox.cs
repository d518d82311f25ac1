/*
 * An item box placed at a random point between startPosition and endPosition when played. When a
 * ball's ray hits it, it applies its item, hides itself and plays the pickup effect at the box's
 * position.
 */
using UnityEngine;


public class TableItemBox : ItemBoxBase
{
    public Transform startPosition;
    public Transform endPosition;
    public Transform boxObjectPosition;
    public ParticleSystem itemBoxEffect;

    public void Hit()
    {
        DoItem();
        Stop();
        itemBoxEffect.transform.position = boxObjectPosition.position;
        itemBoxEffect.Play();
    }

    protected override void OnPlay()
    {
        _gameObject.SetActive(true);
        boxObjectPosition.position = (endPosition.position - startPosition.position) * UnityEngine.Random.Range(0f, 1f) + startPosition.position;
    }

    protected override void OnStop()
    {
        _gameObject.SetActive(false);
    }
}
