/*
 * Holds references to character, equipment and finish reward objects and two count labels, and
 * exposes a Play that takes an invite count.
 */
using UnityEngine;

public class InviteRewardSeasonInfo : MonoBehaviourObject 
{
	public GameObject	rewardCharacter;
	public GameObject	rewardEquipment;
	public GameObject	rewardFinish;
	
	public UILabel		labelCharacterNum;
	public UILabel		labelEquipmentNum;

	public void Play( int inviteCnt ) 
	{
	}
}
