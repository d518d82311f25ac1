/*
 * An item box that appears at one randomly chosen preset position when played; when an object
 * tagged ball enters it, it applies its item, hides itself and plays the hit effect where the box
 * stood.
 */
using UnityEngine;

public class BaseballItemBox : ItemBoxBase {

	public Transform[] boxPositions = null;
	public Transform boxObjectPosition = null;
	public ParticleSystem itemBoxEffect;
	
	public void OnTriggerEnter(Collider other) {
		if(other.CompareTag("ball"))
			Hit();
	}
	
	void Hit() {
		DoItem();
		Stop();

		itemBoxEffect.transform.position = boxObjectPosition.position;
		itemBoxEffect.Play();
	}
	
	protected override void OnPlay() {
		_gameObject.SetActive(true);
		boxObjectPosition.position = boxPositions[Random.Range(0, boxPositions.Length)].position;
	}
	
	protected override void OnStop() {
		_gameObject.SetActive(false);
	}
}
