/*
 * Drives one tile in a sport-selection list. It loads the sport icon, switches between bright and
 * dark artwork, and plays short move and scale animations to enlarge the chosen tile, hide the
 * others and return to place. The home position is recorded by SetMainTexture or given through
 * SetOriPosition, and BackOriginPosition returns there.
 */
using UnityEngine;
using GalleTec;

public class SportSelectControl : MonoBehaviour
{
    public UITexture mTexture;
    public UISprite bg_Sprite;
    public UISprite[] Bar_Sprite;
    public Vector3 originPosition;
    public UIScrollView mScrollView;

    public BGAPlayer tempaudio;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void SetMainTexture(string id)
    {
        StartCoroutine(AssetBundleManager.Instance.LoadSportIcon(mTexture,id));
        // The tile's current local position becomes the home position that BackOriginPosition
        // returns to.
        originPosition = gameObject.transform.localPosition;
    }

    public void SetBackLight(bool isLight)
    {
        if (isLight)
        {
            this.bg_Sprite.spriteName = "challenge_select_bright";
            // Bar_Sprite needs at least two entries, and both always get the same sprite.
            Bar_Sprite[0].spriteName = "challenge_select_Back_Laurel_bright";
            Bar_Sprite[1].spriteName = "challenge_select_Back_Laurel_bright";
        }
        else
        {
            this.bg_Sprite.spriteName = "challenge_select_dark"; 
            Bar_Sprite[0].spriteName = "challenge_select_Back_Laurel_dark";
            Bar_Sprite[1].spriteName = "challenge_select_Back_Laurel_dark";
        }
    }

    public void HideObject()
    {  
        // Shrinks to zero in 0.15 seconds, then deactivates the object.
        CocosAction.RunAction(gameObject, CCSequence.Create (
            CCScaleTo.create(0.15f,0,0,0),
            CCSetActive.Create(gameObject,false)
            )
        );
    }

    public void ShowBigObject()
    {
        // Moves to a fixed world point and then scales to 1.5, one step after the other, for 0.3
        // seconds in total.
        CocosAction.RunAction(gameObject, CCSequence.Create (
            CCMoveTo.Create(0.15f,new Vector3(0,0.02f,0),CCCoordinate.World),
            CCScaleTo.create(0.15f,1.5f,1.5f,1)
            )
        );
        tempaudio.Play();
    }

    public void BackOriginPosition()
    {
        SetBackLight(false);
        // The object is reactivated first, so a tile hidden by HideObject can animate back home
        // and return to normal scale.
        CocosAction.RunAction(gameObject, CCSequence.Create (
            CCSetActive.Create(gameObject,true),
            CCMoveTo.Create(0.15f,originPosition),
            CCScaleTo.create(0.15f,1,1,1)
            )
        );
    }

    public void ResetScrollView()
    {
        
    }

    public void SetOriPosition(Vector3 oripos)
    {
        originPosition = oripos;
    }
}
