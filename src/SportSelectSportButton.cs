/*
 * Shows one sport's icon and, once per instance, up to three top entries of that sport's global
 * ranking. Play hides the icon and every ranking slot, stores the game, and starts an asset-bundle
 * load whose callback shows the icon again. PlayRanking looks up the ranking for the game stored
 * by Play, not for its own argument, so Play has to run first. It fills each shown slot with a
 * crown sprite, a flag and a profile picture, then sets isloadedranking so that later calls change
 * nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GalleTec;
using UnityEngine.Events;

public class SportSelectSportButton : MonoBehaviour
{
    public GameObject btnSportRank;
    
    public AudioClip                        audioBtnSound;

    public delegate void OnSportRank(CommonDefine.Game game);
    public OnSportRank onSportRank;

    public UITexture sport_Texture;

    public GameObject noRanking_Obj;

    public Transform[] country_Transforms;

    /// <summary>
    /// Once true, PlayRanking skips all work; the field is public, so setting it back to false is
    /// what allows the ranking to load again.
    /// </summary>
    public bool isloadedranking;

    CommonDefine.Game m_game = CommonDefine.Game.None;

    void Awake()
    {
    }

    void SetSportIconActive(bool isOn)
    {
        sport_Texture.gameObject.SetActive(isOn);
    }

    public IEnumerator Play(CommonDefine.Game game)
    {
        SetSportIconActive(false);

        for (int i = 0; i < country_Transforms.Length; i++)
        {
            country_Transforms[i].gameObject.SetActive(false);
        }

        m_game = game;

        // The id is the enum's integer value as a decimal string, so an enum value of 3 gives "3".
        string gameID = ((int)m_game).ToString();

        StartCoroutine(AssetBundleManager.Instance.LoadSportIcon(sport_Texture, gameID, () =>
        {
            SetSportIconActive(true);
        }));

        // Yields at once with whatever texture is set now; the icon load runs in its own coroutine
        // and is not waited on here.
        yield return sport_Texture.mainTexture;
    }

    public IEnumerator PlayRanking(CommonDefine.Game game)
    {
        if (!isloadedranking)
        {
            RankingInfo[] rankInfos
                    = RankManager.Instance.GetGlobalRankingInfo((int)m_game);

            noRanking_Obj.transform.localScale = Vector3.zero;

            // The placeholder is shown only when the ranking is empty.
            noRanking_Obj.SetActive(rankInfos.Length <= 0);

            for (int i = 0; i < rankInfos.Length; i++)
            {
                // Only entries 0 to 2 fill a slot and the loop breaks at the fourth, so
                // country_Transforms needs as many elements as entries shown, at most three.
                if (i < 3)
                {
                    country_Transforms[i].gameObject.SetActive(true);

                    var playerInfo = RankManager.Instance.GetPlayerInfo(rankInfos[i].index);

                    var country_Transform = country_Transforms[i].FindChild("Flag");
                    var profilepic_Transform = country_Transforms[i].FindChild("ProfilePic");

                    var sprite = country_Transform.FindChild("Rank").GetComponent<UISprite>();
                    // The crown comes from the entry's rank field, not the slot index: rank 2
                    // gives "Country_CrownNO2_icon".
                    sprite.spriteName = "Country_CrownNO" + rankInfos[i].rank.ToString() + "_icon";


                    var Icon = country_Transform.FindChild("Icon").GetComponent<UITexture>();

                    StartCoroutine(AssetBundleManager.Instance.LoadFlag(Icon, playerInfo.languageCode, null));//나라 플래그

                    GameObject profile_Object = profilepic_Transform.FindChild("Photo").gameObject;
                    // The Photo child is hidden and the picture is loaded through the Default
                    // child's LoadProfile instead.
                    profile_Object.SetActive(false);

                    LoadProfile defaultProfile = profilepic_Transform.FindChild("Default").gameObject.GetComponent<LoadProfile>();
                    defaultProfile.LoadTexture(playerInfo.profileURL);//사진
                }
                else
                    break;
            }

            isloadedranking = true;
        }

        yield return true;
    }

    void OnClickFunction(GameObject go)
    {
        
    }
}
