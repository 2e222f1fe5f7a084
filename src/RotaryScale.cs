/*
 * Draws a scrolling tick scale whose numbers move with a value, so that the current value always
 * sits at the middle of the area. Draw is the entry point: it fills the background, draws a
 * two-tone border, shrinks and clips the area, and then hands off to DrawVertical or
 * DrawHorizontal. Both of those work out a pixel offset from the value, build the labels, draw the
 * minor ticks, the major ticks and the labels, and finally let the Pointer draw over them. Every
 * property setter stores its value and then calls NotifyControl.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Dratalin.HMI
{
	[TypeConverterAttribute(typeof(RotaryScaleConverter))] 
	public class RotaryScale:ViComponent
	{		
		#region variables

		/// <summary>
		/// Number of decimal places in the tick labels; DrawVertical and DrawHorizontal turn it
		/// into a composite format such as "{0:f2}".
		/// </summary>
		protected		int				m_labelPrecision;
		protected		Color			m_backColor			= Color.White; 
		protected		double			m_majorTickIncrement = 10;
		protected		int				m_majorTickCount	= 5;
		protected		int				m_minorTickCount	= 4;
		protected		Color			m_minorTickColor	= Color.Red;
		protected		Color			m_majorTickColor	= Color.Black;
		protected		Color			m_tickLabelColor	= Color.Black;
		protected		bool			m_tickLabelsVisible = true;
		protected		Font			m_tickLabelFont		= new Font("Arial", 8, FontStyle.Regular); 
		#endregion

		#region constructors

		public RotaryScale()
		{
			
		}

		/// <summary>
		/// Sets every field from its argument; the parameterless constructor keeps the field
		/// initializers instead.
		/// </summary>
		public RotaryScale(Color backColor, double majorTickIncrement, int majorTickCount,
			Color majorTickColor, int minorTickCount, Color minorTickColor, Color tickLabelColor,
			bool tickLabelsVisible, Font tickLabelFont, int labelPrecision)
		{
			m_backColor			= backColor; 
			m_majorTickIncrement = majorTickIncrement;
			m_majorTickCount	= majorTickCount;
			m_majorTickColor	= majorTickColor;
			m_minorTickCount	= minorTickCount;
			m_minorTickColor	= minorTickColor;
			m_tickLabelColor	= tickLabelColor;
			m_tickLabelsVisible = tickLabelsVisible;
			m_tickLabelFont		= tickLabelFont;
			m_labelPrecision	= labelPrecision;
		}
		#endregion
			
		#region properties

		/// <summary>
		/// Gets or sets the back color of the scale part of the control.
		/// </summary>
		[DescriptionAttribute("The background color of the scale.")] 
		public Color BackColor
		{
			get{return m_backColor;}
			set{m_backColor=value;	NotifyControl();}
		}
		/// <summary>
		/// Gets or sets the value increment of each major tick.
		/// </summary>
		[DescriptionAttribute("The value increment of each major tick mark.")] 
		[DefaultValue(10)]
		public double MajorTickIncrement
		{
			get{return m_majorTickIncrement;}
			set{m_majorTickIncrement=value;	NotifyControl();}
		}

		/// <summary>
		/// The number of major tick marks on the scale.
		/// </summary>
		[DescriptionAttribute("The number of major tick marks that are visible.")] 
		[DefaultValue(5)]
		public int MajorTickCount
		{
			get{return m_majorTickCount;}
			set{m_majorTickCount=value;	NotifyControl();}
		}

		[DescriptionAttribute("The color of the major tick marks.")] 
		public Color MajorTickColor
		{
			get{return m_majorTickColor;}
			set{m_majorTickColor=value; NotifyControl();}
		}

		[DescriptionAttribute("The number of minor tick marks between each major tick.")] 
		[DefaultValue(4)]
		public int MinorTickCount
		{
			get{return m_minorTickCount;}
			set{m_minorTickCount=value;	NotifyControl();}
		}

		[DescriptionAttribute("The color of the minor tick marks.")] 
		public Color MinorTickColor
		{
			get{return m_minorTickColor;}
			set{m_minorTickColor=value; NotifyControl();}
		}

		[DescriptionAttribute("The color of the major tick labels.")] 
		public Color TickLabelColor
		{
			get{return m_tickLabelColor;}
			set{m_tickLabelColor=value;	NotifyControl();}
		}

		[DescriptionAttribute("Determines the visibity of the major tick labels.")] 
		[DefaultValue(true)]
		public bool TickLabelsVisible
		{
			get{return m_tickLabelsVisible;}
			set{m_tickLabelsVisible=value;	NotifyControl();}
		}

		[DescriptionAttribute("The font of the major tick labels.")] 
		public Font TickLabelFont
		{
			get{return m_tickLabelFont;}
			set{m_tickLabelFont=value;		NotifyControl();}
		}

		/// <summary>
		/// Gets or sets the label precision.
		/// </summary>
		/// <value>The label precision.</value>
		[DescriptionAttribute("The precision (number of decimal places) of the major tick labels.")] 
		public int LabelPrecision
		{
			get{return m_labelPrecision;}
			set{m_labelPrecision=value;	NotifyControl();}
		}
		#endregion
		#region methods
		/// <summary>
		/// Draws the specified g.
		/// </summary>
		/// <param name="g">The g.</param>
		/// <param name="rectangle">The rectangle.</param>
		/// <param name="vertical">if set to <c>true</c> [vertical].</param>
		/// <param name="value">The value.</param>
		/// <param name="borderColor">Color of the border.</param>
		/// <param name="borderShadowColor">Color of the border shadow.</param>
		/// <param name="pointer">The pointer.</param>
		internal virtual void Draw(Graphics g, Rectangle rectangle, bool vertical, double value, Color borderColor, Color borderShadowColor, Pointer pointer)
		{
			SolidBrush backFillBrush = new SolidBrush(m_backColor);
			g.FillRectangle(backFillBrush,rectangle);
			
			Pen borderPen = new Pen(borderColor);
			
			// Top and left edges use borderColor and bottom and right edges use borderShadowColor,
			// which gives the frame its two-tone look.
			g.DrawLine(borderPen, rectangle.Left, rectangle.Top, rectangle.Right, rectangle.Top);
			g.DrawLine(borderPen, rectangle.Left, rectangle.Top, rectangle.Left, rectangle.Bottom);

			borderPen.Dispose();
			borderPen = new Pen(borderShadowColor);
			g.DrawLine(borderPen, rectangle.Left, rectangle.Bottom, rectangle.Right, rectangle.Bottom);
			g.DrawLine(borderPen, rectangle.Right, rectangle.Top, rectangle.Right, rectangle.Bottom);
			// Shrinks the area by one pixel on each side so the ticks and labels stay inside the
			// border lines.
			rectangle.Inflate(-1,-1);

			backFillBrush.Dispose();
			borderPen.Dispose();

			// Scrolling ticks and labels are computed beyond the visible area, so the clip hides
			// anything outside it. The clip is left set on g when this method returns.
			g.SetClip(rectangle);
			if (vertical)
				DrawVertical(g, rectangle, value, pointer);
			else
				DrawHorizontal(g, rectangle, value, pointer);
		}

		/// <summary>
		/// Draws the vertical.
		/// </summary>
		/// <param name="g">The g.</param>
		/// <param name="rectangle">The rectangle.</param>
		/// <param name="value">The value.</param>
		/// <param name="pointer">The pointer.</param>
		protected void DrawVertical(Graphics g, Rectangle rectangle, double value, Pointer pointer)
		{
			//major tick
			double offset = 0;
			// Pixel distance between neighbouring major ticks; a height of 100 with 5 major ticks
			// gives 20.
			double majorTickSpace = (double)rectangle.Height/m_majorTickCount;

			//calc pixel offset
			double dblMTline = System.Math.Floor(value / m_majorTickIncrement);
			// Math.Floor keeps the residual in the range from zero up to the increment, negative
			// values included. For example, -3 with increment 10 gives line -1 and residual 7.
			double dblResidual = value - dblMTline * m_majorTickIncrement;
			offset = dblResidual * (majorTickSpace)/m_majorTickIncrement;
			//-----------------------------

			if ((m_majorTickCount % 2) != 0) //if odd
				offset -= (majorTickSpace / 2);   
			
			// One label more than the tick count, because the loop below runs from 0 through
			// m_majorTickCount inclusive.
			string[] labels = new string[m_majorTickCount + 1];

			// Starts the labels half the tick count (integer division) of increments below the
			// current major line. Example: height 100, 5 ticks, increment 10, value 37. The line
			// is 3 and the residual 7, so the offset is 14, minus 10 because the count is odd,
			// giving 4. firstLabel is 30 - 2*10 = 10, and label 30 sits at Bottom+4-40. Value 37
			// lies 14 px above that, which is Bottom-50, the middle.
			double firstLabel = dblMTline * m_majorTickIncrement - (m_majorTickCount / 2) * m_majorTickIncrement;
			string format= string.Format(@"0:f{0}",m_labelPrecision);
			// With precision 2 this gives "{0:f2}", so the value 10 is printed as "10.00".
			string formatString = "{"+format+"}";

			for (int i=0; i <= m_majorTickCount; i++)
			{
				labels[i] = string.Format(formatString, firstLabel+i*m_majorTickIncrement);
			}

			//measure first label as they're all the same size...
			double labelHeight = GetLabelSize(g, labels[0], m_tickLabelFont).Height;	
			//..but find the widest label so things are the same size
			GetMaxLabelSize(g, labels); 
			
			// Minor ticks divide each major gap into m_minorTickCount+1 equal parts.
			double minorTickSpace = majorTickSpace/(m_minorTickCount+1);

			double Y	= rectangle.Bottom+offset;
			int xLeft	= rectangle.Left;
			// The major ticks reach Pointer.Size pixels in from each side, and the minor ticks
			// reach half of that.
			int xLeftIn = xLeft + pointer.Size;
			int xLeftMn = xLeft + pointer.Size/2;
			int xRight	= rectangle.Right;
			int xRightIn= xRight - pointer.Size;
			int xRightMn= xRight - pointer.Size/2;

			double mtY	= Y;
			// The label box spans the full width, so DrawStringCenter centers each label
			// horizontally between the two rows of ticks.
			Rectangle labelRect = new Rectangle(xLeft, 0, rectangle.Width, (int)labelHeight);
			double dblTickY;
				
			Pen majorPen = new Pen(this.m_majorTickColor);
			Pen minorPen = new Pen(this.m_minorTickColor);
			SolidBrush labelBrush = new SolidBrush(this.m_tickLabelColor);

			//Lower MinorTicks	
			for (int i=1; i <= this.m_minorTickCount; i++)
			{			
				// These minor ticks lie below the first major tick, where Y can sit above or below
				// Bottom depending on the offset.
				dblTickY = Y + i * minorTickSpace;
				g.DrawLine(minorPen, xLeft, (int)dblTickY, xLeftMn, (int)dblTickY);
				g.DrawLine(minorPen, xRight, (int)dblTickY, xRightMn, (int)dblTickY);
			}
			for(int i=0; i <= m_majorTickCount; i++)
			{	
				//Label
				mtY=Y-i*majorTickSpace;

				//Ticks
				g.DrawLine(majorPen, xLeft, (int)mtY, xLeftIn, (int)mtY);
				g.DrawLine(majorPen, xRight, (int)mtY, xRightIn, (int)mtY);
			
				//MinorTicks
				for (int k=1; k <= this.m_minorTickCount; k++)
				{			
					dblTickY = mtY - k * minorTickSpace;
					g.DrawLine(minorPen, xLeft, (int)dblTickY, xLeftMn, (int)dblTickY);
					g.DrawLine(minorPen, xRight, (int)dblTickY, xRightMn, (int)dblTickY);
				}

				// The label box's Y is placed so that the label's height is centered on its major
				// tick.
				labelRect.Y = (int)(mtY - labelHeight/2);
				DrawStringCenter(g, labelBrush, labelRect, labels[i], m_tickLabelFont);
			}
			majorPen.Dispose();
			minorPen.Dispose();
			labelBrush.Dispose();
			// The pointer is drawn last so that it appears on top of the ticks and labels.
			pointer.Draw(g, rectangle, true);
		}

		/// <summary>
		/// Draws the horizontal.
		/// </summary>
		/// <param name="g">The g.</param>
		/// <param name="rectangle">The rectangle.</param>
		/// <param name="value">The value.</param>
		/// <param name="pointer">The pointer.</param>
		protected void DrawHorizontal(Graphics g, Rectangle rectangle, double value, Pointer pointer)
		{
			//major tick
			double offset = 0;
			// This is the same scheme as DrawVertical, but across the width, with ticks growing
			// from the top and bottom edges and the value increasing to the right.
			double majorTickSpace = (double)rectangle.Width/m_majorTickCount;

			//calc pixel offset
			double dblMTline = System.Math.Floor(value / m_majorTickIncrement);
			double dblResidual = value - dblMTline * m_majorTickIncrement;
			offset = dblResidual * (majorTickSpace)/m_majorTickIncrement;
			//-----------------------------

			if ((m_majorTickCount % 2 )!= 0) //if odd
				offset -= (majorTickSpace / 2);   
			
			string[] labels = new string[m_majorTickCount + 1];

			double firstLabel = dblMTline * m_majorTickIncrement - (m_majorTickCount / 2) * m_majorTickIncrement;
			string format= string.Format("0:f{0}",m_labelPrecision);
			string formatString = "{"+format+"}";

			for (int i=0; i <= m_majorTickCount; i++)
			{
				labels[i] = string.Format(formatString, firstLabel+i*m_majorTickIncrement);
			}

			//measure first label as they're all the same size...
			double labelHeight = GetLabelSize(g, labels[0], m_tickLabelFont).Height;	

			//..but find the widest label so things are the same size
			float  maxSize = GetMaxLabelSize(g, labels);   
			double minorTickSpace = majorTickSpace/(m_minorTickCount+1);

			// Subtracting the offset moves the ticks left as the value grows. With width 100, 5
			// ticks, increment 10 and value 37, the offset is 4, and label 30 lands at Left-4+40.
			// Value 37 then sits 14 px further right, at Left+50, the middle.
			double x	= rectangle.Left-offset;
			int yTop	= rectangle.Top;
			int yTopIn	= yTop + pointer.Size;
			int yTopMn	= yTop + pointer.Size/2;
			int yBot	= rectangle.Bottom;
			int yBotIn	= yBot - pointer.Size;
			int yBotMn	= yBot - pointer.Size/2;

			double mtX	= x;
			double dblTickX;
			// The labels are centered vertically in the area, between the top and bottom rows of
			// ticks.
			int labelY  = rectangle.Y + (int)((rectangle.Height - labelHeight) /2);
			// The box is as wide as the widest label, plus its margin, so every label is centered
			// within the same width.
			Rectangle labelRect = new Rectangle(0, labelY, (int)maxSize, (int)labelHeight);
				
			Pen majorPen = new Pen(this.m_majorTickColor);
			Pen minorPen = new Pen(this.m_minorTickColor);

			SolidBrush labelBrush = new SolidBrush(this.m_tickLabelColor);

			//Left MinorTicks
			for (int i=1; i <= this.m_minorTickCount; i++)
			{			
				// These minor ticks fill the gap to the left of the first major tick.
				dblTickX = x - i * minorTickSpace;
				g.DrawLine(minorPen, (int)dblTickX, yTop, (int)dblTickX, yTopMn);
				g.DrawLine(minorPen, (int)dblTickX, yBot, (int)dblTickX, yBotMn);
			}

			for(int i=0; i <= m_majorTickCount; i++)
			{	
				//Label
				mtX=x+i*majorTickSpace;

				//Ticks
				g.DrawLine(majorPen, (int)mtX, yTop, (int)mtX, yTopIn);
				g.DrawLine(majorPen, (int)mtX, yBot, (int)mtX, yBotIn);						

				//MinorTicks
				for (int k=1; k <= this.m_minorTickCount; k++)
				{			
					dblTickX = mtX + k * minorTickSpace;
					g.DrawLine(minorPen, (int)dblTickX, yTop, (int)dblTickX, yTopMn);
					g.DrawLine(minorPen, (int)dblTickX, yBot, (int)dblTickX, yBotMn);
				}
				

				// Shifting by half the box width centers the box, and so the label, on its major
				// tick.
				labelRect.X = (int)(mtX-maxSize/2);
				DrawStringCenter(g, labelBrush, labelRect, labels[i], m_tickLabelFont);
			}
			majorPen.Dispose();
			minorPen.Dispose();
			labelBrush.Dispose();
			pointer.Draw(g, rectangle, false);
		}

		protected SizeF GetLabelSize(Graphics g, string label, Font font)
		{
			return g.MeasureString(label, font);
		}

		protected void DrawStringCenter(Graphics g, SolidBrush brush, Rectangle rect, string str, Font font)
		{
			
			// Centers only horizontally, and the text top is rect.Y. For a 30-pixel box and
			// 20-pixel text, x is rect.X+5.
			float x = rect.X + (rect.Width - GetLabelSize(g, str, font).Width)/2;
			g.DrawString(str, font, brush, x, rect.Y);
		}

		/// <summary>
		/// Measures every label with the tick label font and returns the widest width. An empty
		/// array gives 0.
		/// </summary>
		internal float GetMaxLabelSize(Graphics g, string[] labels)
		{
			float maxSize = 0;
			float size = 0;
			foreach(string s in labels)
			{
				size  = g.MeasureString(s, this.m_tickLabelFont).Width;
				if (size > maxSize)
					maxSize = size;
			}
			// Adds a 10% margin; a widest label of 25 px gives 27.5.
			maxSize *= 1.1f;

			return maxSize;
		}
		#endregion
	}
}
