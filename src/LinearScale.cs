/*
 * Models a linear scale from a minimum to a maximum value, with major and minor tick marks,
 * colors, a font and numeric tick labels. UpdateLabels rebuilds the list of TickLabel entries, one
 * per major tick including both ends. The setters for MinValue, MaxValue, MajorTickCount and
 * LabelPrecision call it, so the labels follow those values. Draw picks DrawLeft, DrawTop or
 * DrawBottom by placement, and each draws ticks and labels into the given rectangle and stores the
 * tick pixel positions in the internally exposed arrays. Drawing reads m_labels[0] up to
 * m_labels[MajorTickCount+1], so the list must be filled first.
 */
using System;

using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel;

namespace Dratalin.HMI
{
	[TypeConverter(typeof(LinearScaleTypeConverter))]
	public class LinearScale
	{
		#region Data Members

		//data members
		protected decimal m_minValue;
		protected decimal m_maxValue;
		protected int m_majorTickCount;
		protected int m_minorTickCount;
		
		protected Color m_minorTickColor;
		protected Color m_majorTickColor;
		protected Color m_tickLabelColor;
		/// <summary>
		/// Holds TickLabel entries in ascending order: index 0 holds the minimum and the last entry
		/// the maximum, with MajorTickCount evenly spaced values between them.
		/// </summary>
		protected ArrayList m_labels;
		protected bool m_bShowLabels;
		protected Font m_font;
		protected LabelFormat m_labelFormat;
		protected AxisPlacement m_placement;
		protected int m_labelPrecision;
		protected Rectangle m_rectangle;
		protected string[] m_propNames;

		/// <summary>
		/// Pixel positions of the ticks from the last draw. DrawLeft fills the Y arrays, and
		/// DrawTop and DrawBottom fill the X arrays; each array stays null until a matching draw
		/// has run.
		/// </summary>
		protected float[] m_minorTickYValues;
		protected float[] m_majorTickYValues;
		protected float[] m_minorTickXValues;
		protected float[] m_majorTickXValues;

		/// <summary>
		/// When true, the MinValue and MaxValue setters reject any value that would not keep
		/// MinValue below MaxValue.
		/// </summary>
		protected bool m_bDesignMode;

		#endregion

		#region Constructors
		//constructors
		public LinearScale()
		{
			this.SetDefaultValues();
		}

		public LinearScale(AxisPlacement placement)
		{
			this.SetDefaultValues();
			m_placement = placement;
		}

		/// <summary>
		/// Labels start visible here, whereas the constructors that use SetDefaultValues leave
		/// m_bShowLabels false. Placement is not assigned here, so it keeps the enum's default
		/// value.
		/// </summary>
		public LinearScale(decimal minValue, decimal maxValue, int majTickCount, int minTickCount,
			Color majTickColor, Color minTickColor, Color tickLabelColor, Font font, 
			int labelPrecision)
		{
			m_minValue = minValue;
			m_maxValue = maxValue;
			m_majorTickCount = majTickCount;
			m_minorTickCount = minTickCount;
			m_majorTickColor = majTickColor;
			m_minorTickColor = minTickColor;
			m_tickLabelColor = tickLabelColor;
			m_font = font;
			m_labelPrecision = labelPrecision;
			m_rectangle = new Rectangle(0,0,10,10);
			m_labels = new ArrayList(6);
			this.UpdateLabels();
			m_bShowLabels = true;
			m_labelFormat = LabelFormat.Default;
			m_bDesignMode = false;
		}
		#endregion

		#region Methods
		//methods
		public override string ToString()
		{
			return "";
		}
		#endregion

		#region Properties
		[Description("The minimum value for the scale")]
		public virtual decimal MinValue
		{
			get
			{
				return m_minValue;
			}
			set	
			{
				// In design mode the new minimum must be strictly below MaxValue; otherwise it is
				// dropped and a message box is shown. At run time any value is stored.
				if(this.DesignMode == true)
				{
					if(value < m_maxValue)
						m_minValue = value;
					else
						MessageBox.Show("MinValue must be less than MaxValue", "Invalid Value");
				}
				else
					m_minValue = value;
				// Runs even when the value was rejected. If MinValue is not below MaxValue,
				// UpdateLabels keeps the previous labels.
				this.UpdateLabels();
			}
		}

		[Description("The maximum value for the scale")]
		public virtual decimal MaxValue
		{
			get
			{
				return m_maxValue;
			}
			set	
			{
				// Mirrors the MinValue check: at design time the maximum must be strictly above
				// MinValue.
				if(this.DesignMode == true)
				{
					if(value > m_minValue)
						m_maxValue = value;
					else
						MessageBox.Show("MaxValue must be greater than MinValue", "Invalid Value");
				}
				else
					m_maxValue = value;
				this.UpdateLabels();
			}
		}

		[Description("The number of major tick marks between the min and max values")]
		public int MajorTickCount
		{
			get
			{
				return m_majorTickCount;
			}
			set
			{
				// Negative counts become 0. The count excludes the end ticks, so 0 still yields
				// two labels, at MinValue and MaxValue.
				if(value < 0)
					m_majorTickCount = 0;
				else
					m_majorTickCount = value;
				this.UpdateLabels();
			}
		}

		[Description("The number of minor tick marks between each major tick mark")]
		public int MinorTickCount
		{
			get
			{
				return m_minorTickCount;
			}
			set
			{
				// Minor ticks carry no labels, so unlike MajorTickCount this setter does not call
				// UpdateLabels.
				if(value < 0)
					m_minorTickCount = 0;
				else
					m_minorTickCount = value;
			}
		}

		[Description("The color used for minor tick marks")]
		public Color MinorTickColor
		{
			get	{	return m_minorTickColor;	}
			set	{	m_minorTickColor = value;	}
		}

		[Description("The color used for major tick marks")]
		public Color MajorTickColor
		{
			get
			{
				return m_majorTickColor;
			}
			set
			{
				m_majorTickColor = value;
			}
		}

		[Description("The color used for tick labels")]
		public Color TickLabelColor
		{
			get
			{
				return m_tickLabelColor;
			}
			set
			{
				m_tickLabelColor = value;
			}
		}

		[Description("The Font used for tick labels")]
		public System.Drawing.Font LabelFont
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

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public LabelFormat LabelFormat
		{
			get	{	return m_labelFormat;	}
			set	{	m_labelFormat = value;	}
		}

		[Browsable(false)]
		public ArrayList Labels
		{
			get
			{
				return m_labels;
			}
			set
			{
				m_labels = value;
			}
		}

		[Description("Number of decimal places displayed by tick labels")]
		public int LabelPrecision
		{
			get
			{
				return m_labelPrecision;
			}
			set
			{
				// Precision is kept between 0 and 5 decimal places.
				m_labelPrecision = Math.Max(0, Math.Min(value, 5));
				// Example: 7 is stored as 5 and -2 as 0, and the labels are then reformatted with
				// that many decimal places.
				this.UpdateLabels();
			}
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public AxisPlacement Placement
		{
			set	{m_placement = value;}
			get	{return m_placement;}
		}

		internal float[] MinorTickYValues
		{
			get
			{
				return m_minorTickYValues;
			}
			set
			{
				m_minorTickYValues = value;
			}
		}

		internal float[] MajorTickYValues
		{
			get
			{
				return m_majorTickYValues;
			}
			set
			{
				m_majorTickYValues = value;
			}
		}

		internal float[] MinorTickXValues
		{
			get
			{
				return m_minorTickXValues;
			}
			set
			{
				m_minorTickXValues = value;
			}
		}

		internal float[] MajorTickXValues
		{
			get
			{
				return m_majorTickXValues;
			}
			set
			{
				m_majorTickXValues = value;
			}
		}

		internal bool LabelsVisible
		{
			get
			{
				return	m_bShowLabels;
			}
			set
			{
				m_bShowLabels = value;
			}
		}

		internal bool DesignMode
		{
			get
			{
				return m_bDesignMode;
			}
			set
			{
				m_bDesignMode = value;
			}
		}
		#endregion

		#region Private methods

		/// <summary>
		/// Returns the names of the nine scale properties in a fixed order; subclasses can override
		/// it to return another set.
		/// </summary>
		internal virtual string[] GetNames()
		{
			String[] names = {"MinValue", "MaxValue", "MajorTickCount", "MinorTickCount",
								 "LabelPrecision", "LabelFont", "MajorTickColor", "MinorTickColor",
								 "TickLabelColor"};
			return names;
		}

		protected SizeF GetLabelSize(Graphics g, string label, Font font)
		{
			return g.MeasureString(label, font);
		}
		/// <summary>
		/// Right-aligns str by starting it at the rectangle's right edge minus the measured text
		/// width. Only rect.Y and the right edge decide the position, and the text is not clipped
		/// to the rectangle.
		/// </summary>
		protected void DrawStringRight(Graphics g, SolidBrush brush, Rectangle rect, string str, Font font)
		{
			float x = rect.X + rect.Width - GetLabelSize(g, str, font).Width;
			g.DrawString(str, font, brush, x, rect.Y);
		}
		
		/// <summary>
		/// Centers str horizontally: with rect.X 10, width 40 and text width 20, drawing starts at
		/// x 20.
		/// </summary>
		protected void DrawStringCenter(Graphics g, SolidBrush brush, Rectangle rect, string str, Font font)
		{
			float x = rect.X + ((rect.Width - GetLabelSize(g, str, font).Width)/2);
			g.DrawString(str, font, brush, x, rect.Y);
		}
		#endregion

		#region Draw methods
		/// <summary>
		/// Any placement other than Left, Top or Bottom draws nothing.
		/// </summary>
		internal virtual void Draw(Graphics g, Rectangle rc)
		{
			if(m_placement == AxisPlacement.Left)
				DrawLeft(g, rc);
			else if(m_placement == AxisPlacement.Top)
				DrawTop(g, rc);
			else if(m_placement == AxisPlacement.Bottom)
				DrawBottom(g, rc);
		}

		/// <summary>
		/// Draws a vertical scale with ticks at rc's right edge pointing left, and right-aligned
		/// labels in a column that starts at rc.Left.
		/// </summary>
		protected virtual void DrawLeft(Graphics g, Rectangle rc)
		{
			int i;

			// Counts become intervals: with 4 major and 4 minor ticks there are 5 major intervals
			// and 5*5 = 25 minor intervals. That gives 26 minor and 6 major positions from edge to
			// edge.
			int majTickCount = m_majorTickCount + 1;
			int minTickCount = m_minorTickCount + 1;
			int numTicks = minTickCount * majTickCount;
			
			// Label height comes from the first label alone and is reused for tick lengths and
			// label boxes.
			int labelHeight = (int)GetLabelSize(g, ((TickLabel)m_labels[0]).Label, m_font).Height;
			//finds the maximum size of the labels
			float labelWidth = GetMaxLabelSize(g);

			//draw minor ticks
			//drawing line upward
			float y = rc.Top;
			float interval = (float)(rc.Bottom - rc.Top) / numTicks;
			float x = rc.Right;
			float endX = x - labelHeight/4 + 1;
			Pen pen = new Pen(m_minorTickColor);
			// Positions are stored from rc.Top downward, so index 0 is the top of the scale.
			m_minorTickYValues = new float[numTicks + 1];
			for(i = 0; i <= numTicks; i++)
			{
				m_minorTickYValues[i] = y;
				// Every (MinorTickCount+1)th position is a major tick, drawn in the next loop, so
				// the minor loop skips it. With 4 minor ticks, indices 0, 5, 10, 15, 20 and 25 are
				// skipped.
				if((i%(m_minorTickCount+1)) != 0)
				{
					g.DrawLine(pen, (int)x, (int)y, (int)endX, (int)y);
				}
				y += interval;
			}

			//draw major ticks
			//drawing line upward
			interval = (float)(rc.Bottom - rc.Top) / majTickCount;
			y = rc.Top;
			x = rc.Right;
			// Major ticks are about twice as long as minor ones: labelHeight/2 versus
			// labelHeight/4, both using integer division.
			endX = x - labelHeight/2 + 2;
			Pen majorPen = new Pen(m_majorTickColor);
			m_majorTickYValues = new float[majTickCount + 1];
			for(i = 0; i <= majTickCount; i++)
			{
				m_majorTickYValues[i] = y;
				g.DrawLine(majorPen, (int)x, (int)y, (int)endX, (int)y);
				y += interval;
			}

			//print labels
			if(m_bShowLabels == true)
			{
				//print labels upwards
				y = rc.Bottom - labelHeight/2;
				// Labels are placed from the bottom up, so m_labels[0], the minimum, sits at
				// rc.Bottom. Starting half a label height higher centers each label on its tick.
				x = rc.Left;
				SolidBrush sb = new SolidBrush(m_tickLabelColor);
				for(i = 0; i <= majTickCount; i++)
				{
					TickLabel tl = (TickLabel)m_labels[i];
					string s = tl.Label;
					this.DrawStringRight(g, sb, new Rectangle((int)x, (int)y, (int)labelWidth, labelHeight), s, m_font);
					y -= interval;
				}
				sb.Dispose();
			}
			pen.Dispose();
			majorPen.Dispose();

		}

		/// <summary>
		/// Draws a horizontal scale with ticks rising from rc.Bottom and labels along rc.Top, with
		/// index 0 (the minimum) at the left.
		/// </summary>
		protected virtual void DrawTop(Graphics g, Rectangle rc)
		{
			int i;

			int majTickCount = m_majorTickCount + 1;
			int minTickCount = m_minorTickCount + 1;
			int numTicks = minTickCount * majTickCount;
			
			int labelHeight = (int)GetLabelSize(g, ((TickLabel)m_labels[0]).Label, m_font).Height;
			//finds the maximum size of the labels
			float labelWidth = GetMaxLabelSize(g);

			//draw minor ticks
			float x = rc.Left;
			float y = rc.Bottom;
			float endY = y - labelHeight/4 + 1;
			float interval = (float)(rc.Right - rc.Left) / numTicks;
			Pen pen = new Pen(m_minorTickColor);
			m_minorTickXValues = new float[numTicks + 1];
			for(i = 0; i <= numTicks; i++)
			{
				m_minorTickXValues[i] = x;
				if((i%(m_minorTickCount+1)) != 0)
					g.DrawLine(pen, (int)x, (int)y, (int)x, (int)endY);
				x += interval;
			}

			//draw major ticks
			interval = (float)(rc.Right - rc.Left) / majTickCount;
			x = rc.Left;
			y = rc.Bottom;
			endY = y - labelHeight/2 + 2;
			Pen majorPen = new Pen(m_majorTickColor);
			m_majorTickXValues = new float[majTickCount + 1];
			for(i = 0; i <= majTickCount; i++)
			{
				m_majorTickXValues[i] = x;
				g.DrawLine(majorPen, (int)x, (int)y, (int)x, (int)endY);
				x += interval;
			}

			//print labels
			if(m_bShowLabels == true)
			{
				// Starting half the widest label width left of rc.Left centers each label box on
				// its major tick x.
				x = rc.Left - (labelWidth/2);
				y = rc.Top;
				SolidBrush sb = new SolidBrush(m_tickLabelColor);
				for(i = 0; i <= majTickCount; i++)
				{
					TickLabel tl = (TickLabel)m_labels[i];
					string s = tl.Label;
					this.DrawStringCenter(g, sb, new Rectangle((int)x, (int)y, (int)labelWidth, labelHeight), s, m_font);
					x += interval;
				}
				sb.Dispose();
			}
			pen.Dispose();
			majorPen.Dispose();
		}

		/// <summary>
		/// Draws a horizontal scale below rc.Top. The baseline sits one label height down, minor
		/// ticks rise a quarter label height from it, and major ticks run from half a label height
		/// down up to rc.Top+1. Labels sit at the bottom of rc.
		/// </summary>
		protected virtual void DrawBottom(Graphics g, Rectangle rc)
		{
			int i;

			int majTickCount = m_majorTickCount + 1;
			int minTickCount = m_minorTickCount + 1;
			int numTicks = minTickCount * majTickCount;
			
			int labelHeight = (int)GetLabelSize(g, ((TickLabel)m_labels[0]).Label, m_font).Height;
			//finds the maximum size of the labels
			float labelWidth = GetMaxLabelSize(g);

			//draw minor ticks
			float interval = (float)(rc.Right - rc.Left) / numTicks;
			float x = rc.X;
			float y = rc.Y + labelHeight;
			// The 4f divisor keeps the quarter height fractional here, unlike in DrawLeft and
			// DrawTop.
			float endY = y - labelHeight/4f;

			m_minorTickXValues = new float[numTicks + 1];
			Pen minortickpen =  new Pen(m_minorTickColor);
			Pen majortickpen = new Pen(m_majorTickColor);
			for(i = 0; i <= numTicks; i++)
			{
				m_minorTickXValues[i] = x;
				if((i%(m_minorTickCount+1)) != 0)
					g.DrawLine(minortickpen, (int)x, (int)y, (int)x, (int)endY);
				x += interval;
			}

			//draw major ticks
			x = rc.X;
			y = rc.Y + labelHeight/2f;
			endY = rc.Y + 1;
			
			interval = (float)(rc.Right - rc.Left) / majTickCount;
			m_majorTickXValues = new float[majTickCount + 1];
			for(i = 0; i <= majTickCount; i++)
			{
				m_majorTickXValues[i] = x;
				g.DrawLine(majortickpen, (int)x, (int)y, (int)x, (int)endY);
				x += interval;
			}
			// Draws the baseline across the full width in the minor tick color, before the pens
			// are released.
			g.DrawLine(minortickpen, rc.Left, rc.Top + labelHeight, rc.Right, rc.Top + labelHeight);
			minortickpen.Dispose();
			majortickpen.Dispose();

			//print labels
			if(m_bShowLabels == true)
			{
				y = rc.Bottom - labelHeight;
				x = rc.X - labelWidth/2;
				SolidBrush sb = new SolidBrush(m_tickLabelColor);
				for(i = 0; i <= majTickCount; i++)
				{
					TickLabel tl = (TickLabel)m_labels[i];
					double tickvalue = tl.Value;
					// Labels for negative tick values are not drawn, but x still advances so later
					// labels stay on their ticks.
					if(tickvalue >= 0)
					{
						string s = tl.Label;
						Rectangle r = new Rectangle((int)x, (int)y, (int)labelWidth, labelHeight);
						// A label box that sticks past either edge of rc is nudged 2 pixels inward
						// rather than fully clamped.
						if(r.Left < rc.Left)
							r.Offset(2, 0);
						if(r.Right > rc.Right)
							r.Offset(-2, 0);
						this.DrawStringCenter(g, sb, r, s, m_font);
					}
					x += interval;
				}
				sb.Dispose();
			}

		}
		#endregion

		#region Label Methods
		/// <summary>
		/// The defaults describe a 0 to 10 scale with four major ticks between the ends and
		/// precision 1. For these, the Default label format yields 0.0, 2.0, 4.0, 6.0, 8.0 and
		/// 10.0.
		/// </summary>
		protected void SetDefaultValues()
		{
			m_minValue = 0;
			m_maxValue = 10;
			m_majorTickCount = 4;
			m_minorTickCount = 4;
			m_majorTickColor = Color.Red;
			m_minorTickColor = Color.Black;
			m_tickLabelColor = Color.Black;
			m_labelPrecision = 1;
			m_rectangle = new Rectangle(0,0,10,10);

			m_labels = new ArrayList(6);		
			m_font = new System.Drawing.Font("Arial", 8, System.Drawing.FontStyle.Regular);
			this.UpdateLabels();

			m_labelFormat = LabelFormat.Default;
			m_placement = AxisPlacement.Bottom;
			m_bDesignMode = false;
		}
		
		/// <summary>
		/// Only the Default format builds labels, and only when MaxValue is above MinValue;
		/// otherwise the existing list is left as it was.
		/// </summary>
		protected void UpdateLabels()
		{
			if(m_labelFormat == LabelFormat.Default)
			{
				if(m_maxValue > m_minValue)
				{
					// Builds a composite format such as {0:f1} for precision 1, which gives
					// fixed-point text with that many decimals.
					string strFormat = string.Format("0:f{0}", m_labelPrecision);
					string formatString = "{" + strFormat + "}";
					m_labels.Clear();
					string label = string.Format(formatString, m_minValue);
					//first label - min
					m_labels.Add(new TickLabel((double)m_minValue, label));
					//major ticks
					for(int i = 1; i <= m_majorTickCount; i++)
					{
						// The step is computed in decimal before converting to double. For 0 to 10
						// with 4 major ticks the step is 10/5 = 2, so i = 3 gives 6.
						double tickValue = (double)(i*((m_maxValue-m_minValue)/(m_majorTickCount+1)));
						tickValue += (double)m_minValue;
						label = string.Format(formatString, tickValue);
						m_labels.Add(new TickLabel(tickValue, label));
					}
					//last label - max
					label = string.Format(formatString, m_maxValue);
					// The last label uses MaxValue itself rather than a computed step, so the end
					// value is exact.
					m_labels.Add(new TickLabel((double)m_maxValue, label));
				}
			}
		}

		//finds the maximum size of the labels in the axis
		internal float GetMaxLabelSize(Graphics g)
		{
			float maxWidth = 0;
			float width = 0;				
			
			//find the max size of all the labels
			string label = string.Empty;
			foreach(TickLabel tickLabel in m_labels)
			{
				label = tickLabel.Label;
				width = g.MeasureString(label, m_font).Width;
				if(width > maxWidth) maxWidth = width;
			}
			// Adds a 10% margin to the widest width; with no labels the result is 0.
			maxWidth = maxWidth*1.1f;
			return maxWidth;
		}

		/// <summary>
		/// Returns the full measured size of the widest label, without the margin that
		/// GetMaxLabelSize adds. The result is SizeF.Empty when there are no labels.
		/// </summary>
		internal SizeF GetMaxLabelSizeF(Graphics g)
		{
			float maxWidth = 0;
			float width = 0;				
			SizeF size;
			SizeF maxSize = SizeF.Empty;
			
			//find the max size of all the labels
			string label = string.Empty;
			foreach(TickLabel tickLabel in m_labels)
			{
				label = tickLabel.Label;
				size = g.MeasureString(label, m_font);
				width = size.Width;
				if(width > maxWidth)
				{
					maxWidth = width;
					maxSize = size;
				}
			}
			return maxSize;
		}
		#endregion
	}
}
