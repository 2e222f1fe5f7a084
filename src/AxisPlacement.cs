namespace Dratalin.HMI
{
	/// <summary>
	/// The edge of a chart an axis is drawn along.
	/// </summary>
	public enum AxisPlacement
	{
		Left,
		Bottom,
		Top
	}
}
