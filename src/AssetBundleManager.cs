/*
 * Loads Unity asset bundles from the persistent data folder and turns their contents into
 * background music clips and into flag and sport icon textures for UITexture widgets. A lazily
 * created shared instance holds the flag bundle and two per-name texture caches. The flag bundle
 * stays loaded once LoadFlagPrep has opened it. LoadFlag and LoadSportIcon fill the caches on the
 * first request for a name and read from them on later ones. Both loaders are coroutines that
 * decode image bytes stored as TextAsset, assign the texture to the widget if one was given, and
 * invoke the callback only when they reach the end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;

public class AssetBundleManager
{
    /// <summary>
    /// Created on first read of Instance; nothing locks the null check, so it relies on being
    /// touched from one thread.
    /// </summary>
    private static AssetBundleManager m_instance;

    /// <summary>
    /// 국기 에셋번들
    /// </summary>
    public AssetBundle flagBundle;

    /// <summary>
    /// 플레그 에셋번들 원본 텍스처
    /// </summary>
    Dictionary<string, Texture2D> flagDict = new Dictionary<string, Texture2D>();


    /// <summary>
    /// 스포츠 아이콘 에셋번들 원본 텍스쳐
    /// </summary>
    private Dictionary<string, Texture2D> sportIconDict = new Dictionary<string, Texture2D>();

    public AssetBundleManager()
    {
    }

    public static AssetBundleManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new AssetBundleManager();
            }
            return m_instance;

        }
    }    

    /// <summary>
    /// Opens &lt;resourcename&gt;.ab, loads the asset of the same name as an AudioClip and unloads
    /// the bundle with false, which frees the bundle but keeps the clip alive. Returns null when
    /// the file can't be opened, and also when the asset is missing or isn't an AudioClip.
    /// </summary>
    public AudioClip GetBgmAudioClip(string resourcename)
    {
        string filePath = Path.Combine(Application.persistentDataPath, resourcename + ".ab");
        AssetBundle abundle = AssetBundle.LoadFromFile(filePath);
        if (abundle == null) return null;
        AudioClip clip = abundle.LoadAsset(resourcename) as AudioClip;

        abundle.Unload(false);

        return clip;
    }

    public static string BgmAssetFileName()
    {
        string name = "sound_bgm.ab";
        return name;
    }


    /// <summary>
    /// 이미지 Flag에셋번들 Loading하고 Dictionary에 등록
    /// </summary>
    public void LoadFlagPrep()
    {
        // Opens the flag bundle only once and never unloads it here, so LoadFlag can query it on
        // every call. LoadFlag reads flagBundle without a null check, so this must have run first.
        if (flagBundle == null)
        {
            string filePath = Path.Combine(Application.persistentDataPath, "CountryFlags.ab");
            flagBundle = AssetBundle.LoadFromFile(filePath);
        }
    }
    public IEnumerator LoadFlag(UITexture texture, string name, UnityEngine.Events.UnityAction action = null)
    {
        // The scale is saved before the asynchronous load so it can be restored after the texture
        // is swapped in.
        Vector3 originalScale = (null != texture) ? texture.transform.localScale : Vector3.zero;
        // Names not found in the bundle fall back to the UN entry, so an unknown code still shows
        // that flag.
        if (!flagBundle.Contains(name)) name = "UN";
        if (!flagDict.ContainsKey(name))
        {
            AssetBundleRequest assetLoadRequest = flagBundle.LoadAssetAsync<TextAsset>(name);
            yield return assetLoadRequest;
           
            if (assetLoadRequest == null || assetLoadRequest.asset == null) yield break;
            
            TextAsset tempText = assetLoadRequest.asset as TextAsset;
            // The 0x0 size is a placeholder; LoadImage resizes the texture to the decoded image.
            // Apply(false, true) uploads it and marks it non-readable, dropping the CPU-side copy.
            Texture2D tempTexture = new Texture2D(0, 0, TextureFormat.ARGB32, false);

            tempTexture.LoadImage(tempText.bytes);
            tempTexture.Apply(false, true);
            if (texture != null)
            {
                texture.mainTexture = tempTexture;
                yield return texture.mainTexture;
                texture.transform.localScale = originalScale;
            }

            // Checked again because another LoadFlag for the same name may have finished during
            // the yields above, and Add would throw on a duplicate key.
            if (!flagDict.ContainsKey(name))
                flagDict.Add(name, tempTexture);
        }
        else if (texture != null)
        {
            texture.mainTexture = flagDict[name];
        }

        // Reached only after a successful load or a cache hit; the early yield break skips the
        // callback.
        if (action != null)
            action();
    }


    /// <summary>
    /// 스포츠 아이콘 에셋번들 Loading하고 Dictionary에 등록
    /// </summary>
    public IEnumerator LoadSportIcon(UITexture texture, string name, UnityEngine.Events.UnityAction action = null)
    {
        // Only names present as keys in SportsData are loaded; the bool value isn't checked.
        Dictionary<string, bool> sportsArray = AccountManager.Instance.SportsData;
        if (!sportsArray.ContainsKey(name)) yield break;

        if (!sportIconDict.ContainsKey(name))
        {
            // Each sport has its own bundle file holding an asset of the same base name, e.g. name
            // Golf opens SportIcon_Golf.ab and loads SportIcon_Golf from it.
            string path = Path.Combine(Application.persistentDataPath, "SportIcon_" + name + ".ab");
            AssetBundleCreateRequest loadRequest = AssetBundle.LoadFromFileAsync(path);
            yield return loadRequest;

            AssetBundle assetBundle = loadRequest.assetBundle;
            if (assetBundle == null) yield break;

            AssetBundleRequest assetLoadRequest = assetBundle.LoadAssetAsync<TextAsset>("SportIcon_" + name);
            yield return assetLoadRequest;

            if (assetLoadRequest == null || assetLoadRequest.asset == null) yield break;

            TextAsset tempText = assetLoadRequest.asset as TextAsset;
            Texture2D tempTexture = new Texture2D(0, 0, TextureFormat.ARGB32, false);

            tempTexture.LoadImage(tempText.bytes);
            tempTexture.Apply(false, true);
            if (texture != null)
            {
                texture.mainTexture = tempTexture;
                yield return texture.mainTexture;
            }

            if (!sportIconDict.ContainsKey(name))
                sportIconDict.Add(name, tempTexture);
            // Unlike the flag bundle, each icon bundle is unloaded once its texture is cached;
            // false keeps the created texture valid.
            assetBundle.Unload(false);
        }
        else if (texture != null)
        {
            texture.mainTexture = sportIconDict[name];
        }

        if (action != null)
            action();
    }
}
