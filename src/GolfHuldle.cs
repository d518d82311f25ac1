/*
 * Timed hurdle: Play stores the game clock's start time and shows the hurdle, and Update hides it
 * once the elapsed share of the duration reaches 1. An object tagged ball entering the trigger
 * scores a fixed 3000 points, plays particles and sound, then hides the hurdle.
 */
using UnityEngine;

public class GolfHuldle : MonoBehaviourObject {
    public ParticleSystem hitParticle;
    public AudioClip hitAudioClip;
    
    public int m_area;
    
    public GolfMainGame m_runs;
    
    bool m_isPlaying;
    
    float m_startTime;
    float m_durationTime;
    
    void Awake()
    {
        m_runs = FindObjectOfType(typeof(GolfMainGame)) as GolfMainGame;
    }
    
    void Start()
    {
        
    }

    void Update()
    {
        if (m_isPlaying)
        {
            UpdateHurdle();
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.transform.tag == "ball")
        {
            Hit();
        }
    }

    public void Play(float duration)
    {
        m_startTime = GolfGameSystem.Instance.CurrentTime;
        m_durationTime = duration;
        m_isPlaying = true;
        SetActive(true);
    }

    public void Stop()
    {
        SetActive(false);
        m_isPlaying = false;
    }

    public void Hit()
    {
        // Outside the Play state a hit awards nothing and the hurdle stays active.
        if (GolfGameSystem.Instance.CurrentGameState != GameBase.GameState.Play) return;

        hitParticle.transform.position = _position;
        hitParticle.Play();
        
        int point = 3000;
        m_runs.play_score(point,false);
        GolfGameSystem.Instance.HitHurdle(point);
        
        AudioManager.Instance.PlayAudioClip(hitAudioClip);
        
        Stop();
    }

    private void UpdateHurdle()
    {
        var time = GolfGameSystem.Instance.CurrentTime;
        // Elapsed share of the run. Example: start 10, duration 5, time 15 gives 1, so the hurdle
        // stops.
        var ratio = (time - m_startTime) / m_durationTime;

        if (ratio >= 1.0f)
        {
            Stop();
        }
    }
}
