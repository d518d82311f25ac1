/*
 * Keeps one AudioSource per clip, on child objects of this manager, in separate maps for effects
 * and music. Each play applies the current volume and on/off state. The volume and on/off setters
 * also update every source already created. The settings are loaded once in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays sound effects and background music (BGA), one AudioSource a clip, with the player's volume and on/off
/// settings (volumes saved by the settings panel as BGMVolume and EffectVolume, on/off kept by OptionManager).
/// </summary>
public class AudioManager : MonoBehaviour
{
	/// <summary>
	/// Both maps are keyed by clip, so the same clip used as an effect and as music gets two
	/// independent sources.
	/// </summary>
	private Dictionary<AudioClip, AudioSource> m_EffectSources = new Dictionary<AudioClip, AudioSource>();
	private Dictionary<AudioClip, AudioSource> m_BGASources = new Dictionary<AudioClip, AudioSource>();

	private float m_EffectVolume = 1f;
	private float m_BGAVolume = 1f;
	private bool m_IsEffectOn = true;
	private bool m_IsBGAOn = true;

	#region Singleton
	private static AudioManager m_Instance;

	public static AudioManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				// A manager already in the scene is reused. Only a manager created here is marked
				// to survive scene loads.
				m_Instance = FindObjectOfType(typeof(AudioManager)) as AudioManager;
				if (m_Instance == null)
				{
					GameObject container = new GameObject("_AudioManager");
					DontDestroyOnLoad(container);
					m_Instance = container.AddComponent<AudioManager>();
				}
			}
			return m_Instance;
		}
	}

	void Awake()
	{
		// A manager found or created earlier keeps the role, and a later one's Awake leaves it in
		// place.
		if (m_Instance == null)
			m_Instance = this;

		m_EffectVolume = PlayerPrefs.GetFloat("EffectVolume", 1f);
		m_BGAVolume = PlayerPrefs.GetFloat("BGMVolume", 1f);
		// OptionManager must be usable by the time this Awake runs.
		m_IsEffectOn = OptionManager.Instance.IsEffect;
		m_IsBGAOn = OptionManager.Instance.IsBgm;
	}
	#endregion

	#region Effects
	/// <summary>
	/// Plays the clip as an effect. With isRestart false a clip that is still playing goes on undisturbed.
	/// </summary>
	public void PlayAudioClip(AudioClip clip, bool isLoop = false, bool isRestart = true)
	{
		if (clip == null)
			return;

		AudioSource source = GetSource(m_EffectSources, clip);
		// With isRestart true, Play starts the clip over. Playing the same clip twice therefore
		// restarts it rather than layering two copies.
		if (!isRestart && source.isPlaying)
			return;

		source.loop = isLoop;
		source.volume = m_EffectVolume;
		// Sounds played while effects are off are muted rather than skipped. A clip started then
		// is heard if EffectOnOff(true) comes before it ends.
		source.mute = !m_IsEffectOn;
		source.Play();
	}

	public void StopAudioClip(AudioClip clip)
	{
		AudioSource source = FindSource(m_EffectSources, clip);
		if (source != null)
			source.Stop();
	}

	public bool IsPlaying(AudioClip clip)
	{
		AudioSource source = FindSource(m_EffectSources, clip);
		return source != null && source.isPlaying;
	}

	public void EffectVolume(float volume)
	{
		m_EffectVolume = volume;
		foreach (AudioSource source in m_EffectSources.Values)
			source.volume = volume;
	}

	public void EffectOnOff(bool isOn)
	{
		m_IsEffectOn = isOn;
		foreach (AudioSource source in m_EffectSources.Values)
			source.mute = !isOn;
	}
	#endregion

	#region Background music
	public void PlayBGAClip(AudioClip clip, bool isLoop = false)
	{
		if (clip == null)
			return;

		AudioSource source = GetSource(m_BGASources, clip);
		source.loop = isLoop;
		source.volume = m_BGAVolume;
		source.mute = !m_IsBGAOn;
		source.Play();
	}

	public void StopBGA()
	{
		foreach (AudioSource source in m_BGASources.Values)
			source.Stop();
	}

	public void PauseBGA(AudioClip clip)
	{
		AudioSource source = FindSource(m_BGASources, clip);
		if (source != null)
			source.Pause();
	}

	public void ResumeBGA(AudioClip clip)
	{
		AudioSource source = FindSource(m_BGASources, clip);
		if (source != null)
			source.UnPause();
	}

	public void BGAVolume(float volume)
	{
		m_BGAVolume = volume;
		foreach (AudioSource source in m_BGASources.Values)
			source.volume = volume;
	}

	public void BGAOnOff(bool isOn)
	{
		m_IsBGAOn = isOn;
		foreach (AudioSource source in m_BGASources.Values)
			source.mute = !isOn;
	}
	#endregion

	/// <summary>
	/// The source playing the clip, as background music or as an effect; null if it was never played.
	/// </summary>
	public AudioSource FindAudioSource(AudioClip clip)
	{
		// Music is checked first, so for a clip present in both maps the music source is returned.
		return FindSource(m_BGASources, clip) ?? FindSource(m_EffectSources, clip);
	}

	AudioSource FindSource(Dictionary<AudioClip, AudioSource> sources, AudioClip clip)
	{
		AudioSource source;
		// A destroyed source compares equal to null in Unity, so the entry is treated as missing.
		// GetSource then builds a replacement over it.
		if (clip != null && sources.TryGetValue(clip, out source) && source != null)
			return source;
		return null;
	}

	AudioSource GetSource(Dictionary<AudioClip, AudioSource> sources, AudioClip clip)
	{
		AudioSource source = FindSource(sources, clip);
		if (source == null)
		{
			// Requires a non-null clip, which both play methods check before calling.
			GameObject child = new GameObject(clip.name);
			child.transform.parent = transform;
			source = child.AddComponent<AudioSource>();
			source.playOnAwake = false;
			source.clip = clip;
			sources[clip] = source;
		}
		return source;
	}
}
