/*
 * Shows the goal-in popup by activating itself and showing only the Target whose index equals
 * SoccerGameSystem's last goal-in type. It then clears that type and plays the animation named for
 * the current fever level, plus an optional sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoccerUIGoalin : MonoBehaviour
{
    public GameObject[] Target;
    public AudioClip comboAudioClip = null;
    public string[] feverAnimations = null;

    public void Play(int fever)
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        for (int i = 0; i < Target.Length; i++)
        {
            if (i == (int)SoccerGameSystem.Instance.LastGoalInType)
            {
                Target[i].SetActive(true);

            }
            else
            {
                Target[i].SetActive(false);
            }
        }
        // Cleared only after the loop has read it, so the next popup starts from the reset value.
        SoccerGameSystem.Instance.ResetLastGoalType();
        PlayAnimation(fever);

        if (comboAudioClip != null)
        {
            AudioManager.Instance.PlayAudioClip(comboAudioClip);
        }
    }

    private void PlayAnimation(int fever)
    {
        GetComponent<Animation>().Stop();
        // feverAnimations needs one clip name per fever level used as an index.
        GetComponent<Animation>().Play(feverAnimations[fever]);
    }


    private string ComboText(int combo)
    {
        return combo.ToString() + " Combo";
    }
}
