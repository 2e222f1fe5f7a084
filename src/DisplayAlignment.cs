namespace Dratalin.HMI
{
	/// <summary>
	/// The cell of a meter that shows its value.
	/// </summary>
	public enum DisplayAlignment
	{
		TopLeft,
		TopCenter,
		TopRight,
		MiddleLeft,
		MiddleCenter,
		MiddleRight,
		BottomLeft,
		BottomCenter,
		BottomRight
	}
}
