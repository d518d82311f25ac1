/*
 * Arrow variant whose equipment setup copies the inspector-set lucky type into the inherited
 * lucky-type field.
 */
using UnityEngine;

//
// Archery Lucky Class
//
public class ArcheryLucky : ArcheryArrow 
{
	public LuckySystem.LuckyType luckyType;

	protected override void OnInitEquipment ()
	{
		m_luckyType = luckyType;
	}
}
