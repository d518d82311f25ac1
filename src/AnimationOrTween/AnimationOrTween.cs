using UnityEngine;

namespace AnimationOrTween
{
	/// <summary>
	/// Whether the 'enable' property will be disabled when the animation finishes.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// Signs line up with Direction: -1 for reverse, 1 for forward.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}

	/// <summary>
	/// What to do with the 'enable' property when the tween animation kicks in.
	/// </summary>

	public enum EnableCondition
	{
		DoNothing,
		EnableThenPlay,
		IgnoreDisabledState,
	}

	/// <summary>
	/// Direction, used to determine the course of action for EnableCondition and DisableCondition.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// Toggle is 0, so a default Direction toggles.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
}
