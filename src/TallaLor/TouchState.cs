namespace TallaLor
{
	/// <summary>
	/// What a touch did this frame: began in the left, middle or right third of the screen, or
	/// is held from before.
	/// </summary>
	internal enum TouchState
	{
		None,
		ControlLeftTouch,
		ControlMiddleTouch,
		ControlRightTouch,
		ControlTouchTrigger,
	}
}
