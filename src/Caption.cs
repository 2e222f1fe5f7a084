using System.ComponentModel;
using System.Drawing;

namespace Dratalin.HMI
{
	/// <summary>
	/// The caption of a control: a line of text drawn above or below it.
	/// </summary>
	[TypeConverter(typeof(CaptionConverter))]
	public class Caption : TextDisplay
	{
		private CaptionPlacement m_placement = CaptionPlacement.Top;
		private string m_text = string.Empty;
		private Rectangle m_rectangle = Rectangle.Empty;

		public Caption()
		{
		}

		public Caption(bool visible, CaptionPlacement placement, string text, Font font, Color color)
		{
			m_bVisible = visible;
			m_placement = placement;
			Text = text;
			m_font = font;
			m_color = color;
		}

		[Description("Where the caption is drawn")]
		public CaptionPlacement Placement
		{
			get
			{
				return m_placement;
			}
			set
			{
				m_placement = value;
			}
		}

		[Description("The text of the caption")]
		public string Text
		{
			get
			{
				return m_text;
			}
			set
			{
				// Kept non-null, since the control measures it and its converter calls ToString.
				m_text = (value == null) ? string.Empty : value;
			}
		}

		/// <summary>
		/// The area the caption was last given to draw in.
		/// </summary>
		[Browsable(false)]
		public Rectangle Rectangle
		{
			get
			{
				return m_rectangle;
			}
			set
			{
				m_rectangle = value;
			}
		}

		public void Draw(Graphics g, Rectangle rc)
		{
			DrawCentered(g, rc, m_text);
		}
	}
}
