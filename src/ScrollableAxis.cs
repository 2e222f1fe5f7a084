/*
 * Specializes Axis into a scale whose range starts at -100 to 0. Its MinValue and MaxValue setters
 * store any value with no range check and then relabel. The four-argument Draw sends Left
 * placement to the inherited DrawLeft and Bottom placement to a DrawBottom driven by
 * caller-supplied tables of tick positions; other placements draw nothing. The table-driven
 * DrawBottom records the positions it draws in the same tick arrays the scale exposes internally,
 * then draws the units through DrawUnitsBottom.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections;

namespace Dratalin.HMI
{
	[TypeConverter(typeof(ScrollableAxisTypeConverter))]
	public class ScrollableAxis:Axis
	{
		/// <summary>
		/// Range and tick counts are overwritten after the base constructor runs, so UpdateLabels
		/// is called again to match the new range.
		/// </summary>
		public ScrollableAxis():base()
		{
			m_minValue = -100;
			m_maxValue = 0;
			m_majorTickCount = 1;
			m_minorTickCount = 4;
			UpdateLabels();
		}
		public ScrollableAxis(AxisPlacement placement):base(placement)
		{
			m_minValue = -100;
			m_maxValue = 0;
			m_majorTickCount = 1;
			m_minorTickCount = 4;
			UpdateLabels();
		}
		/// <summary>
		/// Keeps the given tick counts and replaces only the range, with -100 to 0.
		/// </summary>
		public ScrollableAxis(int majTickCount, int minTickCount, Color majTickColor, Color minTickColor,
			Color tickLabelColor, Font font, int labelPrecision, string units,
			AxisPlacement placement):base(majTickCount, minTickCount, majTickColor,
				minTickColor, tickLabelColor, font, labelPrecision, units, placement)
		{
			m_minValue = -100;
			m_maxValue = 0;
			UpdateLabels();
		}

		#region Properties
		[Browsable(false)]
		public override double MinValue
		{
			get
			{
				return m_minValue;
			}
			set
			{
				m_minValue = value;
				UpdateLabels();
			}
		}

		[Browsable(false)]
		public override double MaxValue
		{
			get
			{
				return m_maxValue;
			}
			set
			{
				m_maxValue = value;
				UpdateLabels();
			}
		}

		#endregion

		#region Drawing Methods
		internal virtual void Draw(Graphics g, Rectangle rc, Hashtable majorTickTable, Hashtable minorTickTable)
		{
			if(m_placement == AxisPlacement.Left)
				DrawLeft(g, rc);
			else if(m_placement == AxisPlacement.Bottom)
				DrawBottom(g, rc, majorTickTable, minorTickTable);
		}

			/// <summary>
			/// Draws minor and major ticks hanging down from rc.Top: minor ticks are half a label
			/// height long and major ticks a full label height. No minor tick is skipped at major
			/// positions.
			/// </summary>
			protected override void DrawBottom(Graphics g, Rectangle rc)
		{
			int i;

			int majTickCount = m_majorTickCount + 1;
			int minTickCount = m_minorTickCount + 1;
			int numTicks = minTickCount * majTickCount;
			
			int labelHeight = (int)GetLabelSize(g, ((TickLabel)m_labels[0]).Label, LabelFont).Height;
			//finds the maximum size of the labels
			float labelWidth = GetMaxLabelSize(g);

			//draw minor ticks
			float interval = (float)(rc.Right - rc.Left) / numTicks;
			float x = rc.X;
			float y  = rc.Y;
			float endY = y + (float)labelHeight/2;
			m_minorTickXValues = new float[numTicks + 1];

			Pen pen = new Pen(m_minorTickColor);
			for(i = 0; i <= numTicks; i++)
			{
				m_minorTickXValues[i] = x;
				g.DrawLine(pen, (int)x, (int)y, (int)x, (int)endY);
				x += interval;
			}
			pen.Dispose();

			//draw major ticks
			x = rc.X;
			y = rc.Y;
			endY = y + labelHeight;
			interval = (float)(rc.Right - rc.Left) / majTickCount;
			m_majorTickXValues = new float[majTickCount + 1];
			pen = new Pen(m_majorTickColor);
			for(i = 0; i <= majTickCount; i++)
			{
				m_majorTickXValues[i] = x;
				g.DrawLine(pen, (int)x, (int)y, (int)x, (int)endY);
				x += interval;
			}
			pen.Dispose();

			//draw labels
			y = rc.Bottom - labelHeight;
			x = rc.X - labelWidth/2;
			SolidBrush sb = new SolidBrush(m_tickLabelColor);
			for(i = 0; i <= majTickCount; i++)
			{
				TickLabel tl = (TickLabel)m_labels[i];
				double tickvalue = tl.Value;
				if(tickvalue >= 0)
				{
					string s = tl.Label;
					Rectangle r = new Rectangle((int)x, (int)y, (int)labelWidth, labelHeight);
					// A label that starts left of rc is shifted so its left edge meets rc.Left and
					// is drawn left-aligned. One that ends past rc.Right is shifted back and drawn
					// right-aligned.
					if(r.Left < rc.Left)
					{
						r.Offset(rc.Left - r.Left, 0);
						g.DrawString(s, m_font, sb, r.X, r.Y);
					}
					if(r.Right > rc.Right)
					{
						r.Offset(rc.Right - r.Right, 0);
						DrawStringRight(g, sb, r, s, m_font);
					}
				
				}
				x += interval;
			}
			sb.Dispose();
			DrawUnitsBottom(g, rc);


		}

		/// <summary>
		/// majorTickTable must map label strings to boxed float x positions, and minorTickTable
		/// must hold float x positions as its values. Other types cause an InvalidCastException in
		/// the casts below.
		/// </summary>
		protected virtual void DrawBottom(Graphics g, Rectangle rc, Hashtable majorTickTable, Hashtable minorTickTable)
		{
			//draw tick labels
			int labelHeight = 10;
			// Label height is measured from the first major key. An empty table makes ide.Key
			// throw, which lands in the empty catch and keeps the height at 10.
			try
			{
				IDictionaryEnumerator ide = majorTickTable.GetEnumerator();
				ide.MoveNext();
				SizeF sz = GetLabelSize(g, (string)ide.Key, LabelFont);
				labelHeight = (int)sz.Height;
			}
			catch
			{
			}
			float x,y;
			float endY;

			//draw minor ticks
			RectangleF rcF = rc;
			y = rcF.Y;
			endY = y + (float)labelHeight/2;
			m_minorTickXValues = new float[minorTickTable.Count];
			int cnt = 0;
			Pen pen = new Pen(m_minorTickColor);
			// Positions are copied in Hashtable enumeration order, which is not sorted by value,
			// so the arrays need not run left to right.
			foreach(float f in minorTickTable.Values)
			{
				m_minorTickXValues[cnt] = f;
				g.DrawLine(pen, (int)f, (int)y, (int)f, (int)endY);
				cnt++;
			}
			pen.Dispose();

			//draw major ticks
			y = rcF.Y;
			endY = y + labelHeight;
			m_majorTickXValues = new float[majorTickTable.Count];
			cnt = 0;
			pen = new Pen(m_majorTickColor);
			foreach(float x1 in majorTickTable.Values)
			{
				m_majorTickXValues[cnt] = x1;
				g.DrawLine(pen, (int)x1, (int)y, (int)x1, (int)endY);
				cnt++;
			}
			pen.Dispose();

			//draw labels
			y = rcF.Bottom - labelHeight;
			SolidBrush sb = new SolidBrush(m_tickLabelColor);
			foreach(DictionaryEntry de in majorTickTable)
			{
				x = (float)de.Value;
				string s = (string)de.Key;
				// Each label box is 10% wider than its text and centered on the tick x.
				float width = 1.1f *g.MeasureString(s, m_font).Width;
				x -= (width/2);
				Rectangle r = new Rectangle((int)x, (int)y, (int)width, labelHeight);

				// Boxes crossing the left edge are moved flush to it and drawn left-aligned, and
				// those crossing the right edge are moved flush to it and drawn right-aligned. All
				// others are drawn centered.
				if(r.Left < rcF.Left)
				{
					r.Offset((int)(rcF.Left - r.Left), 0);
					// Keys containing Placeholder still occupy their tick position but print no
					// text.
					if(s.IndexOf("Placeholder") == -1)
						g.DrawString(s, m_font, sb, r.X, r.Y);
				}
				else if(r.Right > rcF.Right)
				{
					r.Offset((int)(rcF.Right - r.Right), 0);
					if(s.IndexOf("Placeholder") == -1)
						DrawStringRight(g, sb, r, s, m_font);
				}
				else
				{
					if(s.IndexOf("Placeholder") == -1)
						DrawStringCenter(g, sb, r, s, m_font);
				}
			}
			sb.Dispose();
			DrawUnitsBottom(g, rc);
		}
		#endregion
	}
}
