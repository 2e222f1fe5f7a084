namespace Dratalin.HMI
{
	/// <summary>
	/// How a pointer marks the current value of a scale.
	/// </summary>
	public enum PointerStyle
	{
		Triangle,
		Line
	}
}
