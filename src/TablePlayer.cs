/*
 * Moves a paddle that follows the touch while a drag is active during play, and hits balls under
 * the touch. Awake stores the camera-to-paddle distance so each drag frame unprojects the touch to
 * that same depth. Start loads the equipment model, whose TableEquipment receives OnHit. A hit
 * returns the ball, reports its bonus and lucky type to TableGameSystem.Shot and triggers the
 * equipment.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class TablePlayer : MonoBehaviourObject
{
    public Camera gameCamera;
    public Camera uiCamera;

    public Vector3 rotationLeft;
    public Vector3 rotationRight;

    public float defaultScale = 1f;
	public float sportItemScale = 1.1f;

    private float m_fLastScale;
    private float m_fPaddleDistance;

    private TableEquipment m_tableEquipment;

    void Awake()
    {
        if(gameCamera == null)
        {
            gameCamera = Camera.main;
        }
        // Measured once from the starting position; UpdateDrag reuses it as the screen-point
        // depth, so the paddle stays on a plane at that distance from the camera.
        m_fPaddleDistance = Vector3.Distance(gameCamera.transform.position, _position);
    }
	
    void Start()
    {
        InitEquipment();
    }

    void Update()
    {
        if(TableGameSystem.Instance.IsPlaying)
        {
            if(DragHelper.IsDraging)
            {
                UpdateDrag();
            }
            UpdateScale();
        }
    }

    void InitEquipment()
    {
        Equipment equipment = EquipmentManager.Instance.GetCurrentGameEquipment();
        string path;
        if (equipment == null)
        {
            path = EquipmentResources.Instance.GetDefaultAssetFullPath(CommonDefine.Game.TableTennis);
        }
        else
        {
            path = EquipmentResources.Instance.GetAssetFullPath(equipment.EquipmentInfoData.AssetID);
        }
        // The bundle is unloaded with false after instantiation, which releases the bundle but
        // keeps the instantiated object and its loaded assets.
        AssetBundle ab = AssetBundle.LoadFromFile(path);
        var prefab = (GameObject)Instantiate(ab.LoadAsset("equip"));

        // Local position and rotation are saved before reparenting and reapplied after, so the
        // prefab keeps its authored offset relative to this paddle.
        Vector3 localPos = prefab.transform.localPosition;
        Quaternion localRotation = prefab.transform.localRotation;
        prefab.transform.parent = transform;
        prefab.transform.localPosition = localPos;
        prefab.transform.localRotation = localRotation;

        m_tableEquipment = prefab.GetComponent<TableEquipment>();

        ab.Unload(false);
    }

    void UpdateDrag()
    {
        Vector3 mousePos = InputHelper.TouchPos;    	

        // A touch on a GUI-layer collider seen by the UI camera is ignored for this frame: no hit
        // and no paddle movement.
        if (Physics.Raycast(uiCamera.ScreenPointToRay(mousePos), 10000f, 1 << LayerMask.NameToLayer("GUI"))) return;

        Ray ray = gameCamera.ScreenPointToRay(mousePos);
        RaycastHit[] hits = Physics.RaycastAll(ray);

        foreach (RaycastHit hit in hits)
        {
            if(hit.collider.CompareTag("ball"))
            {
                TableBall ball = hit.collider.GetComponent<TableBall>();
                if (ball == null)
                {
                    // Falls back to the parent for balls whose collider sits on a child object.
                    ball = hit.collider.transform.parent.GetComponent<TableBall>();
                }

                // IsHit stops the same ball from being hit again on later drag frames.
                if (ball.IsHit == false)
                {
                    HitBall(ball);
                }
            }
        }

        mousePos.z = m_fPaddleDistance;
        _position = gameCamera.ScreenToWorldPoint(mousePos);

        // Ratio 0 gives rotationLeft and 1 gives rotationRight; 0.25 gives a quarter of the way
        // between the two Euler angle sets.
        float ratio = InputHelper.TouchPos01.x;
        _rotation = Quaternion.Euler((rotationRight - rotationLeft) * ratio + rotationLeft);
    }

    void UpdateScale()
    {
        float fScale = GetScale();
        // localScale is written only when the chosen scale changes; m_fLastScale starts at 0, so
        // the first playing frame applies it unless the scale is 0.
        if(fScale != m_fLastScale)
        {
            transform.localScale = new Vector3(fScale, fScale, fScale);
        }
        m_fLastScale = fScale;
    }

    void HitBall(TableBall ball)
    {
        // Only depth along z is compared, so a ball under the touch ray counts once its z is
        // within 1 unit of the paddle's.
        float distance = Mathf.Abs(ball._position.z - _position.z);
        if(distance < 1f)
        {
            ball.Return();
            TableGameSystem.Instance.Shot(ball.ScoreBonus, ball.luckyType);
            m_tableEquipment.OnHit();
        }
    }

    float GetScale()
    {
        if(TableGameSystem.Instance.IsSportItemMode)
        {
            return sportItemScale;
        }
        return defaultScale;
    }
}
