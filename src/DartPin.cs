/*
 * Moves one dart from rest to a pinned stop. The rigidbody stays frozen until Shot applies force
 * and torque and restores the constraints it had before freezing. While the dart flies, each
 * FixedUpdate sweeps a ray along the path moved since the last step, and the first hit not tagged
 * ball, item, hurdle or item_coin pins the dart there; coins crossed on the way are hit and passed
 * through. Reset readies the dart for another throw and runs Awake and Start itself, so a pin that
 * was never active is still set up. Effects and sounds go to a DartPinEquipment, loaded from an
 * asset bundle unless a subclass supplies one.
 */
using UnityEngine;
using static LuckySystem;

public class DartPin : MonoBehaviourObject
{
    public const string shadow_resource_name = "shadow";

    private bool m_isAwake = false;
    private bool m_isStart = false;

    /// <summary>
    /// Applied whenever the dart rests: on Awake, Reset and StopFly.
    /// </summary>
    private const RigidbodyConstraints m_rigidbodyConstraints = RigidbodyConstraints.FreezeAll;
    private RigidbodyConstraints m_arrowStartRigidbodyConstraints;

    private Vector3 m_lastPosition;

    private bool m_isFly = false;
    private bool m_isDone = false;
    /// <summary>
    /// Zero means no timeout is pending; Shot sets it to the current time plus flyTime, and Stop
    /// and Reset clear it.
    /// </summary>
    private float m_fDeactiveTime = 0.0f;

    protected DartPinEquipment m_dartPinEquipment;

    public float angle = 10.0f;
    public float flyTime = 3.0f;
    public Vector3 flyTorque = new Vector3(0.0f, 0.0f, 100.0f);

    protected LuckyType m_luckyType = LuckyType.None;

    #region MonoBehaviour
    private void Awake()
    {
        if( false == m_isAwake)
        {
            // Captured before freezing so Shot can hand back the constraints the rigidbody was set
            // up with.
            m_arrowStartRigidbodyConstraints = _rigidbody.constraints;
            _rigidbody.constraints = m_rigidbodyConstraints;
            m_lastPosition = _transform.position;
            m_isAwake = true;
        }
    }

    // Use this for initialization
    private void Start()
    {
        if (m_isStart)
        {
            return;
        }

        OnInitEquipment();

        m_isStart = true;
    }

    protected virtual void OnInitEquipment()
    {
        InitEquipment();
    }

    private void FixedUpdate()
    {
        if (m_isFly)
        {
            Vector3 curPosition = _transform.position;

            // Sweeping the whole segment from the previous step catches thin surfaces the dart
            // could cross between two physics steps.
            Ray ray = new Ray(m_lastPosition, curPosition - m_lastPosition);

            float dis = Vector3.Distance(m_lastPosition, curPosition);
            // RaycastAll gives no order, so hits are sorted by distance and the nearest one that is
            // not skipped sets the stop point.
            RaycastHit[] hits = Physics.RaycastAll(ray, dis);
            System.Array.Sort(hits, (a, b) => a.distance.CompareTo(b.distance));

            foreach (RaycastHit hit in hits)
            {
                if (hit.collider != null)
                {
                    // These tags never stop the dart; the loop moves on to the next, farther hit.
                    if (hit.collider.CompareTag("ball"))
                    {
                        continue;
                    }
                    else if (hit.collider.CompareTag("item"))
                    {
                        continue;
                    }
                    else if (hit.collider.CompareTag("hurdle"))
                    {
                        continue;
                    }
                    else if (hit.collider.CompareTag("item_coin"))
                    {
                        // A coin is hit but does not end the flight.
                        IngameItemCoin coin = hit.collider.GetComponent<IngameItemCoin>();
                        coin.Hit();
                        continue;
                    }
                }

                // Any other hit, untagged ones included, becomes the stop point, and the break
                // makes farther hits ignored.
                StopFly(hit.point);
                break;
            }

            // Updated only while flying; Reset sets it again before the next throw.
            m_lastPosition = curPosition;
        }
        else if (m_fDeactiveTime > 0.0f && m_fDeactiveTime < TimeHelper.time)
        {
            // The timeout is checked only after the flight has ended, so a landed dart is hidden
            // once TimeHelper.time passes shot time plus flyTime; Stop zeroes the timer so this
            // fires once.
            Stop();
        }

        // While the dart is neither flying nor landed, a press is passed on so the equipment can
        // show its touch effect.
        if (false == IsProcess && InputHelper.IsPressed)
        {
            m_dartPinEquipment.OnTouch();
        }
    }
    #endregion

    private void InitEquipment()
    {
        // With no current equipment the default dart asset is used.
        Equipment equipment = EquipmentManager.Instance.GetCurrentGameEquipment();

        string path;

        if (equipment == null)
        {
            path = EquipmentResources.Instance.GetDefaultAssetFullPath(CommonDefine.Game.Dart);
        }
        else
        {
            path = EquipmentResources.Instance.GetAssetFullPath(equipment.EquipmentInfoData.AssetID);
        }

        // Runs once per pin, since Start is guarded by m_isStart.
        AssetBundle ab = AssetBundle.LoadFromFile(path);
        GameObject objPf = (GameObject)GameObject.Instantiate(ab.LoadAsset("dart"));
        // Setting Transform.parent keeps the world position, so the prefab's local offset is read
        // first and reapplied under this dart.
        Vector3 pos = objPf.transform.localPosition;
        objPf.transform.parent = _transform;
        objPf.transform.localPosition = pos;

        m_dartPinEquipment = objPf.GetComponent<DartPinEquipment>();

        // Unload(false) frees the bundle but keeps the instance made from it.
        ab.Unload(false);
    }

    /// <summary>
    /// 활 초기화.
    /// </summary>
    public void Reset(Vector3 position)
    {
        if (!m_isAwake)
        {
            Awake();
        }

        if (!m_isStart)
        {
            Start();
        }

        // Re-freezes the body, places it, clears both flags and re-enables the collider that
        // TargetHit turned off.
        _rigidbody.constraints = m_rigidbodyConstraints;
        // The last position equals the start, so the first sweep after Shot begins here.
        m_lastPosition = (_transform.position = position);
        m_isFly = false;
        m_isDone = false;
        _collider.enabled = true;
        m_fDeactiveTime = 0.0f;

        SetActive(true);

        m_dartPinEquipment.OnStart();
    }

    /// <summary>
    /// 사라지게 합니다.
    /// </summary>
    public void Stop()
    {
        m_fDeactiveTime = 0.0f;
        SetActive(false);
    }

    public void Shot(Vector3 force)
    {
        if (!m_isAwake)
        {
            Awake();
        }

        _rigidbody.AddForce(force);
        _rigidbody.AddTorque(flyTorque);
        _rigidbody.constraints = m_arrowStartRigidbodyConstraints;
        m_fDeactiveTime = TimeHelper.time + flyTime;
        m_isFly = true;

        m_dartPinEquipment.OnFly();
    }

    public void TargetHit()
    {
        // With the collider off, the target trigger cannot fire again for this dart until Reset.
        _collider.enabled = false;
    }

    private void StopFly(Vector3 stopPoint)
    {
        // Snaps the dart to the ray hit and freezes it there; IsDone stays true until Reset.
        _transform.position = stopPoint;
        _rigidbody.constraints = m_rigidbodyConstraints;

        m_isFly = false;
        m_isDone = true;

        m_dartPinEquipment.OnCollision();
    }

    public bool IsDone
    {
        get
        {
            return m_isDone;
        }
    }

    public bool IsFlying
    {
        get
        {
            return m_isFly;
        }
    }

    /// <summary>
    /// True from Shot until the next Reset, which blocks new picks in DartPlayer and touch
    /// forwarding here.
    /// </summary>
    public bool IsProcess
    {
        get
        {
            return m_isDone || m_isFly;
        }
    }

    /// <summary>
    /// None unless a DartPinLucky sets it.
    /// </summary>
    public LuckyType luckyPinType
    {
        get
        {
            return m_luckyType;
        }
    }
}
