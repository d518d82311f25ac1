/*
 * Popup panel with one button; its click handler is attached in Awake and detached in Destroy, and
 * the handler's body is empty.
 */
using UnityEngine;
using GalleTec;

public class UIPopupPanelCharGachaSuccessionReward : UIPopupPanel
{
    public GameObject btnOnce;
    private void Awake()
    {
        UIEventListener.Get(btnOnce).onClick += OnClickFunc;
	}

    private void Destroy()
    {
        UIEventListener.Get(btnOnce).onClick -= OnClickFunc;
    }

    private void OnClickFunc(GameObject go)
    {
        
    }

}
