/*
 * Shows the touch judgement text. Only a JUST result sets the Perfect sprite and replays the
 * Animation found in Awake; other result types change nothing.
 */
using UnityEngine;

public class FigureTouchResult : MonoBehaviour {

    public UISprite resultSprite;

    Animation m_animation = null;

    // Use this for initialization
    void Awake () {

        m_animation = this.GetComponent<Animation>();
    }

    public void TouchSuccess(FigureNoteManager.eNoteSuccessType successType)
    {
        switch (successType)
        {
            case FigureNoteManager.eNoteSuccessType.JUST:
                resultSprite.spriteName = "Figure_TextPerfect";
                m_animation.Play();
                break;
        }
        
    }


}
