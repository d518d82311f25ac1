/*
 * Lucky ball that reparents its assigned model under itself, keeping the model's local position
 * and rotation, then takes the lucky type and equipment component from it.
 */
using UnityEngine;

public class BasketBallLucky : BasketBall
{
	public GameObject ball;
	public LuckySystem.LuckyType luckyType;

	protected override void OnInitEquipment()
	{
		// adjust position
		Vector3 position = ball.transform.localPosition;
		Quaternion rotation = ball.transform.localRotation;
		ball.transform.parent = _transform;
		ball.transform.localPosition = position;
		ball.transform.localRotation = rotation;

		m_luckyType = luckyType;
		m_basketBallEquipment = ball.GetComponent<BasketBallEquipment>();
	}
}
