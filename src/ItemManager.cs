/*
 * Schedules item boxes and picks their contents. NextItem sets the next time an item appears and
 * gives the box a random item type, and the caller polls IsItemTime. DoItem and ItemDone track the
 * item currently being applied. SetRandomBuffItem can set a type that overrides the random choice
 * with a given probability.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemManager : MonoBehaviour
{
	public GameSystemBase gameSystemInstance;

	public ItemBoxBase itemBox;

    private float m_fNextItemTime = 0.0f;
    private bool m_isDoItem = false;
    private CommonDefine.ItemType m_doItemType = CommonDefine.ItemType.None;

    private CommonDefine.ItemType m_randomBuffItemType = CommonDefine.ItemType.None;
    private float m_randomBuffItemPercent01 = 0.0f;

	void Awake()
	{
		m_fNextItemTime = 0;
	}

	public void NextItem(float time)
	{
		m_fNextItemTime = time + MakeNextItemTimeDelay();
		itemBox.SetItemType(MakeNextItemType());
	}

    public void DoItem(CommonDefine.ItemType itemType)
    {
        m_isDoItem = true;
        m_doItemType = itemType;
    }

    public void ItemDone()
    {		
        m_isDoItem = false;
    }

    public bool IsDoItem 
    { 
        get { return m_isDoItem; } 
    }

    public CommonDefine.ItemType DoItemType 
    { 
        get { return m_doItemType; } 
    }

	public bool IsItemTime(float time)
	{
		// A zero time means nothing is scheduled yet, so this stays false until the first NextItem
		// call.
		return (m_fNextItemTime > 0 && time >= m_fNextItemTime);
	}	

    public void SetRandomBuffItem(CommonDefine.ItemType itemType, float percent01)
    {
        m_randomBuffItemType = itemType;
        m_randomBuffItemPercent01 = percent01;
    }

	private CommonDefine.ItemType MakeNextItemType()
	{
		// Entries form a weighted pool. Basketball outside a tournament with no event item gives
		// AddCoin, AddTimeLimit, AddFeverPoint and two AddSuperScoreBonus, so super bonus is drawn
		// 2 times in 5.
		List<CommonDefine.ItemType> itemTypes = new List<CommonDefine.ItemType> ();

		itemTypes.Add(CommonDefine.ItemType.AddCoin );

        if (GameData.Instance.CurrentSportLeague != CommonDefine.GameSportLeague.Tournament)
    		itemTypes.Add(CommonDefine.ItemType.AddTimeLimit);

		itemTypes.Add(CommonDefine.ItemType.AddFeverPoint);

        if (IsSuperScoreBonusItemGame(GameData.Instance.CurrentGame) == true)
        {
            itemTypes.Add(CommonDefine.ItemType.AddSuperScoreBonus);
            itemTypes.Add(CommonDefine.ItemType.AddSuperScoreBonus);
        }
        else
        {
            itemTypes.Add(CommonDefine.ItemType.AddScoreBonus);
        }

        if (AccountManager.Instance.IsShowEventItem)
            itemTypes.Add(CommonDefine.ItemType.EventItem);

        CommonDefine.ItemType itemType = itemTypes[Random.Range(0, itemTypes.Count)];
        // The float Random.Range includes both ends. A percent of 0 never overrides, since the
        // draw can be 0 and the test is strictly greater, while 0.3 overrides about 30% of the
        // time.
        if (m_randomBuffItemType != CommonDefine.ItemType.None &&
            m_randomBuffItemPercent01 > UnityEngine.Random.Range(0.0f, 1.0f))
            itemType = m_randomBuffItemType;

        return itemType;
	}
	
	private float MakeNextItemTimeDelay()
	{
		//제한된 점수에 들지 못해서 아이템박스의 찬 정도에 따라 아이템 발생되도록 수정.
		float defaultPercent = Mathf.Clamp(0.1f + gameSystemInstance.ItemBoxPercentBonus, 0.1f, CommonDefine.item_max_percent);
		float random = Random.Range(0, 1.0f);
			
		// defaultPercent is at least 0.1, and a larger bonus gives shorter delays. With 0.1 and a
		// draw of 0.37, weight is 3 + 1 = 4 and the delay is 20, while a draw of 1.0 gives 11 and
		// 55. With 0.5 the delay is 5, 10 or 15.
		int weight = ((int)(random / defaultPercent)) + 1;
		return weight * 5.0f;
	}

    private bool IsSuperScoreBonusItemGame(CommonDefine.Game game)
    {
        switch (game)
        {
            case CommonDefine.Game.BasketBall:
            case CommonDefine.Game.Bowling:
            case CommonDefine.Game.Dart:
            case CommonDefine.Game.TableTennis:
            case CommonDefine.Game.Baseball:
                return true;
        }
        return false;
    }
}
