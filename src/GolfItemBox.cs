/*
 * Item box that, when an object tagged ball enters its trigger, runs the item action, stops, and
 * plays its effect; OnPlay and OnStop show and hide it.
 */
using UnityEngine;

public class GolfItemBox : ItemBoxBase
{
	#region basedata
    public ParticleSystem itemBoxEffect;
    #endregion

    public void OnTriggerEnter(Collider other)
    {
    	if (other.CompareTag("ball"))
    	{
    		Hit();
    	}
    }

    private void Hit()
    {
        DoItem();    // Action of effect part 1.

        Stop();
		
        itemBoxEffect.Play();   // Action of effect part 2.
    }
    
    protected override void OnPlay()
    {
    	gameObject.SetActive(true);
    }

    protected override void OnStop()
    {
        gameObject.SetActive(false);
    }

}
