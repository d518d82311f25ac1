/*
 * Plays a main background track and a fever track side by side and crossfades between them by
 * volume, following the game system's playing and max-fever flags. Update compares those flags
 * with the previous frame's values to start, pause, resume or swap volumes. FixedUpdate reports
 * the main track's sample position back to the game system. Both tracks start together in PlayBga
 * so they stay in step, and AddRecycleNotes seeks both to the same sample.
 */
using UnityEngine;
using GalleTec;

public class FigureIngameBga : MonoBehaviour
{
	public	string			playAudioName;
	public	string			feverAudioName;
	public	AudioClip		playAudioClip;
	public	AudioClip		feverAudioClip;

    AudioSource				m_bgaSource;
	AudioSource				m_feverBgaSource;

	bool					m_isApplicationQuit;

	bool					m_isPlaying;
	bool					m_isFever;

	/// <summary>
	/// True once PlayBga has started both clips; later PlayBga calls resume them instead of
	/// restarting from sample 0.
	/// </summary>
	bool					m_isPlayBga;

	float					m_fBgaVolume = 1;
	float					m_fFeverBgaVolume;
    bool                    m_isOptionBgaOnOff;

    void Awake()
	{
		m_isOptionBgaOnOff = OptionManager.Instance.IsBgm;
	}
	
	void Update()
	{
		bool isPlaying	= FigureGameSystem.Instance.IsPlaying;
		bool isFever	= FigureGameSystem.Instance.IsMaxFever;

		if( isPlaying && m_isFever == false && isFever )
		{
			if( false == m_isPlayBga )
			{
				PlayBga();
			}

			VolumeBga( 0f );
			VolumeFeverBga( 1f );
		}
		else if( isPlaying && m_isFever && isFever == false )
		{
			VolumeBga( 1f );
			VolumeFeverBga( 0f );
		}
		else if( isPlaying && isFever == false && m_isPlaying == false )
		{
			PlayBga();
		}
		else if(isPlaying == false && m_isPlaying )
		{
			PauseBGA();
		}
		else if(m_isPlaying == false && isPlaying )
		{
			PlayBga();
		}

		m_isPlaying = isPlaying;
		if( isPlaying )
		{
			// Fever state is recorded only while playing, so a fever change during a pause is
			// applied as a crossfade on resume.
			m_isFever = isFever;
		}
	}

	void FixedUpdate()
	{
		if( m_isPlaying )
		{
			FigureGameSystem.Instance.OnPcm( m_bgaSource.timeSamples, playAudioClip.samples );
		}
	}

	void LateUpdate()
	{
		// Fires on every frame the condition holds; AddRecycleNotes seeks back to TIME_OVER_PCM,
		// which is below ONE_MINUTE_PCM, so the condition stays false until playback reaches that
		// point again.
		if( m_isPlaying && CommonDefine.default_limited_time < FigureGameSystem.Instance.LimitTime && FigureDefine.ONE_MINUTE_PCM <= m_bgaSource.timeSamples )
		{
			FigureGameSystem.Instance.AddRecycleNotes();
		}
	}

	public	void AddRecycleNotes()
	{
		PlayBga();

		m_bgaSource.timeSamples = FigureDefine.TIME_OVER_PCM;
		m_feverBgaSource.timeSamples = FigureDefine.TIME_OVER_PCM;

		Debug.Log( "BGA Offset" );

		FigureNoteManager.Instance.AddRecycleNotes();
	}
	
	void OnDestroy()
	{
		if( false == m_isApplicationQuit )
		{
			VolumeBga( 1f );
			VolumeFeverBga( 1f );
			AudioManager.Instance.StopBGA();
		}
	}

	void PlayBga()
	{
		if( null == playAudioClip || null == feverAudioClip )
		{
			playAudioClip = AssetBundleManager.Instance.GetBgmAudioClip( playAudioName );
			feverAudioClip = AssetBundleManager.Instance.GetBgmAudioClip( feverAudioName );
		}

		if( m_isPlayBga )
		{
			AudioManager.Instance.ResumeBGA(playAudioClip);
			AudioManager.Instance.ResumeBGA(feverAudioClip);
		}
		else
		{
			AudioManager.Instance.PlayBGAClip(playAudioClip, false);
			AudioManager.Instance.PlayBGAClip(feverAudioClip, false);

			m_isPlayBga = true;

			m_bgaSource			= AudioManager.Instance.FindAudioSource(playAudioClip);
			m_feverBgaSource	= AudioManager.Instance.FindAudioSource(feverAudioClip);

			m_bgaSource.timeSamples			= 0;
			m_feverBgaSource.timeSamples	= 0;
		}

		VolumeBga( m_fBgaVolume );
		VolumeFeverBga( m_fFeverBgaVolume );
	}

	void	PauseBGA()
	{
		if( m_isPlayBga )
		{
            AudioManager.Instance.PauseBGA(playAudioClip);
            AudioManager.Instance.PauseBGA(feverAudioClip);
		}
	}

	void	StopBGA()
	{
        if (m_isPlayBga)
        {
            AudioManager.Instance.StopBGA();
        }
	}

	void	VolumeBga( float fVolume )
	{
		// With the BGM option off no volume is stored or applied, so the stored levels keep their
		// defaults: 1 for the main track and 0 for fever.
		if( m_isOptionBgaOnOff == false )
			return;

		m_fBgaVolume = fVolume;
		if( null != m_bgaSource )
		{
			m_bgaSource.volume = fVolume;
		}
	}

	void	VolumeFeverBga( float fVolume )
	{
		if( m_isOptionBgaOnOff == false )
			return;
		
		m_fFeverBgaVolume = fVolume;
		if( null != m_feverBgaSource )
		{
			m_feverBgaSource.volume = fVolume;
		}
	}

	void OnApplicationQuit()
	{
		m_isApplicationQuit = true;
	}
}
