/*
 * Distance marker that shows the meter count followed by "M" at a given position.
 */
using UnityEngine;

public class HurdleNotice : MonoBehaviourObject
{
    public UILabel label;

    public void Play(Vector3 pos, int meter)
    {
        this.label.text = meter + "M";

        this._localPosition = pos;
        SetActive(true);
    }

    public void Stop()
    {
        SetActive(false);
    }
}
