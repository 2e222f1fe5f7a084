using System.ComponentModel;
using System.Drawing;

namespace Dratalin.HMI
{
	/// <summary>
	/// One series of an XY graph; its samples are the y values.
	/// </summary>
	[TypeConverter(typeof(GraphTypeConverter))]
	public class Graph : Plot
	{
		public Graph()
		{
		}

		public Graph(Color color, bool visible) : base(color, visible)
		{
		}

		/// <summary>
		/// The y values of the series, Size of them.
		/// </summary>
		[Browsable(false)]
		public double[] Y
		{
			get
			{
				return m_data;
			}
		}
	}
}
