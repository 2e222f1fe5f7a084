using System.ComponentModel;
using System.Drawing;

namespace Dratalin.HMI
{
	/// <summary>
	/// The readout of a control's current value, written with Precision decimal places.
	/// </summary>
	[TypeConverter(typeof(ReadOnlyDisplayConverter))]
	public class ReadOnlyDisplay : TextDisplay
	{
		private int m_precision = 0;

		/// <summary>
		/// The area the readout was last drawn in. A field, so that the control can set its parts
		/// one by one.
		/// </summary>
		public Rectangle Rectangle = Rectangle.Empty;

		public ReadOnlyDisplay()
		{
		}

		public ReadOnlyDisplay(bool visible, Font font, Color color, int precision)
		{
			m_bVisible = visible;
			m_font = font;
			m_color = color;
			m_precision = precision;
		}

		[Description("Number of decimal places displayed")]
		public int Precision
		{
			get
			{
				return m_precision;
			}
			set
			{
				m_precision = value;
			}
		}

		public void Draw(Graphics g, Rectangle rc, string text)
		{
			DrawCentered(g, rc, text);
		}
	}
}
