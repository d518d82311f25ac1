/*
 * Collects product ids for hot deals, grouped by deal type and then by the condition that can
 * trigger them, and randomly picks at most one pending deal. Callers register candidates with
 * AddHotDealInfo. When a condition occurs, the public MakeHotDeal gathers each deal type that has
 * that condition, draws one, and rolls the trigger chance in IsMake. The private overload then
 * draws a product id and stores the result in the Make* fields. Once a deal is made, further
 * MakeHotDeal calls do nothing until ClearMakeInfo resets those fields.
 */
using System.Collections.Generic;
using UnityEngine;

public class HotDealInfo
{
    /// <summary>
    /// Set only by the private MakeHotDeal and cleared by ClearMakeInfo; while true, the public
    /// MakeHotDeal returns immediately.
    /// </summary>
    private bool m_isMakeHotDeal;
    private string m_MakeProductId;
    private CommonDefine.HotDealType m_MakeHotDealyType;
    private CommonDefine.HotDealConditionType m_MakeHotDealCondtionType;

    /// <summary>
    /// Maps each deal type to its condition entries. A condition appears at most once per type
    /// because AddHotDealInfo reuses an existing entry. Lookups through GetHotDealConditionInfo may
    /// add empty lists for new types.
    /// </summary>
    private Dictionary<CommonDefine.HotDealType, List<HotDealConditionInfo>> m_dictHotDealInfo = new Dictionary<CommonDefine.HotDealType, List<HotDealConditionInfo>>();

    #region Proregy
    public bool IsMakeHotDeal
    {
        get { return m_isMakeHotDeal; }
    }

    public string MakeProductId
    {
        get { return m_MakeProductId; }
    }

    public CommonDefine.HotDealType MakeHotDealType
    {
        get { return m_MakeHotDealyType; }
    }

    public CommonDefine.HotDealConditionType MakeHotDealCondtionType
    {
        get { return m_MakeHotDealCondtionType; }
    }
    #endregion

    public void AddHotDealInfo(CommonDefine.HotDealType hotDealType, CommonDefine.HotDealConditionType hotDealConditionType, string productId)
    {
        // Registrations with a None type or a None condition are dropped without effect.
        if (hotDealType == CommonDefine.HotDealType.None || hotDealConditionType == CommonDefine.HotDealConditionType.None)
        {
            return;   
        }

        if (m_dictHotDealInfo.ContainsKey(hotDealType) == false)
            m_dictHotDealInfo.Add(hotDealType, new List<HotDealConditionInfo>());

        // Reuses the entry for this condition if one exists, so repeated calls append more ids to
        // one list. A duplicate id is appended again and so gets a larger share of the later
        // random draw.
        HotDealConditionInfo hotDealConditonInfo = GetHotDealConditionInfo(hotDealType, hotDealConditionType);
        if (hotDealConditonInfo == null)
        {
            hotDealConditonInfo = new HotDealConditionInfo(hotDealConditionType);
            m_dictHotDealInfo[hotDealType].Add(hotDealConditonInfo);
        }

        hotDealConditonInfo.AddProductId(productId);    
    }

    public void ClearMakeInfo()
    {
        m_isMakeHotDeal = false;
        m_MakeProductId = string.Empty;
        m_MakeHotDealyType = CommonDefine.HotDealType.None;
        m_MakeHotDealCondtionType = CommonDefine.HotDealConditionType.None;
    }

    public void MakeHotDeal(CommonDefine.HotDealConditionType conditionHotDealType)
    {
        if (m_isMakeHotDeal == true)
            return;

        List<CommonDefine.HotDealType> hotDealTypeList = new List<CommonDefine.HotDealType>();

        // Each type is added once for its matching condition entry, since the break stops after
        // the first match. Package is added twice, so it is drawn twice as often: Package and one
        // other type both matching gives three slots, and Package wins 2 of 3.
        foreach (KeyValuePair<CommonDefine.HotDealType, List<HotDealConditionInfo>> kvp in m_dictHotDealInfo)
        {
            foreach (HotDealConditionInfo info in kvp.Value)
            {
                if (info.hotDealConditionType == conditionHotDealType)
                {
                    hotDealTypeList.Add(kvp.Key);
                    if (kvp.Key == CommonDefine.HotDealType.Package)
                        hotDealTypeList.Add(kvp.Key);

                    break;
                }
            }
        }

        // Random.Range with int bounds excludes the upper bound, so an empty list gives 0, which
        // fails the check below and nothing is made. The && also means IsMake only rolls when a
        // type is available.
        int randomHotDeal = Random.Range(0, hotDealTypeList.Count);
        if (randomHotDeal < hotDealTypeList.Count && IsMake(conditionHotDealType) == true)
        {
            CommonDefine.HotDealType hotDealType = hotDealTypeList[randomHotDeal];

            MakeHotDeal(hotDealType, conditionHotDealType);
        }            
    }

    private bool IsMake(CommonDefine.HotDealConditionType type)
    {
        int iPercent = 0;
        if (type == CommonDefine.HotDealConditionType.GameEnd1 || type == CommonDefine.HotDealConditionType.GameEnd2)
            iPercent = 5;
        else
            iPercent = 5;

        int random = Random.Range(0, 100);

        // Both branches give 5, and Range(0, 100) yields 0 to 99, so this test passes for 6 of 100
        // values, a 6% chance.
        return (random <= iPercent);
    }

    private void MakeHotDeal(CommonDefine.HotDealType hotDealType, CommonDefine.HotDealConditionType hotDealConditionType)
    {
        // Called from the public MakeHotDeal only with a type drawn from entries matching the
        // condition, so the lookup below finds an entry. The product is chosen by walking the list
        // to a random index below Count, so one id is taken when the list is non-empty.
        if (m_dictHotDealInfo.ContainsKey(hotDealType) == true)
        {
            HotDealConditionInfo info = GetHotDealConditionInfo(hotDealType, hotDealConditionType);

            int randomIndex = Random.Range(0, info.listProductIds.Count);
            int index = 0;

            foreach (string productId in info.listProductIds)
            {
                if (index == randomIndex)
                {
                    m_isMakeHotDeal = true;
                    m_MakeProductId = productId;
                    m_MakeHotDealyType = hotDealType;
                    m_MakeHotDealCondtionType = hotDealConditionType;
                    break;
                }
                index++;
            }
        }
    }

    #region Util
    /// <summary>
    /// Has a side effect: an unknown deal type gets an empty list added before the search. Returns
    /// null when no entry for the condition exists.
    /// </summary>
    private HotDealConditionInfo GetHotDealConditionInfo(CommonDefine.HotDealType hotDealType, CommonDefine.HotDealConditionType hotDealConditionType)
    {
        if (m_dictHotDealInfo.ContainsKey(hotDealType) == false)
            m_dictHotDealInfo.Add(hotDealType, new List<HotDealConditionInfo>());

        List<HotDealConditionInfo> hotDealConditionInfoList = m_dictHotDealInfo[hotDealType];
        foreach (HotDealConditionInfo info in hotDealConditionInfoList)
        {
            if (info.hotDealConditionType == hotDealConditionType)
                return info;
        }

        return null;
    }
    #endregion

    /// <summary>
    /// One condition under one deal type, holding the product ids registered for it in insertion
    /// order.
    /// </summary>
    private class HotDealConditionInfo
    {
        public CommonDefine.HotDealConditionType hotDealConditionType;
        public List<string> listProductIds;

        public HotDealConditionInfo(CommonDefine.HotDealConditionType _hotDealCondtionType)
        {
            hotDealConditionType = _hotDealCondtionType;
            listProductIds = new List<string>();
        }

        public void AddProductId(string _productId)
        {
            listProductIds.Add(_productId);
        }
    }
}
