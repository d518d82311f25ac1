using UnityEngine;

/// <summary>
/// 양궁 장비: 에셋번들로 읽어 들인 화살 스킨 프리팹에 붙는 컴포넌트
/// </summary>
[AddComponentMenu("GALNEVEX/Equipment/ArcheryEquipment")]
public class ArcheryEquipment : MonoBehaviourObject
{
}
