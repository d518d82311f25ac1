/*
 * Drives in-game background audio from the game system's playing and max-fever flags, which Update
 * compares each frame with its own copies from the previous frame. Starting play plays the
 * character's game-start clip and starts the normal track. Reaching max fever pauses that track
 * for a fever clip, leaving fever resumes it, and stopping play stops both. Clips come from the
 * inspector, the asset bundle by name, or the current character's resources.
 */
using UnityEngine;

public class IngameBga : MonoBehaviour {

	public string playAudioName;
	public string feverAudioName;

	public AudioClip playAudioClip;
	public AudioClip feverAudioClip;

	public GameSystemBase gameSystemBase;

    private bool m_isApplicationQuit = false;

	private bool m_isPlaying = false;
	private bool m_isFever = false;

    /// <summary>
    /// True once PlayBga has started the track; later PlayBga calls resume instead of restarting,
    /// and pause or stop do nothing before then.
    /// </summary>
    private bool m_isPlayBga = false;

    private AudioClip m_gameStartCharacterAssetAudioClip;


	void Start () {

		InitBgaAudioClip();
        InitCharacterAssetAudioClip();
	}

	void Update () {
		
		bool isPlaying = gameSystemBase.IsPlaying;
		bool isMaxFever = gameSystemBase.IsMaxFever;
		
		// Branch order matters: the fever checks come first, so a frame that starts play already
		// at max fever plays the fever clip and calls PauseBGA, which does nothing because the
		// track has not started yet.
		if (isPlaying == true && m_isFever == false && isMaxFever == true)
		{
			AudioManager.Instance.PlayAudioClip(feverAudioClip, false, false);
            PauseBGA();

		}
		else if (isPlaying == true && m_isFever == true && isMaxFever == false)
		{
            AudioManager.Instance.StopAudioClip(feverAudioClip);
            PlayBga();
		}
        else if (isMaxFever == false && m_isPlaying == false && isPlaying == true)
        {
            PlayBga();
        }
		else if (isPlaying == false && m_isPlaying == true)
		{
            AudioManager.Instance.StopAudioClip(feverAudioClip);
			m_isFever = false;
            StopBGA();
		}

		// m_isFever is only refreshed while playing, which is why the stop branch above clears it
		// explicitly.
		m_isPlaying = isPlaying;

		if (isPlaying == true)
		{
			m_isFever = isMaxFever;	
		}
	}

    private void OnDestroy()
    {
        // Skipped during application quit; Unity runs OnApplicationQuit before OnDestroy then, and
        // it sets this flag.
        if (!m_isApplicationQuit)
        {
            AudioManager.Instance.StopBGA();
        }
    }

	private void InitBgaAudioClip()
	{
		if (null == playAudioClip)
		{	
			// Inspector-assigned clips take precedence; the names are only used for clips left
			// empty.
			playAudioClip = AssetBundleManager.Instance.GetBgmAudioClip(playAudioName);
		}

		if (null == feverAudioClip)
		{
			feverAudioClip = AssetBundleManager.Instance.GetBgmAudioClip(feverAudioName);
        }

	}

    private void InitCharacterAssetAudioClip()
    {        
        GameCharacter gameCharacter = GameCharacterManager.Instance.GetCurrentGameCharacter();
        CSApi.Character character = CSApi.Instance.GetCurrentInfo().currentChar[(int)GameData.Instance.CurrentGame];

        if (gameCharacter == null)
            return;

        // A character-specific fever clip replaces the default only when one exists. The
        // game-start clip is stored even if null and is passed as is to PlayAudioClip.
        AudioClip maxFeverAudioClip = GameCharacterResources.Instance.GetMaxFeverAudioClip(character.id);
        m_gameStartCharacterAssetAudioClip = GameCharacterResources.Instance.GetGameStartAudioClip(character.id);

        if (maxFeverAudioClip == null)
            return;

        feverAudioClip = maxFeverAudioClip;
    }

    private void PlayBga()
    {
        if (m_isPlayBga == true)
        {
            AudioManager.Instance.ResumeBGA(playAudioClip);
        }
        else
        {
            AudioManager.Instance.PlayAudioClip(m_gameStartCharacterAssetAudioClip);
            AudioManager.Instance.PlayBGAClip(playAudioClip, true);

            m_isPlayBga = true;
        }
    }

    private void PauseBGA()
    {        
        if (m_isPlayBga == true)
            AudioManager.Instance.PauseBGA(playAudioClip);
    }

    private void StopBGA()
    {        
        if (m_isPlayBga == true)
            AudioManager.Instance.StopBGA();        
    }

    private void OnApplicationQuit()
    {
        m_isApplicationQuit = true;
    }
}
