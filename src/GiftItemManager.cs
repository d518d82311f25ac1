/*
 * Keeps an in-memory set of gifts keyed by gift ID, each with sender, item, amount, deletion type,
 * title, content and box ID. Lookups return default values for unknown IDs. The deletion time is
 * stored as an absolute point on TimeHelper.realtimeSinceStartup, so the remaining time shrinks as
 * that clock runs. Expired gifts are not removed automatically.
 */
using System.Collections.Generic;
using UnityEngine;

public class GiftItemManager
{
  private class GiftItemInfo
  {
    public string fromUID;
    public int itemId;
    public int amount;
    public CommonDefine.GiftDeleteType deleteType;
    public float remainDeleteTime;
    public string title;
    public string content;
    public int boxID;

    public GiftItemInfo(string _fromUID, int _itemId, int _amount, CommonDefine.GiftDeleteType _deleteType, float _reaminDeleteTime, string _title, string _content, int _boxID)
    {
      fromUID = _fromUID;
      itemId = _itemId;
      amount = _amount;
      deleteType = _deleteType;
      // Turns the relative time into a deadline on that clock, so GetRemainDeleteTime only has to
      // subtract the current reading.
      remainDeleteTime = _reaminDeleteTime + TimeHelper.realtimeSinceStartup;
      title = _title;
      content = _content;
      boxID = _boxID;
    }
  }

  private static GiftItemManager m_instance;
  private Dictionary<int, GiftItemInfo> m_dictGiftItem = new Dictionary<int, GiftItemInfo>();

  public static GiftItemManager Instance
  {
    get
    {
      if (m_instance == null)
      {
        m_instance = new GiftItemManager();
      }
      return m_instance;
    }
  }

  public void AddGiftItem(int giftId, string fromUID, int itemId, int amount, CommonDefine.GiftDeleteType deleteType, float remainDeleteTime, string title, string content, int boxID)
  {
    if (m_dictGiftItem.ContainsKey(giftId))
    {
      return;
    }
    // A repeated gift ID is ignored and the first record kept. The remaining time is multiplied by
    // 60 first, so a value of 30 becomes 1800 on the clock.
    m_dictGiftItem.Add(giftId, new GiftItemInfo(fromUID, itemId, amount, deleteType, remainDeleteTime * 60.0f, title, content, boxID));
  }

  public void Clear()
  {
    m_dictGiftItem.Clear();
  }

  public int Count()
  {
    return m_dictGiftItem.Count;
  }

  public void DeleteGiftItem(int giftId)
  {
    if (!m_dictGiftItem.ContainsKey(giftId))
    {
      return;
    }
    m_dictGiftItem.Remove(giftId);
  }

  public string GetGiftFromUID(int giftId)
  {
    if (!m_dictGiftItem.ContainsKey(giftId))
    {
      return string.Empty;
    }
    return m_dictGiftItem[giftId].fromUID;
  }

  public string GetGiftTitleFromID(int giftId)
  {
    if (!m_dictGiftItem.ContainsKey(giftId))
    {
      return string.Empty;
    }
    return m_dictGiftItem[giftId].title;
  }

  public int GetGiftItemId(int giftId)
  {
    if (!m_dictGiftItem.ContainsKey(giftId))
    {
      return 0;
    }
    return m_dictGiftItem[giftId].itemId;
  }

  public int GetGiftItemAmount(int giftId)
  {
    if (!m_dictGiftItem.ContainsKey(giftId))
    {
      return 0;
    }
    return m_dictGiftItem[giftId].amount;
  }

  public CommonDefine.GiftDeleteType GetGiftDeleteType(int giftId)
  {
    if (!m_dictGiftItem.ContainsKey(giftId))
    {
      return CommonDefine.GiftDeleteType.None;
    }
    return m_dictGiftItem[giftId].deleteType;
  }

  public float GetRemainDeleteTime(int giftId)
  {
    if (!m_dictGiftItem.ContainsKey(giftId))
    {
      return 0.0f;
    }

    // Clamped at 0 once the deadline passes: with a deadline of 1900, a reading of 1000 gives 900
    // and any reading past 1900 gives 0.
    return Mathf.Max(0, m_dictGiftItem[giftId].remainDeleteTime - TimeHelper.realtimeSinceStartup);
  }

  /// <summary>
  /// Copies the keys into a new array, so the caller can delete gifts while walking it.
  /// </summary>
  public int[] GetTotalGiftId()
  {
    List<int> tmp = new List<int>();
    foreach (int key in m_dictGiftItem.Keys)
    {
      tmp.Add(key);
    }
    return tmp.ToArray();
  }
}
