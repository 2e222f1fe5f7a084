namespace Dratalin.HMI
{
	/// <summary>
	/// Where a control's caption is drawn.
	/// </summary>
	public enum CaptionPlacement
	{
		Top,
		Bottom
	}
}
