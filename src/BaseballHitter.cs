/*
 * Turns presses into swings while the game is playing. A press over the GUI layer, tested with a
 * ray from uiCamera, is ignored. Otherwise a 5-unit ray from gameCamera triggers swing feedback,
 * and every pitching ball it passes through is hit, with the hit quality choosing the sound. The
 * bat equipment is loaded from an asset bundle in Start.
 */
using System;
using UnityEngine;

public class BaseballHitter : MonoBehaviourObject {
    [Serializable]
    public class HitAudioInfo
    {
        public float speedPercent;
        public AudioClip hitAudioClip;
        public AudioClip crowdAudioClip;
    }

    public Camera gameCamera;
    public Camera uiCamera;


    public HitAudioInfo[] hitAudioInfos;

    float hitDistance = 5f;

    BaseballBatEquipment m_baseballBatEquipment;

    void Awake()
    {
        if (gameCamera == null)
        {
            gameCamera = Camera.main;
        }
    }

    void Start()
    {
        InitEquipment();
    }

    void Update()
    {
        if (BaseballGameSystem.Instance.IsPlaying)
        {
            UpdateTouch();
        }
    }

    void UpdateTouch()
    {
        if (InputHelper.IsPressed == true)
        {
            Vector3 pos = InputHelper.TouchPos;

            // A press on the GUI is used up there, so no swing happens.
            if(Physics.Raycast(uiCamera.ScreenPointToRay(pos), 10000, 1 << LayerMask.NameToLayer("GUI")))
            {
                return;
            }

            Ray ray = gameCamera.ScreenPointToRay(pos);
            RaycastHit[] hits = Physics.RaycastAll(ray, hitDistance);
            

            // The swing sound and animation play even when no ball is hit.
            m_baseballBatEquipment.OnSwing();
            foreach (RaycastHit hit in hits)
            {
                if (hit.collider.CompareTag("ball"))
                {
                    BaseballBall ball = hit.collider.GetComponent<BaseballBall>();
                    if(ball == null)
                    {
                        // The tagged collider may sit on a child, so the parent is checked for the
                        // ball.
                        ball = hit.collider.transform.parent.GetComponent<BaseballBall>();
                    }

                    // Balls already hit are skipped, so one ball scores only once.
                    if (ball.IsPitching)
                    {
                        float speedPercent = ball.Hit();
                        m_baseballBatEquipment.OnHit();

                        PlayHitAudio(speedPercent);
                    }
                }
            }
        }
    }

    void InitEquipment()
    {
        // Equipment is picked by the current game's enum value, and its bundle is loaded
        // synchronously from disk.
        CSApi.Equipment equipInfo = CSApi.Instance.GetCurrentInfo().currentEquip[(int)GameData.Instance.CurrentGame];
        string path = EquipmentResources.Instance.GetAssetFullPath(equipInfo.spriteID);
        AssetBundle bundle = AssetBundle.LoadFromFile(path);

        GameObject equipment = (GameObject)Instantiate(bundle.LoadAsset("bat"));
        Vector3 position = equipment.transform.localPosition;
        Quaternion rotation = equipment.transform.localRotation;

        equipment.transform.parent = _transform;
        // Only x is forced to -1; the prefab's own y, z and rotation are kept.
        equipment.transform.localPosition = new Vector3(-1f, position.y, position.z);
        equipment.transform.localRotation = rotation;

        m_baseballBatEquipment = equipment.GetComponent<BaseballBatEquipment>();

        // Unload(false) frees the bundle but keeps the instantiated bat.
        bundle.Unload(false);
    }

    /// <summary>
    /// Scans from the last entry and plays the first one whose threshold is at or below
    /// speedPercent, so entries must be in ascending order. With thresholds 0, 0.5 and 0.9, a value
    /// of 0.7 picks 0.5. If nothing matches, no sound plays.
    /// </summary>
    void PlayHitAudio(float speedPercent)
    {
        int count = hitAudioInfos.Length;

        for(int i=count-1; i>=0; --i)
        {
            if(hitAudioInfos[i].speedPercent <= speedPercent)
            {
                AudioManager.Instance.PlayAudioClip(hitAudioInfos[i].hitAudioClip);
                AudioManager.Instance.PlayAudioClip(hitAudioInfos[i].crowdAudioClip);
                break;
            }
        }

    }
}
