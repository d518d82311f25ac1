/*
 * A popup panel holding a title Animation, a clip name, and object arrays for play and out. Play
 * iterates over playActiveObjects only when both the animation and the clip name are set. OnOut
 * iterates over outActiveObjects, and IsPlaying reports whether the title Animation is playing.
 */
using System;
using UnityEngine;

public class UIPopupPanelTitle : UIPopupPanel
{
    [Serializable]
    public class TitleInfo
    {
        public GameObject	backObj;
        public GameObject	logoObj;
        public GameObject	particleObj;
        public GameObject	seasonObj;

        public void SetActive(bool bActive)
        {
        }
    }

    public Animation		titleAnimationObject;
    public string			titleAnimationName;
    public GameObject[]		playActiveObjects;
    public GameObject[]		outActiveObjects;

    public void Play()
    {
        if (titleAnimationObject != null && !string.IsNullOrEmpty(titleAnimationName))
        {
            foreach (GameObject go in playActiveObjects)
            {
            }
        }
    }

    protected override void OnOut()
    {
        foreach (GameObject go in outActiveObjects)
        {
        }
    }

    public bool IsPlaying()
    {
        // Unlike Play, this does not check titleAnimationObject for null, so an animation must be
        // assigned before calling it.
        return titleAnimationObject.isPlaying;
    }
}
