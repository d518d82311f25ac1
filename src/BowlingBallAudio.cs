/*
 * Plays bowling sounds from physics contacts. Touching the bottom starts the roll and drop clips,
 * and leaving it or slowing below 1.5 along -z stops the roll clip. Pin, jump, hurdle and gutter
 * contacts play their own clips.
 */
using UnityEngine;

public class BowlingBallAudio : MonoBehaviourObject
{
    public AudioClip ballAudioClip;
	public AudioClip pinAudioClip;
    public AudioClip dropAudioClip;
    public AudioClip jumpAudioClip;
    public AudioClip gutterAudioClip;

    public AudioClip blockAudioClip;

    void Awake()
    {

    }

	private void Update()
	{
        if (AudioManager.Instance.IsPlaying(ballAudioClip))
        {
            // A zero z velocity does not count as slow, so the roll clip is not cut off before the
            // ball moves.
            if (_rigidbody.velocity.z != 0)
            {
                if (-_rigidbody.velocity.z < 1.5f)
                {
                    AudioManager.Instance.StopAudioClip(ballAudioClip);
                }
            }
        }
    }

	private void OnCollisionEnter(Collision collision)
	{
        if (collision.collider.CompareTag("bottom"))
        {
            AudioManager.Instance.PlayAudioClip(ballAudioClip);
            AudioManager.Instance.PlayAudioClip(dropAudioClip);
        }

        // The pin clip is not restarted while it still plays, so a cluster of pin hits gives one
        // sound rather than one per contact.
        if (collision.collider.CompareTag("pin") && !AudioManager.Instance.IsPlaying(pinAudioClip))
        {
            AudioManager.Instance.PlayAudioClip(pinAudioClip);
        }

        if (collision.collider.CompareTag("jump"))
        {
            AudioManager.Instance.PlayAudioClip(jumpAudioClip);
        }

        if (collision.collider.CompareTag("hurdle"))
        {
            AudioManager.Instance.PlayAudioClip(blockAudioClip);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("gutter"))
        {
            AudioManager.Instance.PlayAudioClip(gutterAudioClip);
        }
    }

    void OnCollisionExit(Collision collision)
    {
        if (collision.collider.CompareTag("bottom"))
        {
            AudioManager.Instance.StopAudioClip(ballAudioClip);
        }
    }
}
