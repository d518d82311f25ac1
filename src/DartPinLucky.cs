/*
 * Uses a dart object already placed in the prefab instead of loading one from a bundle, and tags
 * the pin with its lucky type.
 */
using UnityEngine;
using static LuckySystem;

/// <summary>
/// 다트 핀 럭키.
/// </summary>
public class DartPinLucky : DartPin
{
    public GameObject dartPin;
    public LuckyType luckyType;

    protected override void OnInitEquipment()
    {
        // Reapplied after parenting, which keeps the world pose.
        Vector3 pos = dartPin.transform.localPosition;
        Quaternion rot = dartPin.transform.localRotation;
        dartPin.transform.parent = _transform;
        dartPin.transform.localPosition = pos;
        dartPin.transform.localRotation = rot;

        m_luckyType = luckyType;

        m_dartPinEquipment = dartPin.GetComponent<DartPinEquipment>();
    }
}
