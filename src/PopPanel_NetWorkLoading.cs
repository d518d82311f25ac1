/*
 * Loading popup that keeps its animation hidden for three seconds after opening, so the animation
 * appears only when a wait lasts longer than that.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;

public class PopPanel_NetworkLoading : GamePanel
{
    public GameObject Animation;    // 圖檔

    void Start()
    {
        
    }

    void Update()
    {

    }

    public override void In(UnityAction action = null)
    {
        // Hidden here and again in OnIn, so a reopened panel starts hidden.
        Animation.SetActive(false);       
        base.In(action);
    }

    protected override void OnIn()
    {
        Animation.SetActive(false);
        StartCoroutine(show());
    }

    IEnumerator show()
    {
        yield return new WaitForSeconds(3f);
        Animation.SetActive(true);
    }
}
