namespace AnimationOrTween
{
	/// <summary>
	/// Possible actions that can be performed to the animated object upon animation completion.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// Uses the same -1/0/1 signs as Direction's Reverse, Toggle and Forward.
		/// </summary>
		DisableAfterReverse	= -1,
		DoNotDisable		= 0,
		DisableAfterForward	= 1,
	}
}
