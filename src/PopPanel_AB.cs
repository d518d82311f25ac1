/*
 * Loading popup that shows a random tip, a percentage bar updated from outside through UpdateBar,
 * and a two-frame robot sprite that swaps every half second.
 */
using UnityEngine;
using System.Collections;
using GalleTec;
using System;

public class PopPanel_AB : GamePanel {

    public UILabel tip_Label;
    public UILabel percentage_Label;
    public UILabel download_Label;
    public UILabel botTip_Label;
    public UISprite robot_Sprite;
    public UITexture bar_Texture;
    public GameObject back;

    public override void In(UnityEngine.Events.UnityAction action) {
        LangugageCheck();
        StartCoroutine(Animation());
        base.In(action);
    }

    /// <summary>
    /// value is a percentage: 45.6 shows "46%" and fills 0.456 of the bar, while zero or a negative
    /// value empties it.
    /// </summary>
    public void UpdateBar(float value) {
        percentage_Label.text = value.ToString("N0") + "%";
        if (value > 0) {
            bar_Texture.fillAmount = value / 100;
        } else {
            bar_Texture.fillAmount = 0;
        }
    }

    private void LangugageCheck() {
        // The int bounds exclude 7, so tips 1 to 6 are used.
        int random = UnityEngine.Random.Range(1, 7);
        tip_Label.text = Localization.GetString("Login", "loading_tips_" + random);
        download_Label.text = Localization.GetString("Login", "Title_RankBanner");
        botTip_Label.text = Localization.GetString("Tutorial", "tutorial_tip_1");
        bar_Texture.fillAmount = 0;
        percentage_Label.text = string.Empty;
    }

    /// <summary>
    /// Loops by starting a fresh copy of itself after each one-second cycle.
    /// </summary>
    private IEnumerator Animation() {
        yield return new WaitForSeconds(0.5f);
        SetRobot(false);
        yield return new WaitForSeconds(0.5f);
        SetRobot(true);
        StartCoroutine(Animation());
    }

    private void SetRobot(bool isOn) {
        if (isOn) {
            robot_Sprite.spriteName = "Loading_character1-1";
        } else {
            robot_Sprite.spriteName = "Loading_character1-2";
        }
    }
}
