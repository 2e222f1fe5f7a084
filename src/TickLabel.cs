namespace Dratalin.HMI
{
	/// <summary>
	/// One tick label of an axis or scale: the value it marks and the text drawn for it.
	/// </summary>
	public class TickLabel
	{
		private double m_value;
		private string m_label;

		public TickLabel(double value, string label)
		{
			m_value = value;
			m_label = label;
		}

		public double Value
		{
			get
			{
				return m_value;
			}
		}

		public string Label
		{
			get
			{
				return m_label;
			}
		}

		public override string ToString()
		{
			return m_label;
		}
	}
}
