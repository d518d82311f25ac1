/*
 * Judges each ball leaving the trigger from the tags it collided with, and reports a goal type or
 * a miss to the game system.
 */
using UnityEngine;

public class BasketBallGoalDetector : MonoBehaviour
{
	// 프리팹끼리 충돌할 경우에는 tag 정보를 획득할 수 없어 OnTriggerEnter가 아닌 OnTriggerExit으로 처리하도록 변경하였습니다.
	void OnTriggerExit(Collider other)
	{
		if (other.CompareTag("ball"))
		{
			BasketBall basketBall = other.gameObject.GetComponent<BasketBall>();
			if (basketBall != null)
			{
				ProcessBall(basketBall);
			}
		}
	}

	private void ProcessBall(BasketBall ball)
	{
		bool goaled = ball.GetCollisionTagCount("goalline1") > 0 && ball.GetCollisionTagCount("goalline2") > 0;
		if (goaled)
		{
			// 점수 계산
			BasketBallDefine.GoalType type = BasketBallDefine.GoalType.Normal;
			// Backboard contact takes precedence; otherwise touching the ring at most once counts
			// as clean, and more ring hits leave the goal normal.
			if (ball.GetCollisionTagCount("backboard") > 0)
			{
				type = BasketBallDefine.GoalType.Backboard;
			}
			else if (ball.GetCollisionTagCount("ring") <= 1)
			{
				type = BasketBallDefine.GoalType.Clean;
			}

			BasketBallGameSystem.Instance.Goal(type, ball.LuckyBallType);
		}
		else
		{
			BasketBallGameSystem.Instance.NoGoal();
		}

		ball.Processed();
	}
}
