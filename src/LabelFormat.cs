namespace Dratalin.HMI
{
	/// <summary>
	/// How the tick labels of an axis or scale are built.
	/// </summary>
	public enum LabelFormat
	{
		Default,
		Custom
	}
}
