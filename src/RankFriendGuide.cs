/*
 * Guide marker component; it adds no behaviour beyond its base class.
 */
using UnityEngine;
using MiniJSON;

	public class RankFriendGuide : MonoBehaviourObject
	{
	}
