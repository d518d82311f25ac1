/*
 * Drives one reusable arrow through a hold, flight and stop cycle. StartObject readies the model,
 * shadow and trail, using the max-fever look when the game system reports max fever. Holding
 * places the arrow from a matrix, and Shooting builds a curve from there to the aimed point.
 * FixedUpdate steps along that curve, rolls the model and ray-casts each step's segment.
 * GetCollision then scores board hits, breaks balloons, collects items or stops on the floor, and
 * any collider hit starts StopObject, which hides the arrow a second later. Update fades the trail
 * and shakes a stuck arrow. Start can swap in a model from an asset bundle.
 */
using System;
using System.Collections;
using UnityEngine;

public class ArcheryArrow : MonoBehaviourObject
{
    /// <summary>
    /// Says which end of the model sits on this transform's origin; SetPivotArrow uses the value as
    /// an index into pivot.
    /// </summary>
    public enum PivotType
    {
        NONE = -1,
        HEAD = 0,
        TAIL
    }

    /// <summary>
    /// HOLD while aimed, FLY while FixedUpdate moves it along the curve, STOP once GetCollision
    /// hits a board or the floor; balloons and items never stop it.
    /// </summary>
    public enum State
    {
        NONE = -1,
        HOLD = 0,
        FLY,
        STOP
    }

    public TrailRenderer trail;
    /// <summary>
    /// Index 0 plays on a normal board hit and index 1 on a max-fever hit; neither plays unless the
    /// array holds at least two entries.
    /// </summary>
    public ParticleSystem[] particle;
    public GameObject shadow;
    public GameObject shadow2;

    /// <summary>
    /// Index 1 plays for zone 1 of a board hit and index 0 for every other board hit.
    /// </summary>
    public AudioClip[] hitAudio;
    /// <summary>
    /// Index 1 plays for zone 1 and index 0 for zone 2; other zones play no crow clip.
    /// </summary>
    public AudioClip[] crowAudio;
    public AudioClip missAudio;

    /// <summary>
    /// Indexed by PivotType. Each entry's local position, negated, becomes the model's offset, and
    /// the x/z length of pivot[0] is how far the transform moves when the pivot end changes.
    /// </summary>
    public Transform[] pivot;
    /// <summary>
    /// Index 0 for normal shots, index 1 under max fever.
    /// </summary>
    public Material[] trailMaterial;
    public Material arrowFeverMaterial;
    /// <summary>
    /// Renderer material instance taken from the wing, or from the bundle model once one is loaded;
    /// non-fever shots restore it and OnDestroy destroys it.
    /// </summary>
    Material m_arrowDefaultMaterial;

    /// <summary>
    /// Starts at NONE, so the first SetPivotArrow call always places the model but moves the
    /// transform by nothing.
    /// </summary>
    private PivotType m_prevPivot = PivotType.NONE;
    private State m_state = State.NONE;
    private GameObject m_resource;
    protected GameObject m_arrowWing = null;
    private Transform m_parent;

    private Bezier3 m_bezier = new Bezier3();
    private Vector3 m_direction;
    private Vector3 m_prevPosition;
    private Vector3 m_prevDirection;
    private Quaternion m_initRotation;
    private Quaternion m_prevRotation;
    /// <summary>
    /// Curve parameter t. It keeps rising past 1 while flying, so EndLine stays true after the
    /// curve end.
    /// </summary>
    private float m_timeStep;
    private float m_rollingAngle;
    private float m_rollingSpeed;
    private float m_trailAlpha;
    /// <summary>
    /// Grace time of 0.1 s after the curve end before a miss is reported.
    /// </summary>
    private float m_missTime;

    /// <summary>
    /// These guards make Awake and Start run once, even when StartObject calls them before Unity
    /// does.
    /// </summary>
    private bool m_isAwake = false;
    private bool m_isStart = false;

    /// <summary>
    /// Set to m_maxShakeIntenity on a board or floor hit and decayed in Update.
    /// </summary>
    private float m_shakeIntenity;
    private float m_maxShakeIntenity = 60.0f;

    /// <summary>
    /// True while StopObject is waiting. StartObject uses it to cancel a pending hide, and
    /// GetCollision uses it to avoid starting a second one.
    /// </summary>
    private bool m_isCoroutine = false;

    private bool m_isCollision = false;

    protected LuckySystem.LuckyType m_luckyType = LuckySystem.LuckyType.None;

    // archery equipment
    private bool m_isAssetBundle = false;
    /// <summary>
    /// Component on the asset-bundle model; stays null when no bundle loaded.
    /// </summary>
    protected ArcheryEquipment m_archeryEquipment = null;

    /// <summary>
    /// False before Awake has found the model.
    /// </summary>
    public bool IsShow { get { return (m_resource != null) ? m_resource.activeSelf : false; } }
    public int PreviousPivot { get { return (int)m_prevPivot; } }
    public State CurrentState { get { return m_state; } }
    public Quaternion PrevRotation { get { return m_prevRotation; } }
    /// <summary>
    /// EndLine is true at t &gt;= 1 and MiddleLine at t &gt;= 0.5.
    /// </summary>
    public bool EndLine { get { return (m_timeStep >= 1.0f) ? true : false; } }
    public bool MiddleLine { get { return (m_timeStep >= 0.5f) ? true : false; } }
    public bool IsCollision { get { return m_isCollision; } }
    public LuckySystem.LuckyType luckyType { get { return m_luckyType; } }
    public bool IsAssetBundle { get { return m_isAssetBundle; } }

    /// <summary>
    /// Finds the children "ArrowResource" and "arrow_wing" by name, so renaming them in the prefab
    /// makes these lookups fail.
    /// </summary>
    void Awake()
    {
        if (!m_isAwake)
        {
            m_parent = transform.parent;
            m_resource = transform.Find("ArrowResource").gameObject;
            m_arrowWing = m_resource.transform.Find("arrow_wing").gameObject;

            // Reading material gives this renderer its own instance, so the queue change and later
            // swaps touch only this arrow; 3000 is Unity's transparent queue.
            m_arrowWing.GetComponent<Renderer>().material.renderQueue = 3000;
            m_arrowDefaultMaterial = m_arrowWing.GetComponent<Renderer>().material;
            m_resource.SetActive(false);

            shadow2.SetActive(false);
            shadow.SetActive(false);

            // Rest rotation that StartObject restores after the flight's roll has changed it.
            m_initRotation = m_resource.transform.localRotation;
            m_direction = Vector3.forward;

            SetPivotArrow(PivotType.TAIL);

            m_isAwake = true;
        }
    }

    /// <summary>
    /// Equipment loads once, here or through StartObject.
    /// </summary>
    void Start()
    {        
        if (!m_isStart)
        {
            OnInitEquipment();
            m_isStart = true;
        }
    }

    void OnDestroy()
    {
        if (m_arrowDefaultMaterial != null)
        {
            DestroyImmediate(m_arrowDefaultMaterial);
        }
    }

    /// <summary>
    /// Does nothing unless the arrow is flying.
    /// </summary>
    void FixedUpdate()
    {
        if (m_state == State.FLY)
        {
            // At 1.5 per second, t goes from 0 to 1 in about 0.67 s; with a 0.02 s step, t rises
            // by 0.03 each step.
            m_timeStep += ArcheryTimer.Instance.FixedDeltaTime * 1.5f;
            _position = m_bezier.GetVec3(m_timeStep);
            m_direction = (_position - m_prevPosition).normalized;

            // 포물선 끝에 도달했을 때 화살의 방향이 없는 현상 제어
            if (m_direction.magnitude == 0)
            {
                m_direction = m_prevDirection;
            }

            // Turns toward the travel direction by at most 90 degrees per second, so the arrow
            // tilts gradually instead of snapping to the curve tangent.
            _rotation = Quaternion.RotateTowards(m_prevRotation, Quaternion.LookRotation(m_direction), 90.0f * ArcheryTimer.Instance.FixedDeltaTime);

            m_prevDirection = m_direction;
            m_prevRotation = _rotation;
            // The model's local rotation is rebuilt every step: a 90 degree tilt about x, then the
            // roll about its own up axis, converted from radians.
            m_resource.transform.localRotation = Quaternion.AngleAxis(90.0f, Vector3.right);
            m_resource.transform.localRotation *= Quaternion.AngleAxis(m_rollingAngle * Mathf.Rad2Deg, Vector3.up);
            m_rollingAngle += ArcheryTimer.Instance.FixedDeltaTime * m_rollingSpeed;

            if (m_rollingAngle > Mathf.PI * 2.0f)
            {
                m_rollingAngle -= Mathf.PI * 2.0f;
            }

            // A zero step length would give an empty ray, so 0.01 keeps the cast probing ahead.
            float distance = Vector3.Distance(_position, m_prevPosition);

            if (distance == 0)
            {
                distance = 0.01f;
            }

            Ray ray = new Ray(m_prevPosition, m_direction);
            // Casts along the segment just travelled, so colliders lying between two samples are
            // still found.
            RaycastHit[] hit = Physics.RaycastAll(ray, distance);
            // RaycastAll returns hits in no set order. Sorting makes the nearest hit come first,
            // and once a board or floor hit sets STOP, farther colliders on the segment are
            // ignored.
            System.Array.Sort(hit, (a, b) => a.distance.CompareTo(b.distance));

            foreach (RaycastHit hitInfo in hit)
            {
                GetCollision(hitInfo);
                if (m_state == State.STOP)
                    break;
            }

            // Counts down only after the curve end. When it runs out, the miss is reported and the
            // clip plays; m_missTime then stays 0, so this happens once per shot.
            if (EndLine && m_missTime > 0.0f)
            {
                m_missTime -= ArcheryTimer.Instance.FixedDeltaTime;
                if (m_missTime <= 0.0f)
                {
                    m_missTime = 0.0f;
                    ArcheryGameSystem.Instance.IsMiss = true;

                    if (missAudio != null)
                    {
                        AudioManager.Instance.PlayAudioClip(missAudio);
                    }
                }
            }

            m_prevPosition = _position;            
        }
    }

    void Update()
    {
        // Falls 2 per second, so the full alpha of 1 set on a hit fades to 0 in 0.5 s.
        if (m_trailAlpha > 0.0f)
        {
            m_trailAlpha -= ArcheryTimer.Instance.DeltaTime * 2.0f;

            if (m_trailAlpha <= 0.0f)
            {
                m_trailAlpha = 0.0f;
            }

            trail.GetComponent<Renderer>().material.SetColor("_Color", new Color(1.0f, 1.0f, 1.0f, m_trailAlpha));
        }

        if (m_state == State.STOP && m_shakeIntenity > 0.0f)
        {
            // Decays by twice its value per second: from 60, a 0.016 s frame leaves about 58.1.
            // The noise term, which stays near 0.5, scales the tilt to at most about 7.5 degrees
            // either way at full intensity.
            m_shakeIntenity -= m_shakeIntenity * ArcheryTimer.Instance.DeltaTime * 2.0f;
            Quaternion shakeRot = Quaternion.AngleAxis(15.0f * (Mathf.PerlinNoise(m_shakeIntenity, m_shakeIntenity) - 0.5f) * (m_shakeIntenity / m_maxShakeIntenity), Vector3.right);
            _rotation = m_prevRotation * shakeRot;

            // Once the value is down to Epsilon, this ends the shake and restores the stored
            // rotation.
            if (m_shakeIntenity <= Mathf.Epsilon)
            {
                m_shakeIntenity = 0.0f;
                _rotation = m_prevRotation;
            }
        }
    }

    /// <summary>
    /// 오브젝트 활성화.
    /// </summary>
    public void StartObject()
    {
        // Covers an arrow that is used before Unity has called Awake or Start.
        if (!m_isAwake)
        {
            Awake();
        }

        if (!m_isStart)
        {
            Start();
        }

        // Cancels the pending one-second hide from an earlier shot, so the reused arrow is not
        // hidden during its new round.
        if (m_isCoroutine)
        {
            m_isCoroutine = false;
            StopCoroutine("StopObject");
        }

        m_isCollision = false;
        m_resource.SetActive(true);
        m_resource.transform.localRotation = m_initRotation;
        shadow.SetActive(true);
        shadow2.SetActive(false);
        trail.enabled = false;
        transform.parent = m_parent;

        m_timeStep = 0.0f;

        // Max fever gives a longer, wider-ended trail, the second trail material and the fever
        // wing material; otherwise the defaults return.
        if (ArcheryGameSystem.Instance.IsMaxFever)
        {
            trail.time = 0.7f;
            trail.endWidth = 0.1f;
            trail.startWidth = 0.15f;
            trail.GetComponent<Renderer>().material = trailMaterial[1];


            m_arrowWing.GetComponent<Renderer>().material = arrowFeverMaterial;
        }
        else
        {
            trail.time = 0.5f;
            trail.endWidth = 0.02f;
            trail.startWidth = 0.2f;
            trail.GetComponent<Renderer>().material = trailMaterial[0];

            m_arrowWing.GetComponent<Renderer>().material = m_arrowDefaultMaterial;
        }
    }

    /// <summary>
    /// The matrix's fourth column gives the position, and with translation zeroed its forward axis
    /// gives the aim. The tail pivot is set before m_direction changes, so any pivot shift uses the
    /// previous direction.
    /// </summary>
    public void Holding(Matrix4x4 matrix)
    {
        m_state = State.HOLD;
        SetPivotArrow(PivotType.TAIL);

        _position = matrix.GetColumn(3);

        matrix.SetColumn(3, Vector3.zero);
        m_direction = matrix.MultiplyVector(Vector3.forward);
        m_direction.Normalize();

        m_prevRotation = Quaternion.LookRotation(m_direction);
        _rotation = m_prevRotation;
    }

    public void Shooting(Vector3 force)
    {
        m_state = State.FLY;
        // Leaving the tail pivot moves the transform forward along the aim direction by the pivot
        // offset.
        SetPivotArrow(PivotType.HEAD);

        m_trailAlpha = 0.0f;
        // Reset per shot; the trail alpha stays 0 until a hit, while its color starts fully white.
        m_missTime = 0.1f;
        trail.enabled = true;        
        trail.GetComponent<Renderer>().material.SetColor("_Color", Color.white);
        m_prevPosition = _position;
        m_direction = (force - _position).normalized;
        m_prevDirection = m_direction;

        // Roll speed is in radians per second.
        m_rollingSpeed = UnityEngine.Random.Range(5.0f, 15.0f);
        m_rollingAngle = 0.0f;

        // Control point halfway to the target and one unit up; from (0,1,0) to (0,1,20) it is
        // (0,2,10).
        Vector3 middle = _position + (force - _position) * 0.5f + Vector3.up * 1.0f;
        m_bezier.Set(_position, middle, force);
    }

    /// <summary>
    /// Waits one second, then hides the model, shadows and trail and reparents the arrow. It runs
    /// by name, so StartObject can stop it.
    /// </summary>
    private IEnumerator StopObject()
    {
        m_isCoroutine = true;
        yield return new WaitForSeconds(1f);
        transform.parent = m_parent;
        m_resource.SetActive(false);
        shadow.SetActive(false);
        shadow2.SetActive(false);
        trail.enabled = false;
        m_isCoroutine = false;
    }

    /// <summary>
    /// Offsets the model so the chosen end sits on the origin, then moves the transform along
    /// m_direction by pivot[0]'s x/z length: backward when leaving HEAD, forward when leaving TAIL,
    /// and not at all from NONE.
    /// </summary>
    private void SetPivotArrow(PivotType current)
    {
        if (m_prevPivot == current || m_resource == null)
        {
            return;
        }

        m_resource.transform.parent = transform;
        m_resource.transform.localPosition = -pivot[(int)current].localPosition;
        Vector3 offset = pivot[0].localPosition;
        offset.y = 0.0f;

        if (m_prevPivot == 0)
        {
            this.transform.position -= m_direction * offset.magnitude;
        }
        else if (m_prevPivot == PivotType.TAIL)
        {
            this.transform.position += m_direction * offset.magnitude;
        }


        m_prevPivot = current;
    }

    /// <summary>
    /// Maps the tag to a type: 1 or 2 for boards, 3 for the floor, -1 for balloons and items, which
    /// are hit while the arrow flies on, and 0 for anything else.
    /// </summary>
    private void GetCollision(RaycastHit hitInfo)
    {
        if (hitInfo.collider != null)
        {
            int type = 0;

            if (hitInfo.collider.CompareTag("soccer_target1"))  // 보드판
            {
                type = 1;
            }
            else if (hitInfo.collider.CompareTag("soccer_target2"))  // 보드판 (피버)
            {
                type = 2;
            }
            else if (hitInfo.collider.CompareTag("bottom"))          // 바닥 판정
            {
                type = 3;
            }
            else if (hitInfo.collider.CompareTag("hurdle"))   // 풍선 (장애물)
            {
                type = -1;

                ArcheryBalloon hurdle = hitInfo.collider.gameObject.GetComponent<ArcheryBalloon>();

                if (hurdle.gameObject.activeSelf)
                {
                    hurdle.Hit();
                }
            }
            else if (hitInfo.collider.CompareTag("item"))   // 기타 아이템
            {
                type = -1;

                Transform parentTr = hitInfo.collider.transform.parent;
                ArcheryItemBox itemBox = parentTr.GetComponent<ArcheryItemBox>();

                if (itemBox.gameObject.activeSelf)
                {
                    itemBox.Hit();
                }
            }
            else if (hitInfo.collider.CompareTag("item_coin"))   // 코인 아이템
            {
                type = -1;

                IngameItemCoin itemCoin = hitInfo.collider.gameObject.GetComponent<IngameItemCoin>();

                if (itemCoin.gameObject.activeSelf)
                {
                    itemCoin.Hit();
                }
            }

            // A stop makes FixedUpdate's hit loop break, starts the trail fade from full and
            // begins Update's shake at its maximum.
            if (type > 0)
            {
                m_state = State.STOP;
                m_trailAlpha = 1.0f;
                m_isCollision = true;
                m_shakeIntenity = m_maxShakeIntenity;
                _position = hitInfo.point;
            }

            // Only boards move the shadow onto the surface and play particles, target hits and
            // clips.
            if (type == 1 || type == 2)
            {
                shadow2.transform.position = _position + hitInfo.normal * 0.1f;
                shadow2.SetActive(true);
                shadow.SetActive(false);

                if (particle.Length > 1)
                {
                    if (ArcheryGameSystem.Instance.IsMaxFever)
                    {
                        particle[1].transform.position = hitInfo.point + hitInfo.normal * 0.1f;
                        particle[1].Play();
                    }
                    else
                    {
                        particle[0].transform.position = hitInfo.point + hitInfo.normal * 0.1f;
                        particle[0].Play();
                    }
                }

                // Zone number returned by the target's Hit: 1 sets the perfect gold flag, 2 sets
                // the gold flag, and any other value only plays the plain hit clip.
                int zoneType = 0;

                if (type == 1)      // 일반적인 보드판
                {
                    ArcheryTarget target = hitInfo.collider.gameObject.GetComponent<ArcheryTarget>();

                    if (target != null)
                    {
                        zoneType = (int)target.Hit(this);
                    }
                }
                else if (type == 2) // 피버타임 보드판
                {
                    ArcheryFeverTarget target = hitInfo.collider.gameObject.GetComponent<ArcheryFeverTarget>();

                    if (target != null)
                    {
                        zoneType = (int)target.Hit(this);
                    }
                }
                
                if (zoneType == 1)
                {
                    ArcheryGameSystem.Instance.IsPerfectGoldZone = true;
                    AudioManager.Instance.PlayAudioClip(hitAudio[1]);
                }
                else if (zoneType == 2)
                {
                    ArcheryGameSystem.Instance.IsGoldZone = true;
                    AudioManager.Instance.PlayAudioClip(hitAudio[0]);
                }
                else
                {
                    AudioManager.Instance.PlayAudioClip(hitAudio[0]);
                }

                // crow
                if (zoneType == 1)
                {
                    AudioManager.Instance.PlayAudioClip(crowAudio[1]);
                }
                else if (zoneType == 2)
                {
                    AudioManager.Instance.PlayAudioClip(crowAudio[0]);
                }
            }

            // Started on the first collider hit, items included, so the arrow hides one second after it.
            if (!m_isCoroutine)
            {
                StartCoroutine("StopObject");
            }
        }
    }

    /// <summary>
    /// Overridable hook that Start calls once.
    /// </summary>
    protected virtual void OnInitEquipment()
    {
        InitEquipment();
    }

    /// <summary>
    /// Does nothing once a bundle model has loaded. Otherwise it takes the asset path of the
    /// server's current equipment entry at index 13 and loads the bundle from that file.
    /// </summary>
    private void InitEquipment()
    {
        if (m_isAssetBundle)
        {
            return;
        }

        Equipment currClothes = EquipmentManager.Instance.GetCurrentGameEquipment();        // 의상 프리팹 리소스
        CSApi.Equipment serverClothes = CSApi.Instance.GetCurrentInfo().currentEquip[13];  // 서버로부터 받아온 의상 데이터                 
        string assetbundlePath = EquipmentResources.Instance.GetAssetFullPath(serverClothes.spriteID);
        AssetBundle assetBundle = AssetBundle.LoadFromFile(assetbundlePath);
        GameObject go;

        // load asset-bundle : archery
        if (assetBundle != null)
        {
            // The bundle's "arrow" model takes the wing's place, turned 180 degrees about up and
            // in the same render queue. From then on it serves as the wing and as the default
            // material.
            go = Instantiate(assetBundle.LoadAsset("arrow")) as GameObject;
            go.transform.parent = m_resource.transform;
            
            go.transform.localPosition = m_arrowWing.transform.localPosition;
            go.transform.localRotation = m_arrowWing.transform.localRotation * Quaternion.AngleAxis(180.0f, Vector3.up);
            go.transform.localScale = Vector3.one;

            go.GetComponent<Renderer>().material.renderQueue = m_arrowWing.GetComponent<Renderer>().material.renderQueue;
            m_arrowDefaultMaterial = go.GetComponent<Renderer>().material;

            m_arrowWing.SetActive(false);
            go.SetActive(true);
            m_arrowWing = go;
            m_archeryEquipment = go.GetComponent<ArcheryEquipment>();
            // Unload(false) releases the bundle but keeps the instantiated model and the assets it
            // uses.
            assetBundle.Unload(false);
            m_isAssetBundle = true;
        }
    }
}
