/*
 * Loads per-character textures and audio clips from asset bundles named character<ID>.ab under
 * Application.persistentDataPath, and keeps loaded textures in memory per asset ID. Each texture
 * getter first checks the cache record that GetResources creates on demand. Only on a miss does it
 * open the bundle from disk, take out one named asset and unload the bundle while keeping that
 * asset. Audio clips go through GetAudioClip and are read from the bundle again on every call
 * rather than cached. One component serves the game through Instance, and Reset, also run from
 * OnDestroy, drops every cached record.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class GameCharacterResources : MonoBehaviour
{
  /// <summary>
  /// Cache record for one asset ID; each field stays null until the matching getter has loaded that
  /// texture once.
  /// </summary>
  private class GameCharacterResource
  {
    public Texture2D fullSize = null;
    public Texture2D miniSize = null;
    public Texture2D headSize = null;
    public Texture2D card = null;
    public Texture2D fever = null;
    public Texture2D certificate = null;
  }
  /// <summary>
  /// Asset names chosen by the fever argument of GetFeverAudioClip, so valid values run 0 to 3 and
  /// any other index throws IndexOutOfRangeException.
  /// </summary>
  public static string[] feveraudio_resource = new string[] { "fever0", "fever1", "fever2", "fever3" };
  public const string fullsize_resource = "full";
  public const string minisize_resource = "mini";
  public const string headsize_resource = "head";
  public const string card_resource = "card";
  public const string fever_resource = "fever";
  public const string certificate_resource = "certificate";
  public const string gamestartaudio_resource = "gamestartaudio";
  public const string maxfeveraudio_resource = "feveraudio";

  private static GameCharacterResources m_instance = null;
  public static GameCharacterResources Instance
  {
    get
    {
      if (m_instance == null)
      {
        // A component already present in a loaded scene is reused before a new one is made, so a
        // scene-placed instance takes priority.
        m_instance = GameObject.FindObjectOfType(typeof(GameCharacterResources)) as GameCharacterResources;
        if (m_instance == null)
        {
          // No instance exists, so a new GameObject with this name carries the component; the
          // stored reference lets later calls skip the scene search.
          GameObject obj = new GameObject("_GameCharacterResources");
          m_instance = obj.AddComponent<GameCharacterResources>();
        }
      }

      return m_instance;
    }
  }

  /// <summary>
  /// Keyed by asset ID; entries are added on first request and removed only all at once by Reset.
  /// </summary>
  private Dictionary<int, GameCharacterResource> m_dictResources = new Dictionary<int, GameCharacterResource>();

  void OnDestroy()
  {
    Reset();
  }

  /// <summary>
  /// Nulls every cached texture reference and then empties the dictionary, so the next getter call
  /// for any ID reloads from disk; the textures themselves are not destroyed here.
  /// </summary>
  public void Reset()
  {
    foreach (GameCharacterResource resource in m_dictResources.Values)
    {
      resource.fullSize = null;
      resource.miniSize = null;
      resource.headSize = null;
      resource.card = null;
      resource.fever = null;
      resource.certificate = null;
    }
    m_dictResources.Clear();
  }

  //-----------------------------------------------------------------------------
  // Texture Resources
  //-----------------------------------------------------------------------------
  public Texture2D GetFullSizeTexture(int assetID)
  {
    GameCharacterResource resource = GetResources(assetID);
    if (resource == null)
    {
      return null;
    }

    // Unity's overloaded comparison treats a destroyed texture as null, so a texture destroyed
    // elsewhere is loaded again instead of being returned.
    if (resource.fullSize != null)
    {
      return resource.fullSize;
    }

    // For asset ID 12 this is persistentDataPath combined with character12.ab.
    string filepath = GetAssetFullPath(assetID);
    // local file
    AssetBundle bundle = AssetBundle.LoadFromFile(filepath);
    // A missing or unreadable bundle gives null and the cache field stays null, so a later call
    // tries again.
    if (bundle == null)
    {
      return null;
    }
 
    // If the named asset is absent, null is cached and the next call retries; an asset of another
    // type makes the cast throw InvalidCastException.
    resource.fullSize = (Texture2D)bundle.LoadAsset(GameCharacterResources.fullsize_resource);
    // Passing false unloads only the bundle and leaves the loaded texture in memory, so the next
    // getter can open the same file again.
    bundle.Unload(false);
    return resource.fullSize;
  }

  public Texture2D GetMiniSizeTexture(int assetID)
  {
    GameCharacterResource resource = GetResources(assetID);
    // Same load-and-cache steps as GetFullSizeTexture for the mini asset; GetResources always
    // returns a record, so no null check is needed.
    if (resource.miniSize != null)
    {
      return resource.miniSize;
    }

    string filepath = GetAssetFullPath(assetID);
    // local file
    AssetBundle bundle = AssetBundle.LoadFromFile(filepath);
    if (bundle == null)
    {
      return null;
    }
    resource.miniSize = (Texture2D)bundle.LoadAsset(GameCharacterResources.minisize_resource);
    bundle.Unload(false);
    return resource.miniSize;
  }

  public Texture2D GetCardTexture(int assetID)
  {
    GameCharacterResource resource = GetResources(assetID);
    if (resource.card != null)
    {
      return resource.card;
    }

    string filepath = GetAssetFullPath(assetID);
    // local file
    AssetBundle bundle = AssetBundle.LoadFromFile(filepath);
    if (bundle == null)
    {
      return null;
    }
    resource.card = (Texture2D)bundle.LoadAsset(GameCharacterResources.card_resource);
    bundle.Unload(false);
    return resource.card;
  }

  public Texture2D GetCertificateTexture(int assetID)
  {
    GameCharacterResource resource = GetResources(assetID);
    if (resource.certificate != null)
    {
      return resource.certificate;
    }

    string filepath = GetAssetFullPath(assetID);
    // local file
    AssetBundle bundle = AssetBundle.LoadFromFile(filepath);
    if (bundle == null)
    {
      return null;
    }
    resource.certificate = (Texture2D)bundle.LoadAsset(GameCharacterResources.certificate_resource);
    bundle.Unload(false);
    return resource.certificate;
  }

  public Texture2D GetFeverTexture(int assetID)
  {
    GameCharacterResource resource = GetResources(assetID);
    if (resource.fever != null)
    {
      return resource.fever;
    }

    string filepath = GetAssetFullPath(assetID);
    // local file
    AssetBundle bundle = AssetBundle.LoadFromFile(filepath);
    if (bundle == null)
    {
      return null;
    }
    resource.fever = (Texture2D)bundle.LoadAsset(GameCharacterResources.fever_resource);
    bundle.Unload(false);
    return resource.fever;
  }

  public Texture2D GetHeadSizeTexture(int assetID)
  {
    GameCharacterResource resource = GetResources(assetID);
    if (resource.headSize != null)
    {
      return resource.headSize;
    }

    string filepath = GetAssetFullPath(assetID);
    // local file
    AssetBundle bundle = AssetBundle.LoadFromFile(filepath);
    if (bundle == null)
    {
      return null;
    }
    resource.headSize = (Texture2D)bundle.LoadAsset(GameCharacterResources.headsize_resource);
    bundle.Unload(false);
    return resource.headSize;
  }

  /// <summary>
  /// The audio getters only choose the asset name and leave loading to GetAudioClip.
  /// </summary>
  public AudioClip GetGameStartAudioClip(int assetID)
  {
    return GetAudioClip(assetID, GameCharacterResources.gamestartaudio_resource);
  }

  public AudioClip GetFeverAudioClip(int assetID, int fever)
  {
    return GetAudioClip(assetID, GameCharacterResources.feveraudio_resource[fever]);
  }

  public AudioClip GetMaxFeverAudioClip(int assetID)
  {
    return GetAudioClip(assetID, GameCharacterResources.maxfeveraudio_resource);
  }
  //-----------------------------------------------------------------------------
  // Audio Resources
  //-----------------------------------------------------------------------------
  private AudioClip GetAudioClip(int assetID, string resourcename)
  {
    GameCharacterResource resource = GetResources(assetID);

    // The clip comes from the same character bundle as the textures but is not stored in the
    // record, so each call opens the file again.
    string filepath = GetAssetFullPath(assetID);
    // local file
    AssetBundle bundle = AssetBundle.LoadFromFile(filepath);
    if (bundle == null)
    {
      return null;
    }
    AudioClip audioClip = (AudioClip)bundle.LoadAsset(resourcename);
    bundle.Unload(false);
    return audioClip;
  }
  //-----------------------------------------------------------------------------
  private GameCharacterResource GetResources(int assetID)
  {

    // Creates an empty record on the first use of an ID, so every getter can fill its field
    // without checking for null.
    if (!m_dictResources.ContainsKey(assetID))
    {
      m_dictResources.Add(assetID, new GameCharacterResource());
    }
    return m_dictResources[assetID];
  }

  private string GetAssetFullPath(int assetID)
  {
    return Path.Combine(Application.persistentDataPath, GameCharacterResources.GetAssetFileName(assetID));
  }

  public static string GetAssetFileName(int assetID)
  {
    // Appends the ID as decimal text, e.g. 7 gives character7.ab and -1 gives character-1.ab.
    string name = "character" + assetID + ".ab";
    return name;
  }



  //-----------------------------------------------------------------------------
  // Audio Resources
  //-----------------------------------------------------------------------------
  public static string[] voiceaudio_resource = new string[] { "select1", "select2", "levelUp" };
  /// <summary>
  /// Index 0 of voiceaudio_resource is select1, 1 is select2 and 2 is levelUp.
  /// </summary>
  public AudioClip GetVoiceSelect1AudioClip(int assetID)
  {
    return GetVoiceAudioClip(assetID, voiceaudio_resource[0]);
  }

  public AudioClip GetVoiceSelect2AudioClip(int assetID)
  {
    return GetVoiceAudioClip(assetID, voiceaudio_resource[1]);
  }

  public AudioClip GetLevelUpAudioClip(int assetID)
  {
    return GetVoiceAudioClip(assetID, voiceaudio_resource[2]);
  }

  // Voice
  private AudioClip GetVoiceAudioClip(int assetID, string resourcename)
  {
    AssetBundle bundle = null;
    if (bundle == null)
    {
      return null;
    }
    AudioClip audioClip = (AudioClip)bundle.LoadAsset(resourcename);
    bundle.Unload(false);
    return audioClip;
  }

  private string GetVoiceAssetFullPath(int assetID)
  {
    return Path.Combine(Application.persistentDataPath, GameCharacterResources.GetVoiceAssetFileName(assetID));
  }

  public static string GetVoiceAssetFileName(int assetID)
  {
    // Same pattern as GetAssetFileName with another prefix: ID 7 gives character_voice7.ab.
    string name = "character_voice" + assetID + ".ab";
    return name;
  }

}
