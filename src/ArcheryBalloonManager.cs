/*
 * Runs the bonus props in front of the target. When the game system raises the coin-bonus flag,
 * nine coins are placed on three curves toward target points 3 to 5, sway while shown, and are
 * stopped after ten seconds. When max fever turns on, a looping coroutine keeps the balloons
 * floating at a random offset from targetTransform. A new wave spawns 1.5 s after all balloons are
 * gone, and no wave spawns while coins are out. m_prevType links the two: coins set it to COIN
 * until HideCoins sets it back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ArcheryBalloonManager : MonoBehaviour
{
    public ArcheryTarget archeryTarget;
    public Transform startTransform;
    public Transform targetTransform;

    private List<ArcheryBalloon> m_balloons = new List<ArcheryBalloon>();
    private Bezier3 curve = new Bezier3();
    /// <summary>
    /// Offset of each balloon from targetTransform, recomputed each wave; allocated only when
    /// balloons exist.
    /// </summary>
    private Vector3[] m_offset;

    // coin data
    private IngameItemCoin[] m_coins;    
    private float m_coinAngle;
    private bool m_prevFever;
    private bool m_isCoroutineCoin = false;
    /// <summary>
    /// Defaults to BALLOON; COIN blocks balloon waves and hides active balloons.
    /// </summary>
    private ObjectType m_prevType;
        
    // object type
    private enum ObjectType
    {
        BALLOON = 0,
        COIN
    }

    void Awake()
    {
        ArcheryBalloon[] childObj = GetComponentsInChildren<ArcheryBalloon>();

        foreach (ArcheryBalloon child in childObj)
        {
            child.SetActive(false);
            m_balloons.Add(child);
        }

        if (m_balloons.Count > 0)
        {
            m_offset = new Vector3[m_balloons.Count];
        }

        // coin init
        m_coins = GetComponentsInChildren<IngameItemCoin>();

        foreach (IngameItemCoin coin in m_coins)
        {
            coin._transform.localScale = Vector3.one;
            coin.Stop();
        }
    }

    /// <summary>
    /// Reading the current fever state here means a fever already on at start does not launch
    /// SetBalloon; only a later change does.
    /// </summary>
    void Start()
    {
        m_coinAngle = 0.0f;
        m_prevFever = ArcheryGameSystem.Instance.IsMaxFever;
    }

    /// <summary>
    /// 보너스모드( 코인 or 풍선 ) 상태 체크.
    /// </summary>
    void Update()
    {
        // bonus type : coin
        if (ArcheryGameSystem.Instance.IsCoinBonus)
        {
            m_prevType = ObjectType.COIN;
            // Index over all nine coins, so at least nine coins and six target points are
            // required.
            int k = 0;
            // Spreads the three coin columns 0.5 apart in x.
            float[] tmp = { -0.5f, 0.0f, 0.5f };

            // coin object 
            for (int c = 0; c < 3; c++)
            {
                Vector3 start = startTransform.position;
                Vector3 end = archeryTarget.Points[3 + c].pos;
                end.x += tmp[c];
                // Start takes the end's x, so each curve lies in one vertical plane.
                start.x = end.x;

                Vector3 middle = start + (end - start) * 0.5f + Vector3.up * 1.0f;
                curve.Set(start, middle, end);

                for (int i = 0; i < 3; i++)
                {
                    m_coins[k].Play();
                    // The three coins of a column sit at t = 0.95, 0.75 and 0.55, near the target
                    // end.
                    m_coins[k].transform.position = curve.GetVec3(0.95f - 0.2f * i);
                    ++k;
                }
            }

            StartCoroutine("HideCoins");
            // Clearing the flag makes each raise place the coins once.
            ArcheryGameSystem.Instance.IsCoinBonus = false;
        }

        if (m_prevType == ObjectType.COIN && m_isCoroutineCoin)
        {
            // Sways each coin up to 15 degrees about up; at 2 radians per second, one full swing
            // takes about 3.14 s.
            m_coinAngle += ArcheryTimer.Instance.DeltaTime * 2.0f;

            if (m_coinAngle > Mathf.PI * 2.0f)
            {
                m_coinAngle -= Mathf.PI * 2.0f;
            }

            for (int c = 0; c < m_coins.Length; c++)
            {
                m_coins[c]._rotation = Quaternion.AngleAxis(15.0f * Mathf.Sin(m_coinAngle), Vector3.up);
            }
        }
        else
        {
            m_coinAngle = 0.0f;
        }
        
        // fever mode check
        if (m_prevFever != ArcheryGameSystem.Instance.IsMaxFever)
        {
            // SetBalloon runs only while max fever lasts. Stopping it by name leaves any shown
            // balloons where they are.
            bool predicate = ArcheryGameSystem.Instance.IsMaxFever;

            if (predicate)
            {
                StartCoroutine("SetBalloon");
            }
            else
            {
                StopCoroutine("SetBalloon");
            }

            m_prevFever = predicate;
        }
    }

    /// <summary>
    /// 일정 시간(10초) 이후 코인을 비활성화.
    /// </summary>
    IEnumerator HideCoins()
    {
        m_isCoroutineCoin = true;
        
        yield return new WaitForSeconds(10.0f);

        foreach (IngameItemCoin coin in m_coins)
        {
            coin.Stop();
        }

        // Going back to BALLOON stops the sway and lets SetBalloon spawn waves again.
        m_prevType = ObjectType.BALLOON;
        m_isCoroutineCoin = false;
    }

    /// <summary>
    /// 보너스모드에서 풍선을 출력하는 Behaviour. 
    /// </summary>
    IEnumerator SetBalloon()
    {
        // The first wave appears at once; later waves wait 1.5 s after the last balloon is gone.
        bool firstLoop = true;

        while (true)
        {
            bool clear = true;

            // balloas's active value check
            foreach (ArcheryBalloon balloon in m_balloons)
            {
                if (balloon.gameObject.activeSelf)
                {
                    clear = false;
                    break;
                }
            }

            // wait destroy coin item
            if (m_prevType == ObjectType.COIN)
            {
                clear = false;
            }

            if (clear)
            {
                if (!firstLoop)
                {
                    yield return new WaitForSeconds(1.5f);
                }

                firstLoop = false;

                // reactive balloon object
                foreach (ArcheryBalloon balloon in m_balloons)
                {
                    balloon.SetActive(true);
                }

                // Random direction in the x/y plane, scaled by targetArea[0], shared by the whole
                // wave.
                Vector3 direction = Quaternion.AngleAxis(UnityEngine.Random.Range(-180.0f, 180.0f), Vector3.forward) * Vector3.up * (float)ArcheryDefine.targetArea[0];
                Vector3 start = startTransform.position;
                Vector3 end = targetTransform.position;
                start.x = end.x;

                Vector3 middle = start + (end - start) * 0.5f + Vector3.up * 1.0f;
                curve.Set(start, middle, end);

                // update new trajectory data
                for (int c = 0; c < m_offset.Length; c++)
                {
                    // Each offset is the balloon's curve point relative to the target end plus the
                    // shared direction; balloon 0 uses t 0.95 and balloon 2 uses t 0.55.
                    m_offset[c] = curve.GetVec3(0.95f - 0.2f * c) - end + direction;
                }
            }
            else if (targetTransform != null)
            {
                // Each frame, active balloons follow targetTransform by their offsets. While coins
                // are out they are hidden through SetActive instead of Hit, so no balloon hit is
                // counted.
                for (int i = 0; i < m_balloons.Count; i++)
                {
                    if (m_balloons[i]._activeSelf)
                    {
                        if (m_prevType == ObjectType.COIN)
                        {
                            m_balloons[i].SetActive(false);
                        }
                        else
                        {
                            m_balloons[i]._position = targetTransform.position + m_offset[i];
                        }
                    }
                }
            }

            // Yields one frame per loop; only StopCoroutine in Update ends the loop.
            yield return null;
        }
    }
}
