/*
 * On start, loads the asset bundle for the equipment currently set for this game and assigns its
 * strikezone texture to the UI texture. It then unloads the bundle but keeps the texture that was
 * already loaded.
 */
using UnityEngine;

public class BaseballUIStrikezone : MonoBehaviour {
	public UITexture uiTexture;
	// Use this for initialization
	void Start () {
		InitEquipment();
	}
	
	private void InitEquipment() {
		Equipment	equip = EquipmentManager.Instance.GetCurrentGameEquipment();
		CSApi.Equipment	mequip = CSApi.Instance.GetCurrentInfo().currentEquip[(int) GameData.Instance.CurrentGame];
		
		string resourcePath = EquipmentResources.Instance.GetAssetFullPath(mequip.spriteID);
		
		AssetBundle myLoadedAssetBundle = AssetBundle.LoadFromFile(resourcePath);
		
		Texture2D posImg = (Texture2D)myLoadedAssetBundle.LoadAsset("strikezone");
		uiTexture.mainTexture = posImg;
		
		myLoadedAssetBundle.Unload(false);
	
	}
}
