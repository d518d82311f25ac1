/*
 * Keeps material textures filled from per-material asset bundles stored under the persistent data
 * path. LoadTextures fills the main materials plus the set for the target scene and destroys the
 * other scene's textures, while LoadSingleTexture does the same for any array. For each material
 * with no texture, a bundle named after the material is opened and a TextAsset of the same name is
 * decoded as an image into a new texture. assetBundleDict caches opened bundles by material name
 * while a load runs.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
public class TextureManager : MonoBehaviour {

	private static TextureManager _instance;

	public Material[] menu_Materials;
	public Material[] inGame_Materials;
	public Material[] Main_Materials;

	Dictionary<string, AssetBundle> assetBundleDict = new Dictionary<string, AssetBundle>();

	#region Init
		
	private void Awake() {
		_instance = this;
	}

	public static void Init() {
		_instance = Instance();
	}

	#endregion

	#region other

	/// <summary>
	/// Destroys the material's texture only when neither the current popup, if one is open, nor any
	/// panel in the current panel holds that same material.
	/// </summary>
	public void ReleaseInActive(Material mat) {
		bool isHere = false;
		if (GamePanelManager.Instance.CurrentPanel != null) {
			foreach (PanelType p in GamePanelManager.Instance.CurrentPanel.panels.Keys) {
				for (int i = 0; i < GamePanelManager.Instance.CurrentPanel.panels[p].materials.Length; i++) {
					if (GamePanelManager.Instance.CurrentPanel.panels[p].materials[i] == mat) {
						isHere = true;
					}
				}
			}
		}

		if (GamePanelManager.Instance.CurrentPopPanelCount > 0) {
			for (int i = 0; i < GamePanelManager.Instance.CurrentPopPanel.materials.Length; i++) {
				if (GamePanelManager.Instance.CurrentPopPanel.materials[i] == mat) {
					isHere = true;
				}
			}
		}

		if (!isHere && mat.mainTexture != null) {
			Destroy(mat.mainTexture);
		}
	}

	#endregion

	public void LoadAction(Material[] mats, UnityEngine.Events.UnityAction action) {
		StartCoroutine(LoadSingleTexture(mats, action));		
	}

	/// <summary>
	/// A material in the array that already has a texture is skipped. If a bundle or its asset
	/// cannot be loaded, the coroutine stops there and action is not called.
	/// </summary>
	public IEnumerator LoadSingleTexture(Material[] mats, UnityEngine.Events.UnityAction action) {
		AssetBundle assetBundle = null;

		for (int i = 0; i < mats.Length; i++) {
			if (mats[i].mainTexture == null) {
				if (assetBundleDict.ContainsKey(mats[i].name)) {
					// A cached null entry is dropped and the bundle is opened again from disk.
					if (assetBundleDict[mats[i].name] == null) {
						assetBundleDict.Remove(mats[i].name);
						var assetFullPath = Path.Combine(Application.persistentDataPath, mats[i].name + ".ab");
						var loadRequest = AssetBundle.LoadFromFileAsync(assetFullPath);

						yield return loadRequest;
						assetBundle = loadRequest.assetBundle;
						assetBundleDict.Add(mats[i].name, assetBundle);
					} else {
						assetBundle = assetBundleDict[mats[i].name];
					}
				} else {
					var assetFullPath = Path.Combine(Application.persistentDataPath, mats[i].name + ".ab");
					var loadRequest = AssetBundle.LoadFromFileAsync(assetFullPath);

					yield return loadRequest;
					assetBundle = loadRequest.assetBundle;
					assetBundleDict.Add(mats[i].name, assetBundle);
				}
				if (assetBundle == null) {
					yield break;
				}
				AssetBundleRequest assetLoadRequest = assetBundle.LoadAssetAsync<TextAsset>(mats[i].name);

				yield return assetLoadRequest;
				
				if (assetLoadRequest == null || assetLoadRequest.asset == null) {
					yield break;
				}
				TextAsset tempText = assetLoadRequest.asset as TextAsset;
				// LoadImage resizes the empty texture to the decoded image; Apply with
				// makeNoLongerReadable true frees the CPU-side copy.
				Texture2D tempTexture = new Texture2D(0, 0, TextureFormat.ARGB32, false);
				tempTexture.LoadImage(tempText.bytes);
				tempTexture.Apply(false, true);
				mats[i].mainTexture = tempTexture;
				// Unload(true) also destroys the TextAsset, but the texture is a separate object
				// created here, so it stays on the material.
				assetBundle.Unload(true);
			}
		}
		// After a full pass the cache is emptied, so the next call opens its bundles afresh.
		assetBundleDict.Clear();
		Resources.UnloadUnusedAssets();
		
		if (action != null) {
			action();
		}
	}

	/// <summary>
	/// Creates a persistent host object on first use; AddComponent runs Awake, which already sets
	/// _instance.
	/// </summary>
	public static TextureManager Instance() {
		if (_instance == null) {
			GameObject go = new GameObject("_TextureManager");
			go.name = "TextureManager";
			_instance = go.AddComponent<TextureManager>();
			DontDestroyOnLoad(go);
		}
		return _instance;
	}
	public void UnLoadTextures(SceneType type, UnityEngine.Events.UnityAction action = null) {
		// Any type other than Menu selects the in-game materials.
		Material[] tempMaterials = (type.Equals(SceneType.Menu)) ? menu_Materials : inGame_Materials;
		
		for (int i = 0; i < tempMaterials.Length; i++) {
			Destroy(tempMaterials[i].mainTexture);
			tempMaterials[i].mainTexture = null;
		}
		
		Resources.UnloadUnusedAssets();

		if (action != null) {
			action();
		}
	}
	/// <summary>
	/// The main materials always load. Ingame adds the in-game materials and destroys menu
	/// textures, Menu does the reverse, and any other type loads only the main set. Unlike
	/// LoadSingleTexture, action runs before UnloadUnusedAssets and the cache is not cleared.
	/// </summary>
	public IEnumerator LoadTextures(SceneType type, UnityEngine.Events.UnityAction action = null) {
		List<Material> mats = new List<Material>();

		mats.AddRange(Main_Materials);
		if (type == SceneType.Ingame) {
			mats.AddRange(inGame_Materials);
			for (int i = 0; i < menu_Materials.Length; i++) {
				if (menu_Materials[i].mainTexture != null) {
					DestroyImmediate(menu_Materials[i].mainTexture, true);
				}
			}
		} else if (type.Equals(SceneType.Menu)) {
			mats.AddRange(menu_Materials);
			for (int i = 0; i < inGame_Materials.Length; i++) {
				if (inGame_Materials[i].mainTexture != null) {
					DestroyImmediate(inGame_Materials[i].mainTexture, true);
				}
			}
		}

		for (int i = 0; i < mats.Count; i++) {
			if(mats[i].mainTexture == null) {
				AssetBundle assetBundle = null;
				if (assetBundleDict.ContainsKey(mats[i].name)) {
					if (assetBundleDict[mats[i].name] == null) {
						assetBundleDict.Remove(mats[i].name);
						var assetFullPath = Path.Combine(Application.persistentDataPath, mats[i].name + ".ab");
						var loadRequest = AssetBundle.LoadFromFileAsync(assetFullPath);

						yield return loadRequest;
						assetBundle = loadRequest.assetBundle;
						assetBundleDict.Add(mats[i].name, assetBundle);
					} else {
						assetBundle = assetBundleDict[mats[i].name];
					}
				} else {
					var assetFullPath = Path.Combine(Application.persistentDataPath, mats[i].name + ".ab");
					var loadRequest = AssetBundle.LoadFromFileAsync(assetFullPath);

					yield return loadRequest;
					assetBundle = loadRequest.assetBundle;
					assetBundleDict.Add(mats[i].name, assetBundle);
				}
				if (assetBundle == null) {
					yield break;
				}
				AssetBundleRequest assetLoadRequest = assetBundle.LoadAssetAsync<TextAsset>(mats[i].name);
				
				yield return assetLoadRequest;
							
				if (assetLoadRequest == null || assetLoadRequest.asset == null) {
					yield break;
				}
				TextAsset tempText = assetLoadRequest.asset as TextAsset;
				Texture2D tempTexture = new Texture2D(0, 0, TextureFormat.ARGB32, false);
				tempTexture.LoadImage(tempText.bytes);
				tempTexture.Apply(false, true);
				mats[i].mainTexture = tempTexture;
				// Unload(false) releases the bundle but keeps loaded assets alive until
				// UnloadUnusedAssets reclaims those no longer referenced.
				assetBundle.Unload(false);
			}
		}

		if (action != null) {
			action();
		}
		Resources.UnloadUnusedAssets();
	}
}
