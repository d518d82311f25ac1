/*
 * Item box attached to an item target. On Hit it runs the base DoItem and plays its effect at the
 * box's current position.
 */
using UnityEngine;

public class ClayItemBox : ItemBoxBase
{
	public ParticleSystem itemBoxEffect;

	protected override void OnPlay()
	{
	}

	protected override void OnStop()
	{
	}

	public void Hit()
	{
		DoItem();
		if(itemBoxEffect != null)
		{
			itemBoxEffect.transform.position = _position;
			itemBoxEffect.Play();
		}
	}
}
