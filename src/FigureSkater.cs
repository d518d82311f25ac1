/*
 * Drives the skater character. A coroutine switches the hoMove follower to another waypoint path
 * every 10 seconds and sets its speed from the elapsed game time, while outside callers trigger
 * success, fail and fever animations. Each one-shot animation arms a countdown (m_bToIdle,
 * m_fToIdleTime). LateUpdate runs that countdown down during play, then cross-fades back to the
 * current idle clip and, if a pause was recorded, resumes the path. Max fever pauses movement,
 * shows the spotlight and fever camera, and layers spin_1 over a randomly chosen end clip;
 * OnNormal undoes this.
 */
using UnityEngine;
using System.Collections.Generic;

public class FigureSkater : MonoBehaviour
{    
    public hoMove HoMove;    
    public Animation m_animation;
    public GameObject feverCamera;
    public GameObject spotLightObj;

    public AudioClip clipJump;
    public AudioClip[] feverSpinAudios;
    public AudioClip[] clipsJust;
    public AudioClip clipJustHigh;
    public AudioClip clipJustVeryHigh;

    PathManager m_currPath = null;    
    float m_moveSpeed = 0.0f;
    /// <summary>
    /// When true, the end of the idle countdown calls HoMove.Resume(); PlayAniamtion sets it for
    /// failure animations.
    /// </summary>
    bool m_bPathPaused = false;

    /// <summary>
    /// Pending return to idle. While it is set, UpdateToIdle counts m_fToIdleTime down, and combo
    /// success animations are ignored.
    /// </summary>
    bool m_bToIdle = false;
    float m_fToIdleTime;

    /// <summary>
    /// Index of the next fever spin step; ChangeFeverAnimation stops advancing it once it reaches
    /// 7.
    /// </summary>
    int m_iFeverSkillAnim = 0;
    float m_fFeverSkillAnimChangeTime = 0.0f;

    /// <summary>
    /// Clip cross-faded to when a one-shot animation ends. It becomes move_fast once the speed
    /// reaches 19.
    /// </summary>
    string m_strIdleAnim = "";

    string m_strFeverEndAnim = "";

    FigureSkaterObject m_skaterObject = null;

	
    void Awake()
    {
        m_moveSpeed = 15.0f;
        m_bToIdle = false;
        m_strIdleAnim = "move_nor";

        // Picked here so BlendFeverAnimation has a valid clip name before the first max fever;
        // OnMaxFever picks again each time.
        m_strFeverEndAnim = FigureDefine.FEVER_END_ANIMS[Random.Range(0, FigureDefine.FEVER_END_ANIMS.Length)];
    }
    
    void Start()
    {

        // InitEquipment finishes asynchronously, so m_skaterObject stays null until the bundle has
        // loaded. OnMaxFever, OnNormal and PlayNoteClick need it to have finished first.
        StartCoroutine(InitEquipment());
        StartCoroutine(ChangePath());

    }

    void LateUpdate()
    {
        // The idle countdown only advances while the game is playing; otherwise a pending return
        // to idle is frozen.
        if (true == FigureGameSystem.Instance.IsPlaying)
        {
            UpdateToIdle();
        }
    }

    System.Collections.IEnumerator ChangePath()
    {
        while (true)
        {
            SelectPath();

            ChangeSpeed();

            yield return new WaitForSeconds(10.0f);
        }
    }

    /// <summary>
    /// Takes the first entry in WaypointManager.Paths whose value differs from the current path, so
    /// with two paths the skater alternates between them. With one path it keeps that path. With no
    /// paths m_currPath stays as it was, possibly null, and is still passed to HoMove.
    /// </summary>
    void SelectPath()
    {
        PathManager tmpPath = null;

        foreach (KeyValuePair<string, PathManager> path in WaypointManager.Paths)
        {
            tmpPath = path.Value;

            if (tmpPath != m_currPath)
            {
                m_currPath = tmpPath;
                break;
            }
        }

        HoMove.moveToPath = true;
        HoMove.SetPath(m_currPath);        
    }

    public void OnSuccessAnimation(int iComboCount)
    {
        if(true == m_bToIdle)
            return;

        PlayAniamtion(FigureDefine.STR_SUCCESS_ANIM_SET[Random.Range(0, FigureDefine.STR_SUCCESS_ANIM_SET.Length)], true);        
    }

    public void OnSuccessAnimation(string strAnim)
    {        
        PlayAniamtion(strAnim, true);
    }

    public void OnFailAnimation()
    {
        // Passes success false, so a path pause is recorded and HoMove.Resume() is called when the
        // clip's time runs out.
        PlayAniamtion("move_back", false);
    }

    public void OnFailAnimation(string strAnim)
    {
        // Played with success true, so unlike the parameterless overload this arms no
        // HoMove.Resume() at the end.
        PlayAniamtion(strAnim, true);
    }

    void PlayAniamtion(string strAnim, bool bSuccess)
    {
        bool bJump = FigureDefine.IsJump(strAnim);
        // Random.Range(0, 1000) returns 0 to 999, so the jump sound plays for 501 to 999, which is
        // 499 times in 1000.
        if((true == bJump) && (500 < Random.Range(0, 1000)))
        {
            AudioManager.Instance.PlayAudioClip(clipJump);
        }

        AnimationState state = m_animation[strAnim];
        // The cross-fade takes a quarter of the clip's length. For example, a 2-second clip blends
        // in over 0.5 seconds, and the idle countdown is set to the full 2 seconds.
        m_animation.CrossFade(strAnim, state.length * 0.25f);
        ToIdle(state.length, !bSuccess);
    }

    /// <summary>
    /// A later call overwrites a pending countdown and restarts it.
    /// </summary>
    void ToIdle(float fTime, bool bPaused)
    {
        m_bPathPaused = bPaused;
        m_bToIdle = true;
        m_fToIdleTime = fTime;        
    }

    void UpdateToIdle()
    {
        if (true == m_bToIdle)
        {
            m_fToIdleTime -= Time.deltaTime;
            if (0.0f >= m_fToIdleTime)
            {
                // Clearing the flag first makes the idle cross-fade run only once after the timer
                // crosses zero.
                m_bToIdle = false;

                string strIdle = m_strIdleAnim;                
                AnimationState state = m_animation[strIdle];
                m_animation.CrossFade(strIdle, state.length * 0.25f);

                if (true == m_bPathPaused)
                {
                    HoMove.Resume();
                }
            }
        }
    }

    public void OnMaxFever()
    {
        m_iFeverSkillAnim = 0;
        m_fFeverSkillAnimChangeTime = 0.0f;
        // Clearing the pending idle stops UpdateToIdle from cross-fading to idle over the fever
        // animation or resuming the paused path.
        m_bToIdle = false;

        spotLightObj.SetActive(true);
        feverCamera.SetActive(true);
        m_skaterObject.OnMaxFever();
        
        HoMove.Pause();
        m_strFeverEndAnim = FigureDefine.FEVER_END_ANIMS[Random.Range(0, FigureDefine.FEVER_END_ANIMS.Length)];
        PlayFeverAnimaion();
    }

    public void OnNormal()
    {
        m_animation.Stop("spin_1");
        spotLightObj.SetActive(false);
        feverCamera.SetActive(false);
        m_skaterObject.OnNormal();

        // A zero countdown makes the next LateUpdate during play cross-fade straight to idle.
        // bPaused is false because the path is resumed directly below.
        ToIdle(0.0f, false);
        HoMove.Resume();
    }

    void ChangeSpeed()
    {
        // Speed rises by 2 for each 10 seconds of game time. For example, CurrentTime 25 gives 19,
        // and 50 or more gives 25.
        if (10.0f > FigureGameSystem.Instance.CurrentTime)
        {
            m_moveSpeed = 15.0f;
        }
        else if (20.0f > FigureGameSystem.Instance.CurrentTime)
        {
            m_moveSpeed = 17.0f;
        }
        else if (30.0f > FigureGameSystem.Instance.CurrentTime)
        {
            m_moveSpeed = 19.0f;
        }
        else if (40.0f > FigureGameSystem.Instance.CurrentTime)
        {
            m_moveSpeed = 21.0f;
        }
        else if (50.0f > FigureGameSystem.Instance.CurrentTime)
        {
            m_moveSpeed = 23.0f;
        }
        else
        {
            m_moveSpeed = 25.0f;
        }

        // Only ever switches to move_fast. Nothing here sets move_nor back, so the fast idle stays
        // once the speed has reached 19.
        if (19.0f <= m_moveSpeed)
        {
            m_strIdleAnim = "move_fast";
        }
        

        HoMove.speed = m_moveSpeed;
    }

    /// <summary>
    /// Advances the fever spin by one step, at most 7 times. A step is allowed once a quarter of
    /// the current fever_spin_N clip's length has passed since the last step; it plays that step's
    /// sound and returns true. This method plays no animation itself, so a caller must poll it. For
    /// example, if fever_spin_0 lasts 2 seconds, the next step is allowed 0.5 seconds later.
    /// </summary>
    public bool ChangeFeverAnimation()
    {
        if (7 > m_iFeverSkillAnim)
        {
            AnimationState state = m_animation["fever_spin_" + m_iFeverSkillAnim];
            if ((state.length * 0.25f) < (Time.time - m_fFeverSkillAnimChangeTime))
            {
                PlayFeverSpinAudio();
                m_fFeverSkillAnimChangeTime = Time.time;
                ++m_iFeverSkillAnim;

                return true;
            }
        }

        return false;
    }

    public void BlendFeverAnimation()
    {
        // Each frame spin_1's weight falls by 0.5 per second, reaching 0 from 1 in 2 seconds. The
        // end clip speeds up by 0.4 per second from 1.5 to the cap of 4, reached after 6.25
        // seconds, and spin_1's speed follows it.
        m_animation["spin_1"].weight -= 0.5f * Time.deltaTime;
        m_animation[m_strFeverEndAnim].speed += 0.4f * Time.deltaTime;
        if (0.0f >= m_animation["spin_1"].weight)
        {
            m_animation["spin_1"].weight = 0.0f;
        }        
        if(4.0f <  m_animation[m_strFeverEndAnim].speed)
        {
            m_animation[m_strFeverEndAnim].speed = 4.0f;
        }
        m_animation["spin_1"].speed = m_animation[m_strFeverEndAnim].speed;
    }

    void PlayFeverAnimaion()
    {
        m_animation[m_strFeverEndAnim].speed = 1.5f;
        m_animation["spin_1"].speed = m_animation[m_strFeverEndAnim].speed;
        m_animation.CrossFade(m_strFeverEndAnim, m_animation[m_strFeverEndAnim].length * 0.25f);

        // Both clips start at speed 1.5. spin_1 goes on layer 1 at full weight, so it overrides
        // the end clip until BlendFeverAnimation fades it.
        AnimationState state = m_animation["spin_1"];
        state.layer = 1;
        state.weight = 1.0f;
        m_animation.CrossFade("spin_1", state.length * 0.25f); 
    }

    void PlayFeverSpinAudio()
    {
        // The index is the step being left, 0 to 6; steps past the end of the array play no sound.
        if (feverSpinAudios.Length <= m_iFeverSkillAnim)
        {
            return;
        }

        AudioClip clip = feverSpinAudios[m_iFeverSkillAnim];
        AudioManager.Instance.PlayAudioClip(clip);
    }

    public void PlayNodeJustSuccess(bool bOnlyJust)
    {
        // A just-only hit picks its sound by game time. Before 30 seconds it plays a random
        // clipsJust entry with a chance of 251 in 1000. Before 50 seconds it plays the high clip,
        // and after that the very high clip, each with a chance of 501 in 1000. Other hits always
        // use the first rule.
        if (true == bOnlyJust)
        {
            if (30.0f > FigureGameSystem.Instance.CurrentTime)
            {
                if (250 >= Random.Range(0, 1000))
                {
                    AudioClip clip = clipsJust[Random.Range(0, clipsJust.Length)];
                    AudioManager.Instance.PlayAudioClip(clip);
                }
            }
            else if (50.0f > FigureGameSystem.Instance.CurrentTime)
            {
                if (500 >= Random.Range(0, 1000))
                {
                    AudioManager.Instance.PlayAudioClip(clipJustHigh);
                }
            }
            else
            {
                if (500 >= Random.Range(0, 1000))
                {
                    AudioManager.Instance.PlayAudioClip(clipJustVeryHigh);
                }
            }            
        }
        else
        {
            if (250 >= Random.Range(0, 1000))
            {
                AudioClip clip = clipsJust[Random.Range(0, clipsJust.Length)];
                AudioManager.Instance.PlayAudioClip(clip);
            }
        }
        
    }

    public void PlayNoteClick()
    {
        m_skaterObject.PlayNoteClick();
    }

    System.Collections.IEnumerator InitEquipment()
    {
        Equipment equip = EquipmentManager.Instance.GetCurrentGameEquipment();
        string resourcePath = string.Empty;
        if(null == equip)
        {
            resourcePath = EquipmentResources.Instance.GetDefaultAssetFullPath(CommonDefine.Game.Figure);
        }
        else
        {
            resourcePath = EquipmentResources.Instance.GetAssetFullPath(equip.EquipmentInfoData.AssetID);
        }        
        

        AssetBundleCreateRequest bundleLoadRequest = AssetBundle.LoadFromFileAsync(resourcePath);
        yield return bundleLoadRequest;
        AssetBundle myLoadedAssetBundle = bundleLoadRequest.assetBundle;
        // On failure the skater model never appears and m_skaterObject stays null.
        if (myLoadedAssetBundle == null)
        {
            Debug.Log("Failed to load AssetBundle!");
            yield break;
        }


        AssetBundleRequest assetLoadRequest = myLoadedAssetBundle.LoadAssetAsync<GameObject>("figure");
        yield return assetLoadRequest;

        GameObject _skater = (GameObject)Instantiate(assetLoadRequest.asset);
        Vector3 _pos = _skater.transform.localPosition;
        Quaternion _rot = _skater.transform.localRotation;
        // Setting the parent keeps the world pose but changes the local values, so the prefab's
        // own local position and rotation are restored afterwards.
        _skater.transform.parent = transform;
        _skater.transform.localPosition = _pos;
        _skater.transform.localRotation = _rot;

        m_skaterObject = _skater.GetComponent<FigureSkaterObject>();
        // Replaces the inspector-assigned Animation with the loaded model's Animation.
        m_animation = m_skaterObject.skaterAnimation;

        // Memory Free
        myLoadedAssetBundle.Unload(false);
    }
}
