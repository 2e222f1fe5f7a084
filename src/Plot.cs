using System.ComponentModel;
using System.Drawing;

namespace Dratalin.HMI
{
	/// <summary>
	/// One trace of a chart: its colour, whether it is shown, and its samples.
	/// </summary>
	[TypeConverter(typeof(PlotTypeConverter))]
	public class Plot
	{
		protected Color m_color = Color.Black;
		protected bool m_bVisible = true;
		protected double[] m_data = new double[0];

		public Plot()
		{
		}

		public Plot(Color color, bool visible)
		{
			m_color = color;
			m_bVisible = visible;
		}

		[Description("The color of the plot")]
		public Color Color
		{
			get
			{
				return m_color;
			}
			set
			{
				m_color = value;
			}
		}

		[Description("Determines whether the plot is visible or hidden")]
		public bool Visible
		{
			get
			{
				return m_bVisible;
			}
			set
			{
				m_bVisible = value;
			}
		}

		/// <summary>
		/// The number of samples. Setting it allocates that many new samples, all 0.
		/// </summary>
		[Browsable(false)]
		public int Size
		{
			get
			{
				return m_data.Length;
			}
			set
			{
				m_data = new double[value];
			}
		}

		/// <summary>
		/// One sample of the plot.
		/// </summary>
		public double this[int index]
		{
			get
			{
				return m_data[index];
			}
			set
			{
				m_data[index] = value;
			}
		}
	}
}
