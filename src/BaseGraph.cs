using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Dratalin.HMI
{
	/// <summary>
	/// The base control of StripChart and XYGraph. It paints the chart in the order the charts'
	/// overrides rely on (caption, y axis, x axis, plots), and a timer calls RunBlock so that
	/// the data setters only fill buffers while the tick repaints.
	/// </summary>
	public class BaseGraph : System.Windows.Forms.Control
	{
		/// <summary>
		/// The colours of the eight plot slots.
		/// </summary>
		public static readonly Color[] c_DefaultColors =
		{
			Color.Blue,
			Color.Red,
			Color.Green,
			Color.DarkOrange,
			Color.Purple,
			Color.Teal,
			Color.Brown,
			Color.Magenta
		};

		protected Axis m_xAxis, m_yAxis;
		protected int m_plotCount, m_sampleCount;
		protected ExceptionNotification m_exceptionNotification;
		protected AutoScale m_autoScale = AutoScale.None;
		protected Rectangle m_plotRectangle, m_xAxisRectangle, m_yAxisRectangle;
		protected string m_caption = String.Empty;
		protected bool m_bScaling = false;
		protected Color m_plotBackground = Color.White;

		private Grid m_majorGrid;
		private Grid m_minorGrid;
		private Timer m_timer;

		public BaseGraph()
		{
			m_exceptionNotification = new ExceptionNotification();
			m_majorGrid = new Grid();
			m_majorGrid.ControlRef = this;
			m_minorGrid = new Grid();
			m_minorGrid.ControlRef = this;

			m_timer = new Timer();
			m_timer.Interval = 100;
			m_timer.Tick += new EventHandler(Timer_Tick);
			m_timer.Start();
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				m_timer.Stop();
				m_timer.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Properties
		[Description("Which ends of the axes follow the data"), Category("Graph Appearance")]
		public AutoScale AutoScale
		{
			get { return m_autoScale; }
			set
			{
				m_autoScale = value;
				Refresh();
			}
		}

		[Description("The text drawn above the graph"), Category("Graph Appearance")]
		public string Caption
		{
			get { return m_caption; }
			set
			{
				m_caption = value;
				Refresh();
			}
		}

		[Description("The background color of the plot area"), Category("Graph Appearance")]
		public Color PlotBackground
		{
			get { return m_plotBackground; }
			set
			{
				m_plotBackground = value;
				Refresh();
			}
		}

		[Description("Grid lines at the major ticks"), Category("Graph Appearance")]
		public Grid MajorGrid
		{
			get { return m_majorGrid; }
			set
			{
				m_majorGrid = value;
				m_majorGrid.ControlRef = this;
				Refresh();
			}
		}

		[Description("Grid lines at the minor ticks"), Category("Graph Appearance")]
		public Grid MinorGrid
		{
			get { return m_minorGrid; }
			set
			{
				m_minorGrid = value;
				m_minorGrid.ControlRef = this;
				Refresh();
			}
		}

		protected Rectangle PlotRectangle
		{
			get { return m_plotRectangle; }
			set { m_plotRectangle = value; }
		}

		protected Rectangle XRectangle
		{
			get { return m_xAxisRectangle; }
		}

		protected Rectangle YRectangle
		{
			get { return m_yAxisRectangle; }
		}

		/// <summary>
		/// True while ApplyAutoScaling sets the axes, when they must not ask for a repaint.
		/// </summary>
		internal bool Scaling
		{
			get { return m_bScaling; }
		}
		#endregion

		#region Painting
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			// Don't paint background, since we've got everything covered in OnPaint
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Rectangle rc = this.ClientRectangle;
			PaintBuffer paintBuffer = new PaintBuffer(e, rc);
			Graphics g = paintBuffer.Graphics;
			SolidBrush brush = new SolidBrush(this.BackColor);
			try
			{
				g.FillRectangle(brush, rc);
				PlotRectangle = rc;
				ApplyAutoScaling();
				DrawCaption(g);
				DrawYAxis(g);
				DrawXAxis(g);
				DrawPlots(g);
			}
			catch
			{
				// A failed frame shows the background only, rather than bringing the form down.
				g.FillRectangle(brush, rc);
			}
			brush.Dispose();
			paintBuffer.Flush();
		}

		/// <summary>
		/// Timer event handler. The charts invalidate what their new data changed.
		/// </summary>
		protected virtual void RunBlock()
		{
		}

		/// <summary>
		/// Draws the caption centred at the top and takes its height off PlotRectangle.
		/// </summary>
		protected virtual void DrawCaption(Graphics g)
		{
			if(m_caption != String.Empty)
			{
				Rectangle r = PlotRectangle;
				SizeF size = GetLabelSize(g, m_caption, this.Font);
				SolidBrush brush = new SolidBrush(this.ForeColor);
				g.DrawString(m_caption, this.Font, brush, r.X + (r.Width - size.Width) / 2, r.Y);
				brush.Dispose();
				r.Y += (int)size.Height;
				r.Height -= (int)size.Height;
				PlotRectangle = r;
			}
		}

		/// <summary>
		/// Lays out and draws the y axis at the left of PlotRectangle, above the x-axis band, and
		/// leaves PlotRectangle on the area right of it.
		/// </summary>
		protected virtual void DrawYAxis(Graphics g)
		{
			Rectangle r = PlotRectangle;
			int h = (int)GetLabelSize(g, m_yAxis.Labels[0].ToString(), m_yAxis.LabelFont).Height;
			// Label width, the major tick (one label height) and the room Axis.DrawLeft pads for
			// the units caption.
			float width = m_yAxis.GetMaxLabelSize(g) + h;
			if(m_yAxis.Units != String.Empty)
			{
				width += 1.5f * m_yAxis.LabelFont.Size;
			}
			// Half a label at the top, so the top label is not cut off; half the widest x label
			// at the right, for the same reason.
			int top = h / 2;
			int right = (int)(m_xAxis.GetMaxLabelSize(g) / 2);
			int height = r.Height - top - GetXAxisBandHeight(g);

			m_yAxisRectangle = new Rectangle(r.X, r.Y + top, (int)width, height);
			m_yAxis.Draw(g, m_yAxisRectangle);

			PlotRectangle = new Rectangle(m_yAxisRectangle.Right, m_yAxisRectangle.Y, r.Right - right - m_yAxisRectangle.Right, height);
		}

		/// <summary>
		/// Draws the x axis below the y axis, as wide as PlotRectangle.
		/// </summary>
		protected virtual void DrawXAxis(Graphics g)
		{
			// Two label heights, as StripChart's x axis; the units caption goes below them.
			int h = (int)GetLabelSize(g, m_xAxis.Labels[0].ToString(), m_xAxis.LabelFont).Height;
			m_xAxisRectangle = new Rectangle(PlotRectangle.X, YRectangle.Bottom, PlotRectangle.Width, 2 * h);
			m_xAxis.Draw(g, m_xAxisRectangle);
		}

		protected virtual void DrawPlots(Graphics g)
		{
		}

		protected virtual void ApplyAutoScaling()
		{
		}

		/// <summary>
		/// Draws the minor, then the major grid lines across rc at the ticks the axes recorded
		/// while drawing.
		/// </summary>
		protected void DrawGrids(Graphics g, Rectangle rc)
		{
			DrawGrid(g, rc, m_minorGrid, m_xAxis.MinorTickXValues, m_yAxis.MinorTickYValues);
			DrawGrid(g, rc, m_majorGrid, m_xAxis.MajorTickXValues, m_yAxis.MajorTickYValues);
		}

		private void DrawGrid(Graphics g, Rectangle rc, Grid grid, float[] xValues, float[] yValues)
		{
			if(!grid.Visible)
			{
				return;
			}
			Pen pen = new Pen(grid.Color);
			if(xValues != null)
			{
				foreach(float x in xValues)
				{
					g.DrawLine(pen, (int)x, rc.Top, (int)x, rc.Bottom);
				}
			}
			if(yValues != null)
			{
				foreach(float y in yValues)
				{
					g.DrawLine(pen, rc.Left, (int)y, rc.Right, (int)y);
				}
			}
			pen.Dispose();
		}

		/// <summary>
		/// The height below the y axis kept for the x axis: two label heights or, with units,
		/// room for the caption Axis.DrawUnitsBottom writes two caption heights below the top
		/// in a font of at least 10 points.
		/// </summary>
		private int GetXAxisBandHeight(Graphics g)
		{
			Font font = m_xAxis.LabelFont;
			int band = 2 * (int)GetLabelSize(g, m_xAxis.Labels[0].ToString(), font).Height;
			if(m_xAxis.Units != String.Empty)
			{
				Font unitsFont = new Font(font.Name, Math.Max(font.Size, 10f), font.Style);
				band = 3 * (int)GetLabelSize(g, m_xAxis.Units, unitsFont).Height;
				unitsFont.Dispose();
			}
			return band;
		}

		protected SizeF GetLabelSize(Graphics g, string label, Font font)
		{
			return g.MeasureString(label, font);
		}
		#endregion

		private void Timer_Tick(object sender, EventArgs e)
		{
			RunBlock();
		}
	}
}
