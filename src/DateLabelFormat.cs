namespace Dratalin.HMI
{
	/// <summary>
	/// The x-axis labels of a strip chart in date/time mode.
	/// </summary>
	public enum DateLabelFormat
	{
		Date_mmdd,
		Time_HHMM,
		Time_HHMMSS
	}
}
