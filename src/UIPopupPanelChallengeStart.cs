/*
 * Fills the pre-match screen for a challenge each time it opens, with the player on one side and
 * the opponent on the other. The opponent is a friend, read from the friend list by UID, or a
 * mission NPC, read from the mission data by challenge ID. Both sides use the same character and
 * equipment texture helpers. These show a silhouette sprite on the opponent's side when an image
 * is missing. Profile photos load asynchronously, and a callback applies each one when it arrives.
 */
using UnityEngine;

public class UIPopupPanelChallengeStart : UIPopupPanel {
	// Inspector
    public UITexture texFriendChar;
    public UITexture texFriendEquip;
    public UITexture texFriendPhoto;
    public UILabel labelFriendName;
    public UILabel labelFriendChar;
    public GameObject spriteFriendSiluetteChar;
    public GameObject spriteFriendSiluetteEquip;
    public UITexture texMyChar;
    public UITexture texMyEquip;
    public UITexture texMyPhoto;
    public UILabel labelMyName;
    public UILabel labelMyChar;
    public UILabel labelReward;
    public AudioClip audioBgm;

    // Published methods
    override protected void OnIn(bool isFirstCall)
    {
        // The background music starts right after the labels and textures are set, and the photo
        // downloads may still be running.
        UpdateInfo();
        AudioManager.Instance.PlayBGAClip(audioBgm, false);
    }

    // Private methods
    void UpdateInfo()
    {
        UpdateMyInfo();

        // A Mission challenge shows an NPC and the mission's own reward. Every other challenge
        // type shows a friend and a fixed game-money reward.
        if (ChallengeManager.Instance.PlayCahllengeInfo.Type == CommonDefine.ChallengeType.Mission)
        {
            UpdateMissionNpcInfo();
            UpdateMissionReward();
        }
        else {
            UpdateFriendInfo();
            labelReward.text = GalleTec.Localization.GetString("Original", "Challenge_Reward_GameMoney", CommonDefine.ContentsDefine.i32ChallengeWinRewardGameMoney);
        }
    }

    void UpdateFriendInfo()
    {
        ReceiveChallengeInfo challengeInfo = ChallengeManager.Instance.PlayCahllengeInfo;

        // Passing false as isMe writes the opponent's labels and lets a missing image turn on the
        // opponent silhouettes.
        ChangeCharTexture(texFriendChar, challengeInfo.FromCharId, false);
        ChangeEquipTexture(texFriendEquip, challengeInfo.FromEquipId, false);
        SetFriendInfo(challengeInfo.PlayerUID);
    }

    void UpdateMissionNpcInfo()
    {
        ReceiveChallengeInfo challengeInfo = ChallengeManager.Instance.PlayCahllengeInfo;

        ChangeCharTexture(texFriendChar, challengeInfo.FromCharId, false);
        ChangeEquipTexture(texFriendEquip, challengeInfo.FromEquipId, false);
        SetMissionNpcInfo(challengeInfo.ID);
        // These run after the texture helpers, so the NPC side never shows silhouettes, even when
        // a texture was not found.
        spriteFriendSiluetteChar.SetActive(false);
        spriteFriendSiluetteEquip.SetActive(false);
    }

    void UpdateMissionReward()
    {
        MissionChallengeInfo mcInfo = ChallengeManager.Instance.GetMissionChallengeInfo(ChallengeManager.Instance.PlayCahllengeInfo.ID);

        // A reward type other than GameMoney or Cash leaves labelReward holding whatever text it
        // had before.
        if (mcInfo.RewardType == CommonDefine.GiftItemID.GameMoney)
        {
            labelReward.text = GalleTec.Localization.GetString("Original", "Challenge_Reward_GameMoney", mcInfo.RewardAmount);
        }
        else if (mcInfo.RewardType == CommonDefine.GiftItemID.Cash)
        {
            labelReward.text = GalleTec.Localization.GetString("Original", "Challenge_Reward_Cash", mcInfo.RewardAmount);
        }
    }

    void UpdateMyInfo()
    {
        CommonDefine.Game game = GameData.Instance.CurrentGame;

        // Passing true as isMe writes labelMyChar, and the player's side has no silhouettes to
        // toggle.
        ChangeCharTexture(texMyChar, GameCharacterManager.Instance.GetCurrentCharacterID(game), true);
        ChangeEquipTexture(texMyEquip, EquipmentManager.Instance.GetCurrentEquipmentID(game), true);

        labelMyName.text = AccountManager.Instance.Name;
        UpdateMyProfile(AccountManager.Instance.ProfileUrl); 
    }

    void SetFriendInfo(string friendUID)
    {
        // If the friend is not found, the name label and photo keep their previous contents.
        FriendInfo friendInfo = FriendManager.Instance.GetGameFriend(friendUID);

        if (friendInfo != null)
        {
            // The friend's name is passed through the "CharName" localization table as a key, not
            // shown as raw text.
            labelFriendName.text = GalleTec.Localization.GetString("CharName", friendInfo.Name);

            UpdateFriendProfile(friendInfo.ProfileURL);
        }
    }

    void SetMissionNpcInfo(int missionId)
    {
        MissionChallengeInfo mcInfo = ChallengeManager.Instance.GetMissionChallengeInfo(missionId);

        if (mcInfo != null)
        {
            labelFriendName.text = GalleTec.Localization.GetString("CharName", mcInfo.NpcName);
            // The NPC photo comes from the mission's CharId, which can differ from the challenge's
            // FromCharId used for the large texture.
            GameCharacterInfo charInfo = GameCharacterInfoManager.Instance.GetCharacterInfo(mcInfo.CharId);

            if (charInfo != null)
            {
                texFriendPhoto.mainTexture = GameCharacterResources.Instance.GetMiniSizeTexture(charInfo.AssetID);
            }
        }
    }

    void UpdateFriendProfile(string profile)
    {
        if (!string.IsNullOrEmpty(profile))
        {
            // An empty or null URL starts no download, so the photo keeps its previous texture.
            WWWManager.Instance.LoadWWWAsync(profile, FriendProfileLoadComplete);
        }
    }

    void FriendProfileLoadComplete(WWWManager.WWWObject wwwObject)
    {
        // A failed download returns early and leaves the current photo in place.
        if (!WWWManager.IsSuccessWWWObject(wwwObject))
        {
            return;
        }

        texFriendPhoto.mainTexture = wwwObject.Texture;
    }

    void UpdateMyProfile(string profile)
    {
        if (!string.IsNullOrEmpty(profile))
        {
            WWWManager.Instance.LoadWWWAsync(profile, ProfileLoadComplete);
        }
    }

    void ProfileLoadComplete(WWWManager.WWWObject wwwObject)
    {
        if (!WWWManager.IsSuccessWWWObject(wwwObject))
        {
            return;
        }

        texMyPhoto.mainTexture = wwwObject.Texture;
    }

    void ChangeCharTexture(UITexture uiTexture, int charId, bool isMe)
    {
        // The character is shown only when both the info lookup and the texture load succeed.
        // Otherwise the texture object is hidden.
        bool isShowChar = false;
        GameCharacterInfo charInfo = GameCharacterInfoManager.Instance.GetCharacterInfo(charId);

        if (charInfo != null)
        {
            Texture2D charIconTexture = GameCharacterResources.Instance.GetFullSizeTexture(charInfo.AssetID);

            if (charIconTexture != null)
            {
                uiTexture.mainTexture = charIconTexture;
                // MakePixelPerfect resizes the widget to the new texture's native size, so
                // differently sized character art keeps its proportions.
                uiTexture.MakePixelPerfect();
                isShowChar = true;
            }

            // The character's name label is set whenever the info exists, even if its texture
            // failed to load.
            if (isMe)
            {
                labelMyChar.text = GalleTec.Localization.GetString("CharName", charInfo.Name);
            }
            else
            {
                labelFriendChar.text = GalleTec.Localization.GetString("CharName", charInfo.Name);
            }
        }

        uiTexture.gameObject.SetActive(isShowChar);

        // Silhouettes belong only to the opponent's side, so the player's side just hides the
        // empty texture.
        if (!isMe)
        {
            spriteFriendSiluetteChar.SetActive(!isShowChar);
        }
    }

    void ChangeEquipTexture(UITexture uiTexture, int equipId, bool isMe)
    {
        bool isShowEquip = false;
        EquipmentInfo equipInfo = EquipmentInfoManager.Instance.GetEquipmentInfo(equipId);

        if (equipInfo != null)
        {
            Texture2D equipIconTexture = EquipmentResources.Instance.GetImageTexture(equipInfo.AssetID);

            if (equipIconTexture != null)
            {
                uiTexture.mainTexture = equipIconTexture;
                uiTexture.MakePixelPerfect();
                isShowEquip = true;
            }
        }

        uiTexture.gameObject.SetActive(isShowEquip);

        if (!isMe)
        {
            spriteFriendSiluetteEquip.SetActive(false == isShowEquip);
        }
    }
}
