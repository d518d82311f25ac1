/*
 * On each press, plays the equipped bat's animation and swing sound, and rescales the bat to
 * sportItemScale in sport item mode or defaultScale otherwise. The equipment object comes from
 * IngameEquipResource and is parented under this transform.
 */
using UnityEngine;

public class BaseballBat : MonoBehaviourObject {
    public AudioClip swingAudioClip;

    public Animation m_batAnimationObject;

    public float defaultScale = 1f;
    public float sportItemScale = 1.1f;

    void Awake()
    {
        InitEquipment();
    }

    void Update()
    {
        if (InputHelper.IsPressed)
        {
            m_batAnimationObject.Play();
            AudioManager.Instance.PlayAudioClip(swingAudioClip);

            // Scale is refreshed only on a press, so a mode change shows up at the next swing.
            float scale = GetBatScale();
            _transform.localScale = new Vector3(scale, scale, scale);
        }
    }

    void InitEquipment()
    {
        GameObject equipment = IngameEquipResource.Instance.InstantiateMainObject();
        Vector3 position = equipment.transform.position;
        Quaternion rotation = equipment.transform.rotation;
        Vector3 localScale = equipment.transform.localScale;

        // Position, rotation and scale are read before reparenting and reapplied as local values,
        // so the prefab's own pose becomes its offset from the bat.
        equipment.transform.parent = _transform;
        equipment.transform.localPosition = position;
        equipment.transform.localRotation = rotation;
        equipment.transform.localScale = localScale;
        m_batAnimationObject = equipment.GetComponent<Animation>();
    }

    float GetBatScale()
    {
        if(BaseballGameSystem.Instance.IsSportItemMode)
        {
            return sportItemScale;
        }

        return defaultScale;
    }

}
