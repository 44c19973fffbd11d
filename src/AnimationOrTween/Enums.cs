using UnityEngine;

namespace AnimationOrTween
{
	/// <summary>
	/// Direction for animations: forward or reverse.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// Animation in the reverse direction. 
		/// </summary>

		Reverse = -1,

		/// <summary>
		/// Animation should toggle between forward and reverse.
		/// </summary>

		Toggle = 0,

		/// <summary>
		/// Animation in the forward direction.
		/// </summary>

		Forward = 1,
	}

	/// <summary>
	/// What to do with tweened children if the parent is disabled.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// Animation should leave the child objects disabled when it's done.
		/// </summary>

		DisableAfterReverse = -1,

		/// <summary>
		/// Do not affect child state.
		/// </summary>

		DoNotDisable = 0,

		/// <summary>
		/// Animation should leave the child objects disabled after playing forward.
		/// </summary>

		DisableAfterForward = 1,
	}

	/// <summary>
	/// What to do if the object is disabled at the moment you want to play an animation on it.
	/// </summary>

	public enum EnableCondition
	{
		/// <summary>
		/// Do nothing.
		/// </summary>

		DoNothing = 0,

		/// <summary>
		/// Enable the object and play the animation.
		/// </summary>

		EnableThenPlay = 1,

		/// <summary>
		/// Play the animation even though the object is disabled.
		/// </summary>

		IgnoreDisabledState = 2,
	}
}
