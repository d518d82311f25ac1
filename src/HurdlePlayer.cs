/*
 * Controls the runner each frame, reading play state, time and fever from HurdleGameSystem. It
 * jumps on input, moves the runner along a gravity arc, and judges a hurdle each time the track's
 * current hurdle changes. A pass reports score to the game system; a fail becomes a hit, which
 * slows the track unless max fever or invulnerability applies. Fever level scales the model
 * smoothly, and leaving max fever grants a short invulnerable window. The character model is a
 * child already in the scene or is loaded from the equipped item's asset bundle, and it receives
 * animation calls at each event.
 */
using UnityEngine;

public class HurdlePlayer : MonoBehaviourObject
{
    public HurdleTrack hurdleTrack;
    public Animation animationObject;
    public string normalAnimation;
    public string noDamageAnimation;
    public AudioClip[] jumpAudioClips;
    public AudioClip[] doubleJumpAudioClips;
    public AudioClip[] hitAudioClips;
    public AudioClip[] runAudioClips;
    public AudioClip[] maxFeverAudioClip;
    public Transform equipmentParent;
    public ParticleSystem maxFeverHitParticle;

    /// <summary>
    /// Seconds of game time between footstep sounds; Awake also uses it as the time of the first
    /// one.
    /// </summary>
    public float runAudioDelay = 5f;
    public float feverAudioDelay = 1f;

    private Vector3 m_awakePosition;
    private Vector3 m_awakeScale;
    private bool m_isPlaying;
    private float m_fJumpPower;
    private float m_fJumpStartTime;
    private float m_fJumpStartHeight;
    private float m_fHitEndTime;
    private int m_jumpCount;
    private bool m_isNoDamage;
    private float m_fNoDamageEndTime;
	private int m_currentFever;
    private float m_currentFeverStartTime;
    private float m_currentFeverStartScale = 1f;
    private float m_maxFeverAudioPlayTime;
    private bool m_isMaxFever;
    private float m_nextRunAudioPlayTime;

	private HurdleHurdle m_currentHurdle;

    /// <summary>
    /// Must be set by the end of Start, because the play, jump, fever and hit code all call into
    /// it.
    /// </summary>
    private HurdleCharacterObject m_hurdleCharacterObject;

	void Awake()
	{
        // The starting height is the ground level that every jump lands back on.
        this.m_awakePosition = this._position;
        this.m_awakeScale = this._transform.localScale;

        this.m_nextRunAudioPlayTime = this.runAudioDelay;
	}

    void Start()
    {
        this.m_hurdleCharacterObject = this.GetComponentInChildren<HurdleCharacterObject>();

        // No character object sits under this player, so one is loaded from the equipment bundle.
        if (this.m_hurdleCharacterObject == null)
            this.InitEquipment();

        this.m_hurdleCharacterObject.OnReady();
    }
	
	void Update()
    {
        this.UpdatePlay();
        this.UpdateInput();
        this.UpdateJump();
        this.UpdateHurdle();
        this.UpdateFever();
        this.UpdateNoDamage();
        this.UpdateScale();

        this.UpdateRunAudio();
	}

    private void InitEquipment()
    {
        Equipment currentEquipment = EquipmentManager.Instance.GetCurrentGameEquipment();
        string path;
        // The path is the equipped item's asset, or the game's default asset when nothing is
        // equipped.
        if (currentEquipment == null)
            path = EquipmentResources.Instance.GetDefaultAssetFullPath(CommonDefine.Game.Hurdle);
        else
            path = EquipmentResources.Instance.GetAssetFullPath(currentEquipment.EquipmentInfoData.AssetID);

        AssetBundle assetBundle = AssetBundle.LoadFromFile(path);
        
        GameObject go = (GameObject)Object.Instantiate(assetBundle.LoadAsset("hurdle"));
        // Local position and rotation are read before reparenting and written back after it, so
        // the prefab keeps its own offsets under equipmentParent.
        Vector3 localPosition = go.transform.localPosition;
        Quaternion localRotaion = go.transform.localRotation;

        go.transform.parent = this.equipmentParent;
        go.transform.localPosition = localPosition;
        go.transform.localRotation = localRotaion;

        this.m_hurdleCharacterObject = go.GetComponent<HurdleCharacterObject>();

        // Unload(false) releases the bundle but keeps the instantiated object and the assets it
        // already uses.
        assetBundle.Unload(false);
    }

    private void UpdatePlay()
    {
        bool isPlaying = HurdleGameSystem.Instance.IsPlaying;
        // OnPlay is sent once, on the first frame the game system reports playing.
        if (!this.m_isPlaying && isPlaying)
        {
            this.m_hurdleCharacterObject.OnPlay();
            
            this.m_isPlaying = isPlaying;
        }
    }

    private void UpdateInput()
    {
        if (!HurdleGameSystem.Instance.IsPlaying)
			return;

        if (this.IsHit)
            return;

        if (InputHelper.IsPressed)
        {
            this.Jump();
        }
    }

    /// <summary>
    /// 점프 업데이트
    /// </summary>
    private void UpdateJump()
    {
        if (!this.IsJumping)
            return;

        // Projectile height h = v*t + 0.5*g*t*t added to the jump start height. For example, power
        // 10 and gravity -20 at t = 0.5 s give a rise of 5 - 2.5 = 2.5.
        float height = this.m_fJumpPower * this.JumpDurationTime + 0.5f * HurdleDefine.jumpGravity * this.JumpDurationTime * this.JumpDurationTime;
        height += this.m_fJumpStartHeight;

        // Once the arc falls below ground, Land snaps the runner to ground height instead of
        // placing it below.
        if (height < this.m_awakePosition.y)
        {
            this.Land();
        }
        else
        {
            Vector3 pos = this._position;
            pos.y = height;
            this._position = pos;
        }
    }

	private void UpdateHurdle()
	{
		HurdleHurdle currentHurdle = this.hurdleTrack.CurrentHurdle;
		// The hurdle judged is the one that was current until now, the one just passed, before the
		// field moves on to the new front hurdle.
		if (this.m_currentHurdle != currentHurdle)
		{
			this.JudgmentHurdle();

			this.m_currentHurdle = currentHurdle;
		}
	}

	private void UpdateFever()
	{
		// Each change of fever level restarts the scale blend (see PlayFever).
		if (this.m_currentFever != HurdleGameSystem.Instance.CurrentFever)
		{
			this.PlayFever(HurdleGameSystem.Instance.CurrentFever);
		}

		bool isMaxFever = HurdleGameSystem.Instance.IsMaxFever;
		// Edge checks: leaving max fever grants maxFeverEndNoDamageTime of invulnerability, and
		// entering it schedules the fever sound feverAudioDelay seconds later.
		if (this.m_isMaxFever && !isMaxFever)
		{
            this.NoDamage(HurdleDefine.maxFeverEndNoDamageTime);

            this.m_hurdleCharacterObject.OnStopFever(this.IsJumping); //애니메이션.
		}
		else if (!this.m_isMaxFever && isMaxFever)
		{
            this.m_hurdleCharacterObject.OnStartFever(this.IsJumping); // 애니메이션.

            this.m_maxFeverAudioPlayTime = HurdleGameSystem.Instance.CurrentTime + this.feverAudioDelay;
		}

        // Zero means no fever sound is pending; it is reset after playing, so the sound plays once
        // for each entry into max fever.
        if (this.m_maxFeverAudioPlayTime > 0 && this.m_maxFeverAudioPlayTime <= HurdleGameSystem.Instance.CurrentTime)
        {
            this.PlayRandomAudioClip(this.maxFeverAudioClip);
            this.m_maxFeverAudioPlayTime = 0;
        }

		this.m_isMaxFever = isMaxFever;
	}

    private void UpdateScale()
    {
        // Blend from the old scale to the new level's scale. For example, start 1 and target 1.5
        // with a 0.5 s blend time: at 0.25 s the blend is 0.5 and the scale 1.25, and from 0.5 s
        // on it stays at 1.5.
        float blend = Mathf.Clamp01((HurdleGameSystem.Instance.CurrentTime - this.m_currentFeverStartTime) / HurdleDefine.playerScaleBlendTime);
        float currentScale = HurdleDefine.GetPlayerScale(this.m_currentFever);

        float lerpScale = (currentScale - this.m_currentFeverStartScale) * blend + this.m_currentFeverStartScale;

        this._transform.localScale = this.m_awakeScale * lerpScale;
    }

    private void UpdateNoDamage()
    {
        if (!this.m_isNoDamage)
            return;

        // When the invulnerable window ends, the normal animation is restored.
        if (this.m_fNoDamageEndTime < HurdleGameSystem.Instance.CurrentTime)
        {
            this.animationObject.Play(this.normalAnimation);

            this.m_fNoDamageEndTime = 0f;
            this.m_isNoDamage = false;
        }
    }

    private void UpdateRunAudio()
    {
        if (HurdleGameSystem.Instance.CurrentTime >= this.m_nextRunAudioPlayTime)
        {
            this.PlayRandomAudioClip(this.runAudioClips);

            this.m_nextRunAudioPlayTime = HurdleGameSystem.Instance.CurrentTime + this.runAudioDelay;
        }
    }
    
    /// <summary>
    /// 점프
    /// </summary>
    private void Jump()
    {
        // The jump count indexes jumpPower, so a press in mid-air uses the next entry (a double
        // jump), and presses past maxJumpCount are ignored.
        if (this.m_jumpCount >= HurdleDefine.maxJumpCount)
            return;

        this.m_fJumpPower = HurdleDefine.jumpPower[this.m_jumpCount];
        this.m_fJumpStartTime = HurdleGameSystem.Instance.CurrentTime;
        // Starting from the current height lets a mid-air jump begin a new arc from where the
        // runner is.
        this.m_fJumpStartHeight = this._position.y;
        
        this.m_jumpCount++;
        
        // The count is raised first, so 1 picks the normal jump sound and 2 or more the
        // double-jump sound.
        this.PlayJumpAudio(this.m_jumpCount);
        
        this.m_hurdleCharacterObject.OnJump(this.m_jumpCount);
    }

    /// <summary>
    /// 착지
    /// </summary>
    private void Land()
    {
        // Resetting the count makes IsJumping false and allows a new double jump.
        this.m_jumpCount = 0;

        Vector3 pos = this._position;
		pos.y = this.m_awakePosition.y;
        this._position = pos;
        
        this.m_hurdleCharacterObject.OnLand();
    }

    /// <summary>
    /// 장애물 판정
    /// </summary>
    private void JudgmentHurdle()
    {
		if (this.m_currentHurdle == null)
			return;
        
		float bonus;
		// GetScoreBonus decides pass or fail from the hurdle type, max fever, current height and
		// jump state, and gives the bonus when the hurdle is passed.
		if (HurdleDefine.GetScoreBonus(this.m_currentHurdle.hurdleType, HurdleGameSystem.Instance.IsMaxFever, this.Height, this.IsJumping, out bonus))
		{
            HurdleGameSystem.Instance.HurdlePass(this.m_currentHurdle.hurdleType, bonus, this.m_jumpCount);
		}
		else
		{
			this.Hit();
		}
    }

	/// <summary>
	/// 장애물에 맞았을때
	/// </summary>
	private void Hit()
	{
        this.m_currentHurdle.Hit();

        if(HurdleGameSystem.Instance.IsMaxFever)
        {
            // During max fever a hit still counts as a pass, with the fixed hit bonus and zero
            // jumps.
            HurdleGameSystem.Instance.HurdlePass(this.m_currentHurdle.hurdleType, HurdleDefine.GetMaxFeverHitBonus(), 0);
            this.maxFeverHitParticle.Play();
        }
        else if (!this.m_isNoDamage && HurdleGameSystem.Instance.HurdleHit())
		{
            this.NoDamage(HurdleDefine.hitNoDamageTime);
            this.hurdleTrack.Hit();
            this.PlayHitAudio();

            this.m_hurdleCharacterObject.OnHit();
		}
	}

	private void PlayFever(int fever)
	{
        this.m_currentFeverStartTime = HurdleGameSystem.Instance.CurrentTime;
        // The start scale is taken from the old fever level before m_currentFever is overwritten,
        // so the blend starts where the runner currently is.
        this.m_currentFeverStartScale = HurdleDefine.GetPlayerScale(this.m_currentFever);

		this.m_currentFever = fever;
	}

	private void NoDamage(float time)
	{
        this.animationObject.Play(this.noDamageAnimation);

        this.m_isNoDamage = true;
        this.m_fNoDamageEndTime = HurdleGameSystem.Instance.CurrentTime + time;
	}

    #region AUDIO
    private void PlayJumpAudio(int jumpCount)
    {
        AudioClip[] audioClips = jumpCount > 1 ? this.doubleJumpAudioClips : this.jumpAudioClips;

        this.PlayRandomAudioClip(audioClips);
    }

    public void PlayHitAudio()
    {
        this.PlayRandomAudioClip(this.hitAudioClips);
    }

    /// <summary>
    /// Picks one clip uniformly; the integer Random.Range excludes its upper bound. A null or empty
    /// array plays nothing.
    /// </summary>
    public void PlayRandomAudioClip(AudioClip[] audioClips)
    {
        if (audioClips == null)
            return;

        if (audioClips.Length == 0)
            return;

        AudioManager.Instance.PlayAudioClip(audioClips[Random.Range(0, audioClips.Length)]);
    }

    #endregion

    private bool IsHit
    {
        // Jump input is blocked while this end time is ahead of the current game time.
        get { return (this.m_fHitEndTime > HurdleGameSystem.Instance.CurrentTime); }
    }

    private bool IsJumping
    {
        get { return this.m_jumpCount > 0; }
    }

    private float JumpDurationTime
    {
        get { return HurdleGameSystem.Instance.CurrentTime - this.m_fJumpStartTime; }
    }

    private float Height
    {
        // Local height, which GetScoreBonus uses to decide whether the runner clears the hurdle.
        get { return this._localPosition.y; }
    }
}
