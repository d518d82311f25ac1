/*
 * Holds the cash shop catalogue, which is read from an encrypted XML table in the persistent data
 * folder when the shared instance is first created. Each row becomes a CashShopInfo grouped by
 * shop type, and its product id is also registered with a HotDealInfo that tracks the hot deal
 * currently made. The getters look rows up by shop type and position within that type. They return
 * a fixed fallback when the type is absent or the position is past the end. Hot deal helpers map
 * the current hot deal's product id back to its shop type and position, and package ids are
 * resolved to images through PackageHotDealInfo.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

public class CashShopInfoManager
{
    #region 파일 이름(상점 정보)

    public const string cashshopinfo_filename = "_RefCashShop.xts";
    /// <summary>
    /// Rebuilt on each read from the constant file name, giving
    /// &lt;persistentDataPath&gt;/_RefCashShop.xts.
    /// </summary>
    private string CashShopInfoFilePath
    {
        get { return Path.Combine(Application.persistentDataPath, cashshopinfo_filename); }
    }
    #endregion

    #region 멤버 변수

    /// <summary>
    /// Set by the first read of Instance, which also triggers the file load and parse in the
    /// constructor.
    /// </summary>
    private static CashShopInfoManager m_instance;

    /// <summary>
    /// HotDeal 구매 가능한 상품
    /// </summary>
    private HotDealInfo m_HotDealInfo = new HotDealInfo();

    /// <summary>
    /// Loaded in the constructor and used only to turn package ids into images.
    /// </summary>
    private PackageHotDealInfo m_PackageHotDealInfo = new PackageHotDealInfo();

    /// <summary>
    /// 상점 정보 (ShopType, ShopInformation)
    /// </summary>
    private Dictionary<CommonDefine.CashShopType, List<CashShopInfo>> m_dictCashShopInfo = new Dictionary<CommonDefine.CashShopType, List<CashShopInfo>>();

    /// <summary>
    /// 상점 정보 리스트 (전체 상점정보)
    /// </summary>
    private List<CashShopInfo> m_listCashShopInfo = new List<CashShopInfo>();

    /// <summary>
    /// One catalogue row; its fields are public and mutable, so ChangeShopInfo edits rows in place
    /// through the lists.
    /// </summary>
    class CashShopInfo
    {
        public int shopIndex;           // shopType내 상품의 Index
        public int shopItemCnt;         // 아이템 보유(다이아몬드, 골드, 스테미나, 대회 컨티뉴 포인트)
        public int price;               // KRW 가격
        public int iconIndex;           // 아이콘 Index
        public int twPrice;             // TWD 가격
        /// <summary>
        /// GetShopCashPrice divides this value by 100, so it is kept in hundredths.
        /// </summary>
        public int usPrice;             // USD 가격
        public int discountRate;        // 할인율
        public string productId;        // productId
        public CommonDefine.HotDealType hotDealType; // HotDeal Type
        public CommonDefine.HotDealConditionType hotDealConditionType;   // HotDeal Condition Type
        public int hotDealRefItemCnt;   // HotDeal 참조 아이템 개수
        public int packageItemId;       // 패키지 Item Ref ID
        public CashShopInfo(int _shopIndex, int _shopItemCnt, int _price, int _iconIndex, int _twPrice, int _usPrice, int _discountRate, string _productId,
            CommonDefine.HotDealType _hotDealType, CommonDefine.HotDealConditionType _hotDealConditionType, int _hotDealRefItemCnt, int _packageItemId)
        {
            shopIndex = _shopIndex;
            shopItemCnt = _shopItemCnt;
            price = _price;
            iconIndex = _iconIndex;
            twPrice = _twPrice;
            usPrice = _usPrice;
            discountRate = _discountRate;
            productId = _productId;
            hotDealType = _hotDealType;
            hotDealConditionType = _hotDealConditionType;
            hotDealRefItemCnt = _hotDealRefItemCnt;
            packageItemId = _packageItemId;
        }
    }

    #endregion

    /// <summary>
    /// Loading runs inside the constructor, so a missing or unreadable file surfaces as an
    /// exception on the first access to Instance.
    /// </summary>
    public CashShopInfoManager()
    {
        LoadCashShopInfo();
        m_PackageHotDealInfo.Load();
    }

    #region get instance

    public static CashShopInfoManager Instance
    {
        get
        {
            if (m_instance == null)
                m_instance = new CashShopInfoManager();
            return m_instance;
        }
    }

    #endregion

    #region 파일 Load 및 Parsing

    private void LoadCashShopInfo()
    {
        /////////////////////////////////////////////////
        /// 상점 정보 파일 Load
        byte[] fileData = File.ReadAllBytes(CashShopInfoFilePath);
        // The .xts bytes are decrypted in memory and parsed from a MemoryStream.
        MemoryStream mem = new MemoryStream(CheerySportsCommon.XtsDecrypt.Decrypt(fileData));
        XmlDocument xDoc = new XmlDocument();
        xDoc.Load(mem);

        /////////////////////////////////////////////////
        /// 상점 정보 파일 Parsing
        XmlNodeList nodeList = xDoc.SelectNodes(cashshopinfo_filename.Split('.')[0] + "/Node");
        List<string> productIds = new List<string>();
        foreach (XmlNode node in nodeList)
        {
            #region temp setting value

            // Every child element must be present: SelectSingleNode returns null for a missing
            // one, and reading InnerText then throws, aborting the whole load. Convert.ToInt32
            // also throws on non-numeric text.
            CommonDefine.CashShopType cashShopType = (CommonDefine.CashShopType)Convert.ToInt32(node.SelectSingleNode("ShopType").InnerText);
            int shopIndex = Convert.ToInt32(node.SelectSingleNode("ShopIndex").InnerText);
            int shopItemCnt = Convert.ToInt32(node.SelectSingleNode("ReceiveCnt").InnerText);
            int iconIndex = Convert.ToInt32(node.SelectSingleNode("Icon").InnerText);
            int price = Convert.ToInt32(node.SelectSingleNode("ShopWon").InnerText);
            int usPrice = Convert.ToInt32(node.SelectSingleNode("ShopDollor").InnerText);
            int discountRate = Convert.ToInt32(node.SelectSingleNode("DiscountRate").InnerText);
            string productId = Convert.ToString(node.SelectSingleNode("ProductID").InnerText);
            int hotDealRefGiveCnt = Convert.ToInt32(node.SelectSingleNode("GiveCnt").InnerText);
            productIds.Add(productId);

            CommonDefine.HotDealType hotDealType = (CommonDefine.HotDealType)Convert.ToInt32(node.SelectSingleNode("HotDealType").InnerText);
            CommonDefine.HotDealConditionType hotDealConditionType = (CommonDefine.HotDealConditionType)Convert.ToInt32(node.SelectSingleNode("HotDealConditionType").InnerText);
            int hotDealRefItemCnt = Convert.ToInt32(node.SelectSingleNode("HotDealRefGiveCnt").InnerText);

            int packageItemId = Convert.ToInt32(node.SelectSingleNode("PackageItemID").InnerText);

            // Arguments are passed by position, so the constructor's parameter order decides which
            // field each column lands in.
            CashShopInfo shopInfo = new CashShopInfo(shopIndex, hotDealRefGiveCnt, shopItemCnt, iconIndex, price, usPrice, discountRate, productId
                , hotDealType, hotDealConditionType, hotDealRefItemCnt, packageItemId);
            #endregion

            #region 상점 정보 파싱

            #region CashShopInfo
            //////////////////////////////////////////////////
            /// CashShopType별 파싱
            if (!m_dictCashShopInfo.ContainsKey(cashShopType))
                m_dictCashShopInfo.Add(cashShopType, new List<CashShopInfo>());

            // Rows keep file order within each shop type, and that order is the index every getter
            // takes.
            List<CashShopInfo> listTmpCashShopInfo = m_dictCashShopInfo[cashShopType];

            listTmpCashShopInfo.Add(shopInfo);
            #endregion

            #region HotDealInfo

            // Every row is registered here, whatever its hot deal type.
            m_HotDealInfo.AddHotDealInfo(hotDealType, hotDealConditionType, productId);

            #endregion

            #endregion
        }
    }

    /// <summary>
    /// On failure, calls iOSIAPInit again with the same product id array and itself as the
    /// callback, so it keeps retrying until a success is reported; success does nothing further.
    /// </summary>
    private void OniOSIAPInit(bool isSuccess, object userData)
    {
        if (!isSuccess)
        {
            string[] ProductIdArray = (string[])userData;
            GalleTec.API.iOSIAPInit(ProductIdArray, OniOSIAPInit, ProductIdArray);
        }
    }
    #endregion

    #region Public 함수

    /// <summary>
    /// 개수 반환(리스트 row 수)
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public int GetShopInfoCnt(CommonDefine.CashShopType type)
    {
        if (!m_dictCashShopInfo.ContainsKey(type))
            return 0;
        return m_dictCashShopInfo[type].Count;
    }

    /// <summary>
    /// ShopIndex 반환
    /// </summary>
    /// <param name="type"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public int GetShopIndex(CommonDefine.CashShopType type, int index)
    {
        // Each getter checks the type, then that index is below the row count; either failing
        // returns that getter's fallback (0, -1, empty string or None).
        if (!m_dictCashShopInfo.ContainsKey(type))
            return 0;
        if (index >= m_dictCashShopInfo[type].Count)
            return 0;
        return m_dictCashShopInfo[type][index].shopIndex;
    }

    /// <summary>
    /// 상품 갯수 반환
    /// </summary>
    /// <param name="type"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public int GetShopItemCnt(CommonDefine.CashShopType type, int index)
    {
        if (!m_dictCashShopInfo.ContainsKey(type))
            return 0;
        if (index >= m_dictCashShopInfo[type].Count)
            return 0;
        return m_dictCashShopInfo[type][index].shopItemCnt;
    }

    /// <summary>
    /// Price 반환
    /// </summary>
    /// <param name="type"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public int GetShopPrice(CommonDefine.CashShopType type, int index)
    {
        if (!m_dictCashShopInfo.ContainsKey(type))
            return 0;
        if (index >= m_dictCashShopInfo[type].Count)
            return 0;
        return m_dictCashShopInfo[type][index].price;
    }

    /// <summary>
    /// 아이콘 인덱스 반환
    /// </summary>
    /// <param name="type"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public int GetShopIconIndex(CommonDefine.CashShopType type, int index)
    {
        // A missing row gives -1 here rather than 0, as GetShopPackageItemId does.
        if (!m_dictCashShopInfo.ContainsKey(type))
            return -1;
        if (index >= m_dictCashShopInfo[type].Count)
            return -1;
        return m_dictCashShopInfo[type][index].iconIndex;
    }

    /// <summary>
    /// (CommonDefine.StoreType에 따른) 구매 PriceType 을 반환 : 구글, 티스토어는 원화의 경우, 달러화의 경우 현재 IOS만 달러화
    /// </summary>
    /// <returns></returns>
    public CommonDefine.CashShopPriceType GetCashShopPriceType()
    {
        // Only the iOS store type reports dollars; every other store type is treated as won.
        if (CommonDefine.StoreType.IOS == CommonDefine.GetStoreType())  //ios SandBox 결제의 달러표시 확인
            return CommonDefine.CashShopPriceType.Dollor;
        else
            return CommonDefine.CashShopPriceType.Won;
    }

    public float GetShopCashPrice(CommonDefine.CashShopType type, int index)
    {
        if (!m_dictCashShopInfo.ContainsKey(type))
            return 0;
        if (index >= m_dictCashShopInfo[type].Count)
            return 0;

        float price = 0;
        // Taiwan uses twPrice as stored; every other country uses usPrice divided by 100, e.g. 199
        // becomes 1.99.
        switch (AccountManager.Instance.Country)
        {
            default:
                price = (float)m_dictCashShopInfo[type][index].usPrice;
                price /= 100.0f;
                break;
            case "TW":
                price = (float)m_dictCashShopInfo[type][index].twPrice;
                break;
        }

        return price;
    }

    /// <summary>
    /// 인앱결제 : 구글 Play 상점, 티스토어, 앱스토어 구매 요청 ID
    /// </summary>
    /// <param name="type"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public string GetShopProductId(CommonDefine.CashShopType type, int index)
    {
        if (!m_dictCashShopInfo.ContainsKey(type))
            return string.Empty;
        if (index >= m_dictCashShopInfo[type].Count)
            return string.Empty;
        return m_dictCashShopInfo[type][index].productId;
    }

    /// <summary>
    /// HOT-DEAL - 받는 양
    /// </summary>
    /// <param name="type"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public int GetShopHotDealRefItemCnt(CommonDefine.CashShopType type, int index)
    {
        if (!m_dictCashShopInfo.ContainsKey(type))
            return 0;
        if (index >= m_dictCashShopInfo[type].Count)
            return 0;
        return m_dictCashShopInfo[type][index].hotDealRefItemCnt;
    }

    /// <summary>
    /// 패키지 아이템 아이디 반환
    /// </summary>
    /// <param name="type"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public int GetShopPackageItemId(CommonDefine.CashShopType type, int index)
    {
        if (!m_dictCashShopInfo.ContainsKey(type))
            return -1;
        if (index >= m_dictCashShopInfo[type].Count)
            return -1;
        return m_dictCashShopInfo[type][index].packageItemId;
    }

    /// <summary>
    /// 할인 비율 반환
    /// </summary>
    /// <param name="type"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public int GetDiscountRate(CommonDefine.CashShopType type, int index)
    {
        if (!m_dictCashShopInfo.ContainsKey(type))
            return 0;
        if (index >= m_dictCashShopInfo[type].Count)
            return 0;
        return m_dictCashShopInfo[type][index].discountRate;
    }


    public CommonDefine.HotDealType GetHotDealType(CommonDefine.CashShopType type, int index)
    {
        if (!m_dictCashShopInfo.ContainsKey(type))
            return CommonDefine.HotDealType.None;
        if (index >= m_dictCashShopInfo[type].Count)
            return CommonDefine.HotDealType.None;
        return m_dictCashShopInfo[type][index].hotDealType;
    }

    public CommonDefine.HotDealConditionType GetHotDealConditionType(CommonDefine.CashShopType type, int index)
    {
        if (!m_dictCashShopInfo.ContainsKey(type))
            return CommonDefine.HotDealConditionType.None;
        if (index >= m_dictCashShopInfo[type].Count)
            return CommonDefine.HotDealConditionType.None;
        return m_dictCashShopInfo[type][index].hotDealConditionType;
    }

    /// <summary>
    /// Updates only the first row of that type whose shopIndex matches; an unknown type or no match
    /// leaves the catalogue unchanged.
    /// </summary>
    public void ChangeShopInfo(CommonDefine.CashShopType type, int shopIndex, int giveCnt)
    {
        if (!m_dictCashShopInfo.ContainsKey(type))
            return;
        var shopList = m_dictCashShopInfo[type];
        foreach (CashShopInfo info in shopList)
        {
            if (info.shopIndex == shopIndex)
            {
                info.shopItemCnt = giveCnt;
                break;
            }
        }
    }

    /// <summary>
    /// 핫딜인지 확인하고 Condition에 따라 핫딜 상품을 구매 및 생성
    /// </summary>
    /// <param name="type"></param>
    public void MakeHotDealInfo(CommonDefine.HotDealConditionType type)
    {
        // A hot deal is made only when none exists; later calls are ignored until ClearHotDealInfo
        // resets it.
        if (!m_HotDealInfo.IsMakeHotDeal)
            m_HotDealInfo.MakeHotDeal(type);
    }

    public void ClearHotDealInfo()
    {
        m_HotDealInfo.ClearMakeInfo();
    }

    public bool IsHotDealInfo()
    {
        return m_HotDealInfo.IsMakeHotDeal;
    }

    public string GetHotDealProductId()
    {
        return m_HotDealInfo.MakeProductId;
    }

    /// <summary>
    /// 구매할 HotDeal Type 가져옴
    /// </summary>
    /// <returns></returns>
    public CommonDefine.HotDealType GetMakeHotDealType()
    {
        return m_HotDealInfo.MakeHotDealType;
    }

    /// <summary>
    /// 구매할 HotDeal Condition Type 가져옴
    /// </summary>
    /// <returns></returns>
    public CommonDefine.HotDealConditionType GetMakeHotDealConditionType()
    {
        return m_HotDealInfo.MakeHotDealCondtionType;
    }

    /// <summary>
    /// MakeInfo에 저장되어 있는 ProductId의 ShopType을 찾아옴
    /// </summary>
    /// <returns></returns>
    public CommonDefine.CashShopType GetHotDealShopType()
    {
        // Scans every type in dictionary order and returns the first whose rows hold the current
        // hot deal product id; returns None when no hot deal is made or no row matches.
        if (m_HotDealInfo.IsMakeHotDeal)
        {
            foreach (var cat in m_dictCashShopInfo)
            {
                foreach (var item in cat.Value)
                {
                    if (item.productId == m_HotDealInfo.MakeProductId)
                    {
                        return cat.Key;
                    }
                }
            }
        }
        return CommonDefine.CashShopType.None;
    }

    /// <summary>
    /// MakeInfo에 저장되어 있는 ProductId의 Index를 찾아옴
    /// </summary>
    /// <returns></returns>
    public int GetHotDealIndex()
    {
        CommonDefine.CashShopType type = GetHotDealShopType();
        // GetShopInfoCnt is re-evaluated on each pass; the method returns -1 when no row of the
        // found type carries the product id.
        for (int i = 0; i < GetShopInfoCnt(type); i++)
        {
            if (GetShopProductId(type, i) == m_HotDealInfo.MakeProductId)
                return i;
        }
        return -1;
    }

    /// <summary>
    /// 패키지 아이디로 선택한 패키지의 Texture를 반환한다.
    /// </summary>
    /// <param name="packageId"></param>
    /// <returns></returns>
    public Texture2D GetPackageImageTexture(int packageId)
    {
        int assetId = m_PackageHotDealInfo.GetPackageAssetId(packageId);
        // -1 from the package table means no asset for that package, so null is returned without a
        // texture lookup.
        if (assetId == -1)
            return null;
        return m_PackageHotDealInfo.GetPackageImageTexture(assetId);
    }

    #endregion
}
