namespace Dratalin.HMI
{
	/// <summary>
	/// Which ends of a graph's axes follow the data.
	/// </summary>
	public enum AutoScale
	{
		None,
		Max,
		Min,
		Both
	}
}
