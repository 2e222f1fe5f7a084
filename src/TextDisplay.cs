using System.ComponentModel;
using System.Drawing;

namespace Dratalin.HMI
{
	/// <summary>
	/// A piece of text a control draws centred in a rectangle: the base of Caption and
	/// ReadOnlyDisplay. It starts visible, in Arial 8 and black.
	/// </summary>
	public abstract class TextDisplay
	{
		protected bool m_bVisible = true;
		protected Font m_font = new Font("Arial", 8f, FontStyle.Regular);
		protected Color m_color = Color.Black;

		[Description("Determines whether the text is visible or hidden")]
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

		[Description("The font of the text")]
		public Font Font
		{
			get
			{
				return m_font;
			}
			set
			{
				m_font = value;
			}
		}

		[Description("The color of the text")]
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

		/// <summary>
		/// Writes the text centred in rc, across and down.
		/// </summary>
		protected void DrawCentered(Graphics g, Rectangle rc, string text)
		{
			SolidBrush brush = new SolidBrush(m_color);
			StringFormat format = new StringFormat();
			format.Alignment = StringAlignment.Center;
			format.LineAlignment = StringAlignment.Center;
			g.DrawString(text, m_font, brush, rc, format);
			format.Dispose();
			brush.Dispose();
		}
	}
}
