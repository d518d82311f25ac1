/*
 * One tappable note target. Pressing its sprite reports its index to FigureNoteManager. While the
 * note is started, its line sprite shrinks toward the note's just time, measured against
 * FigureGameSystem.bgaPcm. FigureUI drives its state and its next, first and lucky looks through
 * its public methods.
 */
using UnityEngine;

public class FigureUIHitPos : MonoBehaviour {

    public UISprite sprite;
    public UISprite lineSprite;
    public ParticleSystem hitParticle;
    public GameObject luckyTime;

    readonly Color SPRITELINE_COLOR_FIRST = new Color(253.0f / 255.0f, 245.0f / 255.0f, 17.0f / 255.0f);
    readonly string SPRITE_FIRST = "Ingame_FigureNote";
    /// <summary>
    /// Line colour for a waiting note: white at alpha 128/255, about half transparent.
    /// </summary>
    readonly Color SPRITELINE_COLOR_NEXT = new Color(1, 1, 1, 128.0f / 255.0f);
    readonly string SPRITE_NEXT = "Ingame_FigureNote2";

    readonly Color SPRITELINE_COLOR_LUCKY = new Color(253.0f / 255.0f, 245.0f / 255.0f, 17.0f / 255.0f);
    readonly string SPRITE_LUCKY_TYPE_A = "Ingame_FigureNoteLucky1";
    readonly string SPRITE_LUCKY_TYPE_B = "Ingame_FigureNoteLucky2";

    Transform m_lineSpriteTrans = null;

    /// <summary>
    /// Set by Init. OnPress reports it, so a press before Init reports 0.
    /// </summary>
    int m_iIndex;

    int m_iSpawnPcm;
    int m_iJustPcm;
    int m_iJustEndPcm;

    bool m_bStart;

    public bool isPlay
    {
        get { return m_bStart; }
    }

    // Use this for initialization
    void Awake () {

        m_lineSpriteTrans = lineSprite.transform;

        m_iJustPcm = 0;
        m_iSpawnPcm = 0;
        m_iJustEndPcm = 0;

        m_bStart = false;
        UIEventListener.Get(this.sprite.gameObject).onPress = OnPress;
    }

    // Use this for initialization
    void Start () {

    }

    void OnDisable()
    {
        // Disabling the object also hides the lucky marker, so DisableNote and DisableNoteAll
        // clear it.
        Hide();
    }


    void Hide()
    {
        luckyTime.SetActive(false);
    }
	
	// Update is called once per frame
	void Update () {
	    if(true == m_bStart)
        {
            // Scale is 1 plus the fraction of the approach still remaining. It is 2 at the spawn
            // pcm, 1.5 halfway and 1 at the just time, and it stays 1 after the just time.
            int range = (m_iJustPcm - m_iSpawnPcm);
            int minus = (m_iJustPcm - FigureGameSystem.Instance.bgaPcm);
            if (0 > minus)
            {
                m_lineSpriteTrans.localScale = Vector3.one;
            }
            else
            {
                float scaleValue = ((float)minus / (float)range) + 1.0f;
                m_lineSpriteTrans.localScale = Vector3.one * scaleValue;
            }
        }
	}

    public void Init(int iIndex)
    {
        m_iIndex = iIndex;
        lineSprite.color = SPRITELINE_COLOR_NEXT;
        sprite.spriteName = SPRITE_NEXT;
    }

    public void StartNote(int iSpawnPcm, int iJustPcm, int iJustEndPcm)
    {
        m_iSpawnPcm = iSpawnPcm;
        m_iJustPcm = iJustPcm;
        m_iJustEndPcm = iJustEndPcm;
        m_bStart = true;

        m_lineSpriteTrans.gameObject.SetActive(true);
    }

    public void Stop()
    {
        m_bStart = false;
    }

    public void Hit()
    {
        hitParticle.transform.localPosition = this.transform.localPosition;
        hitParticle.Play();
        m_bStart = false;
        luckyTime.SetActive(false);
    }

    public void OnShow(bool isShow)
    {
        sprite.enabled = isShow;
        lineSprite.enabled = isShow;
        // Showing also restarts the scaling with the last StartNote times; hiding stops it.
        this.m_bStart = isShow;

        this.luckyTime.SetActive(false);
    }

    /// <summary>
    /// Marks this as the next note to hit with a yellow line. A lucky type adds the lucky marker
    /// and the A or B sprite, where any type other than None or TypeA gets B; otherwise the plain
    /// first sprite is used.
    /// </summary>
    public void SetFirst(LuckySystem.LuckyType luckyType)
    {
        float alpha = lineSprite.color.a;
        if (LuckySystem.LuckyType.None != luckyType)
        {
            luckyTime.SetActive(true);
            lineSprite.color = SPRITELINE_COLOR_FIRST;
            if (LuckySystem.LuckyType.TypeA == luckyType)
            {
                sprite.spriteName = SPRITE_LUCKY_TYPE_A;
            }
            else
            {
                sprite.spriteName = SPRITE_LUCKY_TYPE_B;
            }
            
        }
        else 
        {
            luckyTime.SetActive(false);
            lineSprite.color = SPRITELINE_COLOR_FIRST;
            sprite.spriteName = SPRITE_FIRST;
        }
    }

    void OnPress(GameObject go, bool bPress)
    {
        // Only the press-down counts; the release is ignored.
        if(true == bPress)
        {
            FigureNoteManager.Instance.OnNoteTouch(m_iIndex);
        }
    }

    public void PlayBitAnimation()
    {
        sprite.GetComponent<Animation>().Play();
    }

}
