/*
 * Draws the marker for a scale's current value, which sits on the middle of the rectangle it is
 * handed. The properties only store settings, and Draw reads them on each call. It draws a line
 * across the scale and, for the Triangle style, a filled triangle on each edge pointing inward.
 */
using System.ComponentModel;
using System.Drawing;

namespace Dratalin.HMI
{
	/// <summary>
	/// Marks the current value of a RotaryScale, which keeps that value on the middle of its
	/// rectangle: a line across the scale and, for the Triangle style, a triangle on each edge
	/// pointing at it.
	/// </summary>
	[TypeConverter(typeof(PointerConverter))]
	public class Pointer
	{
		private PointerStyle m_pointerStyle = PointerStyle.Triangle;
		private bool m_bVisible = true;
		/// <summary>
		/// Serves as both the length of each triangle, from edge to tip, and its base width; Draw
		/// halves it with integer division.
		/// </summary>
		private int m_size = 8;
		private Color m_color = Color.Red;
		private int m_lineWidth = 1;
		private Color m_lineColor = Color.Red;

		public Pointer()
		{
		}

		public Pointer(PointerStyle pointerStyle, bool visible, int size, Color color, int lineWidth, Color lineColor)
		{
			m_pointerStyle = pointerStyle;
			m_bVisible = visible;
			m_size = size;
			m_color = color;
			m_lineWidth = lineWidth;
			m_lineColor = lineColor;
		}

		#region Properties
		[Description("The style of the pointer")]
		public PointerStyle PointerStyle
		{
			get{return m_pointerStyle;}
			set{m_pointerStyle=value;}
		}

		[Description("Determines whether the pointer is visible or hidden")]
		public bool Visible
		{
			get{return m_bVisible;}
			set{m_bVisible=value;}
		}

		[Description("The size of the pointer's triangles, and the length of the scale's major ticks")]
		public int Size
		{
			get{return m_size;}
			set{m_size=value;}
		}

		[Description("The color of the pointer's triangles")]
		public Color Color
		{
			get{return m_color;}
			set{m_color=value;}
		}

		[Description("The width of the pointer's line")]
		public int LineWidth
		{
			get{return m_lineWidth;}
			set{m_lineWidth=value;}
		}

		[Description("The color of the pointer's line")]
		public Color LineColor
		{
			get{return m_lineColor;}
			set{m_lineColor=value;}
		}
		#endregion

		/// <summary>
		/// Marks the middle row of rc (vertical) or its middle column (horizontal).
		/// </summary>
		internal void Draw(Graphics g, Rectangle rc, bool vertical)
		{
			// A hidden pointer draws neither the line nor the triangles.
			if (!m_bVisible)
				return;

			// Vertical scales are marked on their middle row and horizontal ones on their middle
			// column; for a rectangle with Top 10 and Height 41, middle is 10 + 20 = 30.
			int middle = vertical ? rc.Top + rc.Height/2 : rc.Left + rc.Width/2;
			// An odd size loses a pixel here: 7 gives a base of 6, while the tip still lies 7
			// pixels from the edge.
			int half = m_size/2;
			Pen linePen = new Pen(m_lineColor, m_lineWidth);
			Point[] first, second;
			if (vertical)
			{
				g.DrawLine(linePen, rc.Left, middle, rc.Right, middle);
				// Each triangle has its base on an edge and its tip m_size pixels inward; with
				// Left 0, middle 30 and size 8, the first triangle is (0,26), (0,34), (8,30).
				first = new Point[] {new Point(rc.Left, middle-half), new Point(rc.Left, middle+half), new Point(rc.Left+m_size, middle)};
				second = new Point[] {new Point(rc.Right, middle-half), new Point(rc.Right, middle+half), new Point(rc.Right-m_size, middle)};
			}
			else
			{
				g.DrawLine(linePen, middle, rc.Top, middle, rc.Bottom);
				first = new Point[] {new Point(middle-half, rc.Top), new Point(middle+half, rc.Top), new Point(middle, rc.Top+m_size)};
				second = new Point[] {new Point(middle-half, rc.Bottom), new Point(middle+half, rc.Bottom), new Point(middle, rc.Bottom-m_size)};
			}
			// The line is drawn for both styles; only the triangles depend on PointerStyle.
			linePen.Dispose();

			if (m_pointerStyle == PointerStyle.Triangle)
			{
				SolidBrush brush = new SolidBrush(m_color);
				g.FillPolygon(brush, first);
				g.FillPolygon(brush, second);
				brush.Dispose();
			}
		}
	}
}
