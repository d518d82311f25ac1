/*
 * Supporter picker with two tabs, friends and special. Opening the panel or pressing a tab runs
 * ChangeTab, which sets tab sprites, label outlines and draw depths. It then shows that tab's list
 * object and asks its list to Play for GameData's current game. Closing resets both lists.
 */
using UnityEngine;
using MiniJSON;

// 서포터 선택
public class UIPopupPanelSupporterSelect : UIPopupPanel
{
    public enum TabType
    {
        Friend,
        Special
    }

    public GameObject btnFriend;
    public GameObject btnSpecial;

    public Transform friendListObjectTransform;
    public Transform specialListObjectTransform;

    public GameObject friendListObject;
    public GameObject specialListObject;

    public SupporterFriendList supporterFriendList;
    public SupporterSpecialList supporterSpecialList;

    public GameObject tutorialObject;

    public UILabel friend_Label;
    public UILabel special_Label;

    public UILabel tutorial_Label;

    public UISprite[] spriteTaps;

    public UISprite friend_Sprite;
    public UISprite special_Sprite;
    
    /// <summary>
    /// Index 0 is the selected tab's sprite and index 1 the unselected one; SetButtonState uses its
    /// arguments as indexes into this array.
    /// </summary>
    public string[] tabSprites = new string[] { "HOME_Paging_R", "HOME_Paging_G" };

    Vector3 hide_position = new Vector3(-100000, 0, 0);

    int m_iVoiceSuppoterIndex;

    public float audioDelayTime = 2.0f;

    void Awake()
    {
        UIEventListener.Get(btnFriend).onClick += OnClickFunction;
        UIEventListener.Get(btnSpecial).onClick += OnClickFunction;
    }

    protected override void OnIn(bool isFirstCall)
    {
        ChangeTab(TabType.Friend);
        PlayFriendList();

        LanguageCheck();
        
    }

    void LanguageCheck()
    {
        friend_Label.text = GalleTec.Localization.GetString("Ready", "supporter_friend");
        special_Label.text = GalleTec.Localization.GetString("Ready", "supporter_recommend");
    }

    protected override void OnOut()
    {
        // OnIn selects the Friend tab again on every opening, so both lists are reset here.
        supporterFriendList.Reset();
        supporterSpecialList.Reset();
    }

    /// <summary>
    /// 1이 비선택, 0이 선택.
    /// 1이면 밝은 색, 0이면 어두운 색
    /// </summary>
    void SetButtonState(int friend, int special)
    {
        friend_Sprite.spriteName = tabSprites[friend];
        special_Sprite.spriteName = tabSprites[special];

        // A label is outlined when its tab's sprite equals tabSprites[0], that is, when the tab is
        // selected.
        friend_Label.effectStyle = (friend_Sprite.spriteName == tabSprites[0] ? UILabel.Effect.Outline : UILabel.Effect.None);
        special_Label.effectStyle = (special_Sprite.spriteName == tabSprites[0] ? UILabel.Effect.Outline : UILabel.Effect.None);
    }

    // Btn Event
    void ChangeTab(TabType tab, bool isFirstIn = false)
    {
        switch(tab)
        {
            case TabType.Friend:
                SetButtonState(0, 1);
                break;
            case TabType.Special:
                SetButtonState(1, 0);
                break;
        }

        // The selected tab gets depth count, and a tab i steps away gets count - i, so tabs nearer
        // the selection draw above farther ones. With three tabs and Special (1) selected, tab 1
        // gets 3 and tabs 0 and 2 get 2. spriteTaps must follow TabType order and hold at least
        // index + 1 entries.
        int index = (int)tab;
        int count = spriteTaps.Length;

        for(int i = 0; i < count; i++)
        {
            if (i == 0)
            {
                spriteTaps[index].depth = count;
            }
            else
            {
                if (index - i >= 0)
                    spriteTaps[index - i].depth = count - i;
                if (index + i < count)
                    spriteTaps[index + i].depth = count - i;
            }
        }
    }

    void PlayFriendList()
    {
        // Only one list object is active at a time.
        friendListObject.SetActive(true);
        specialListObject.SetActive(false);

        supporterFriendList.Play(GameData.Instance.CurrentGame);
    }

    void PlaySpecialList()
    {
        specialListObject.SetActive(true);
        friendListObject.SetActive(false);

        supporterSpecialList.Play(GameData.Instance.CurrentGame);
    }
    
    void OnClickFunction(GameObject go)
    {
        if (go == btnFriend)
        {
            // Pressing the tab that is already selected plays its list again.
            ChangeTab(TabType.Friend);
            PlayFriendList();
        }
        else if(go == btnSpecial)
        {
            ChangeTab(TabType.Special);
            PlaySpecialList();
        }
    }
}
