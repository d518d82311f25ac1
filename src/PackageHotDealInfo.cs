/*
 * Loads an encrypted XML table of package contents from Unity's persistent data path, keyed by
 * package ID, and answers queries about each package's asset ID and items. Load decrypts the file,
 * turns each Node element into a PackageInfo holding its asset ID and five item/amount pairs, and
 * stores it in m_dictPackageInfos; the getters return data only after Load has run. The public
 * getters go through GetPackageInfo and GetPackageItemInfo, which return null for an unknown
 * package or an index past the end, and then fall back to -1, 0 or GiftItemID.None. Package images
 * come from a per-asset AssetBundle file whose name is built from the asset ID.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;

using UnityEngine;

public class PackageHotDealInfo
{
	/// <summary>
	/// Returns null when the package is unknown or the index is at or past its item count, and each
	/// caller turns that null into its own default.
	/// </summary>
	private PackageHotDealInfo.PackageItemInfo GetPackageItemInfo( int packageId, int index )
	{
		PackageHotDealInfo.PackageInfo packageInfo = GetPackageInfo( packageId );
		
		if( packageInfo == null ){
			return null;
		}
		
		if( index >= packageInfo.packageItemInfo.Count ){
			return null;
		}
		
		return packageInfo.packageItemInfo[index];
	}
	
	//パッケージアセットの情報を取得
	public int GetPackageAssetId( int packageId )
	{
		PackageHotDealInfo.PackageInfo packageInfo = GetPackageInfo( packageId );
		
		if( packageInfo == null ){
			// -1 stands for an unknown package ID.
			return -1;
		}

		return packageInfo.assetId;
	}
	
	// パッケージのアセット情報
	public string GetAssetFullPath(int assetID)
	{
		string filePath = Path.Combine(UnityEngine.Application.persistentDataPath, GetAssetFileName(assetID));
		return filePath;
	}
	
	public static string GetAssetFileName(int assetID)
	{
		// Asset 12 gives "package12.ab", which GetAssetFullPath places under the persistent data
		// path.
		return "package" + assetID + ".ab";
	}

	
	public const string package_image_resource = "image";
	public const string packageItemInfo_filename = "_RefPackageItem.xts";
	
	/// <summary>
	/// Maps each package ID to its parsed info and is filled only by Load.
	/// </summary>
	Dictionary<int, PackageInfo> m_dictPackageInfos = new Dictionary<int, PackageInfo>();
	
	public PackageHotDealInfo()
	{
	}
	
	
	public void Load()
	{
		// The whole file is read into memory and decrypted before any XML parsing starts.
		byte[] readData = File.ReadAllBytes( PackageItemInfoFilePath );
		
		// 暗号化解除
		MemoryStream dataMS = new MemoryStream(CheerySportsCommon.XtsDecrypt.Decrypt(readData));

		// XmlDocument
		XmlDocument xd = new XmlDocument();
		// With no resolver, the document does not fetch external resources such as DTDs while
		// loading.
		xd.XmlResolver = null;
		xd.Load(dataMS);
		
		// Each Node element describes one package and is expected to contain every child element
		// read below with integer text.
		XmlNodeList nodeList = xd.SelectNodes( "_RefPackageItem/Node" );
		
		foreach (XmlNode node in nodeList)
		{
			int packageId = System.Convert.ToInt32(node.SelectSingleNode( "PackageItemID" ).InnerText);
			CommonDefine.GiftItemID itemID0 = (CommonDefine.GiftItemID)System.Convert.ToInt32(node.SelectSingleNode( "ItemID_1" ).InnerText);
			int amount0 = System.Convert.ToInt32(node.SelectSingleNode( "Amount_1" ).InnerText);
			CommonDefine.GiftItemID itemID1 = (CommonDefine.GiftItemID)System.Convert.ToInt32(node.SelectSingleNode( "ItemID_2" ).InnerText);
			int amount1 = System.Convert.ToInt32(node.SelectSingleNode( "Amount_2" ).InnerText);
			CommonDefine.GiftItemID itemID2 = (CommonDefine.GiftItemID)System.Convert.ToInt32(node.SelectSingleNode( "ItemID_3" ).InnerText);
			int amount2 = System.Convert.ToInt32(node.SelectSingleNode( "Amount_3" ).InnerText);
			CommonDefine.GiftItemID itemID3 = (CommonDefine.GiftItemID)System.Convert.ToInt32(node.SelectSingleNode( "ItemID_4" ).InnerText);
			int amount3 = System.Convert.ToInt32(node.SelectSingleNode( "Amount_4" ).InnerText);
			CommonDefine.GiftItemID itemID4 = (CommonDefine.GiftItemID)System.Convert.ToInt32(node.SelectSingleNode( "ItemID_5" ).InnerText);
			int amount4 = System.Convert.ToInt32(node.SelectSingleNode( "Amount_5" ).InnerText);
			
			//Assets情報を取得
			int AssetsId 	= System.Convert.ToInt32(node.SelectSingleNode( "AssetID" ).InnerText);

			PackageInfo packageInfo = new PackageInfo( AssetsId );
			
			// アイテムを登録
			packageInfo.AddPackageItemInfo( itemID0, amount0 );
			packageInfo.AddPackageItemInfo( itemID1, amount1 );
			packageInfo.AddPackageItemInfo( itemID2, amount2 );
			packageInfo.AddPackageItemInfo( itemID3, amount3 );
			packageInfo.AddPackageItemInfo( itemID4, amount4 );
			// Dictionary.Add throws on a repeated PackageItemID, which also happens if Load runs
			// twice on the same instance.
			m_dictPackageInfos.Add(packageId, packageInfo);
		}
	}

	public int GetPackageItemCount(int packageId)
	{
		PackageHotDealInfo.PackageInfo packageInfo = GetPackageInfo( packageId );
		
		if( packageInfo == null ){
			return 0;
		}
		
		// Unknown packages report 0 items, so a loop over the count does nothing for them.
		return packageInfo.packageItemInfo.Count;
	}

	public CommonDefine.GiftItemID GetPackageItemId(int packageId, int index)
	{
		PackageHotDealInfo.PackageItemInfo item = GetPackageItemInfo( packageId, index );
		
		if( item == null ){
			// None covers both an unknown package and an out-of-range index.
			return CommonDefine.GiftItemID.None;
		}
		
		return item.giftItemId;
	}

	public int GetPackageItemAmount(int packageId, int index)
	{
		PackageHotDealInfo.PackageItemInfo item = GetPackageItemInfo( packageId, index );

		if( item == null ){
			return 0;
		}
		
		return item.amount;
	}
	
	private PackageInfo GetPackageInfo(int packageId)
	{
		if( !m_dictPackageInfos.ContainsKey( packageId ) ){
			return null;
		}
		
		return m_dictPackageInfos[packageId];
	}
	
	//パッケージ画像を取得
	public Texture2D GetPackageImageTexture(int assetID)
	{
		//保存先のファイルパスを決める
		string filePath = GetAssetFullPath(assetID);

		//Assetバンドルを呼び出していざ画像取得
		AssetBundle assetBundle = AssetBundle.LoadFromFile(filePath);

		if(assetBundle == null) {return null; }

		// The bundle asset named "image" is loaded and cast to a texture.
		Texture2D texture = (Texture2D)assetBundle.LoadAsset(package_image_resource);
		// Unload(false) releases the bundle but keeps the assets already loaded from it, so the
		// returned texture remains usable.
		assetBundle.Unload(false);
		
		return texture;
	}
	
	private string PackageItemInfoFilePath
	{
		get
		{
			// The table file sits beside the asset bundles in the persistent data path.
			string filePath = Path.Combine(UnityEngine.Application.persistentDataPath, packageItemInfo_filename);
			return filePath;
		}
	}
	
	/// <summary>
	/// One item slot of a package: the gift item and how many of it.
	/// </summary>
	class PackageItemInfo
	{		
		public CommonDefine.GiftItemID giftItemId;
		public int amount;
		
		public PackageItemInfo( CommonDefine.GiftItemID _giftItemId, int _amount )
		{
			giftItemId = _giftItemId;
			amount = _amount;
		}
	}

	/// <summary>
	/// A package's asset ID plus its item slots in the order Load added them.
	/// </summary>
	class PackageInfo
	{
		public PackageInfo( int _assetId )
		{
			assetId = _assetId;
			packageItemInfo = new List<PackageItemInfo>();
		}

		//アイテムを追加
		public void AddPackageItemInfo( CommonDefine.GiftItemID gfiteItemId, int amountId )
		{
			packageItemInfo.Add( new PackageItemInfo( gfiteItemId, amountId) );
		}

		public int assetId;
		public List<PackageItemInfo> packageItemInfo;
	}
}
