/*
 * Plays a background audio clip through AudioManager. When no clip is assigned, it first loads one
 * from an asset bundle in persistent data. It can also stop background playback when the object is
 * destroyed for any reason other than the application quitting.
 */
using UnityEngine;
using System.Collections;

public class BGAPlayer : MonoBehaviourObject
{
    public AudioClip	bgaAudioClip;
    public string	bgaName;
	
    public bool	isLoop;
    public bool	isStopWheneSceneOut;
	
    bool	m_isApplicationQuit;
	
    public void Play()
    {
        if (null == bgaAudioClip)
        {
            // Loads bgaName + ".ab" from Application.persistentDataPath and then the asset named
            // bgaName; the loaded clip is stored in bgaAudioClip, so later calls take the other
            // branch.
            StartCoroutine(PlayClip());
        }
        else
        {
            // A clip that is already playing is not restarted.
            if (false == AudioManager.Instance.IsPlaying(bgaAudioClip))
            {
                AudioManager.Instance.PlayBGAClip(bgaAudioClip, isLoop);
            }
        }
    }
	
    public void Stop()
    {
        AudioManager.Instance.StopAudioClip(bgaAudioClip);
    }
	
    IEnumerator PlayClip()
    {
        string inputFile = null;
		
        string filename = System.IO.Path.Combine(Application.persistentDataPath, bgaName + ".ab");
        inputFile = filename;
		
        AssetBundleCreateRequest bundleLoadRequest = AssetBundle.LoadFromFileAsync(inputFile);
		
        // Reading assetBundle before the create request finishes makes the load complete
        // synchronously; a null result ends the coroutine silently.
        AssetBundle myLoadedAssetBundle = bundleLoadRequest.assetBundle;
        if (myLoadedAssetBundle == null)
        {
            yield break;
        }
		
        AssetBundleRequest assetLoadRequest = myLoadedAssetBundle.LoadAssetAsync<AudioClip> (bgaName);
        yield return assetLoadRequest;
		
        bgaAudioClip = assetLoadRequest.asset as AudioClip;
        AudioManager.Instance.PlayBGAClip(bgaAudioClip, isLoop);
        // Unload(false) releases the bundle but keeps the loaded clip, which bgaAudioClip still
        // references.
        myLoadedAssetBundle.Unload(false);
    }
	
    void OnDestroy()
    {
        // Unity calls OnApplicationQuit before OnDestroy when quitting, so this flag keeps StopBGA
        // from being called during shutdown.
        if (false == m_isApplicationQuit)
        {
            if (true == isStopWheneSceneOut)
            {
                AudioManager.Instance.StopBGA();
            }
        }
    }
	
    void OnApplicationQuit()
    {
        m_isApplicationQuit = true;
    }
}
