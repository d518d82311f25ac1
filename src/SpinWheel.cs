/*
 * Spins a wheel Transform around Z so it comes to rest on a chosen item, easing through an
 * AnimationCurve over a set time. PopulateItem must run first, because it gives each item a centre
 * angle and sets the random jitter range DoSpin uses. DoSpin is a coroutine that adds whole turns
 * and plays a tick clip as the wheel enters each new section. When a callback is given, it also
 * plays a finish clip and then invokes the callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class SpinWheel : MonoBehaviour
{
    public AnimationCurve               ac;
    public Dictionary<string, float>    itemList = new Dictionary<string, float>();
    private bool                        spinning;
    private float                       startAngle;
    public int                          spinRound;
    public static string                m_ResultID;
    public static float                 m_Offset;
    private float                       section_Angle;
    
    public AudioClip[]                  audio_Clips;
    private int                         length;

    public void PopulateItem(string[] itemArray)
    {
        // Jitter limit is a quarter of one section minus one degree; with 8 items that is
        // 360/8/4-1 = 10.25 degrees either side.
        m_Offset = 360.0f / itemArray.Length / 4.0f - 1.0f;

        itemList = new Dictionary<string, float>();
        for (int i = 0; i < itemArray.Length; ++i)
        {
            // Item i sits at i sections plus 22.5 degrees, so with 8 items item 2 is at 112.5. Add
            // throws on a duplicate id.
            itemList.Add(itemArray[i], ((360.0f / itemArray.Length) * i) + 22.5f);

        }
        length = itemArray.Length;
    }

    float GetItem(string resultID)
    {
        if(itemList.ContainsKey(resultID))
            return itemList[resultID];
        else
            return 0.0f;
    }

    public void SetItem(string resultID)
    {
        m_ResultID = resultID;
    }

    public IEnumerator DoSpin(float time, string id, UnityAction action = null)
    {
        // An id not in itemList resolves to angle 0.
        float maxAngle = -GetItem(id);

        spinning = true;
        float timer = 0.0f;
        float startAngle = transform.eulerAngles.z;
        startAngle *= -1.0f;

        maxAngle += Random.Range(-m_Offset, m_Offset);
        // The wheel is drawn at -(angle+startAngle), so the final z works out to the item angle
        // minus the jitter minus 360*spinRound, whatever angle the wheel started at.
        maxAngle = maxAngle + -startAngle + (360 * spinRound);

        int currentIndex = 0;
        int originalIndex = -1;
        section_Angle = 360.0f/length;
        
        while (timer < time)
        {
            float angle = ac.Evaluate(timer / time) * maxAngle;
            transform.eulerAngles = new Vector3(0.0f, 0.0f, -(angle + startAngle));

            // Only one section boundary is counted per frame, so a frame that crosses several
            // sections adds a single tick. The first frame always ticks because originalIndex
            // starts at -1.
            if (angle / section_Angle >= 1)
            {
                currentIndex++;
                section_Angle += 360.0f / length;
            }

            if (originalIndex != currentIndex)
            {
                originalIndex = currentIndex;
                AudioManager.Instance.PlayAudioClip(audio_Clips[0], false, true);
            }
            timer += Time.deltaTime;
            yield return 0;
        }
        // Snaps to the exact end pose, since the loop exits before the curve is evaluated at 1.
        transform.eulerAngles = new Vector3(0.0f, 0.0f, -(maxAngle+startAngle));
        spinning = false;

        if (action != null)
        {
            AudioManager.Instance.PlayAudioClip(audio_Clips[1], false, true);
            action.Invoke();
        }
    }
}
