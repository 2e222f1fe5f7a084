/*
 * Draws one seven-segment character plus a decimal point with GDI+. Setting Value or DecimalPoint
 * recomputes eight on/off flags in SetSegmentOnOff. Resize stores the target rectangle and
 * rebuilds the eight polygons in SetSegmentPolygons. Draw fills every polygon in either the on or
 * the off colour. Resize must run before Draw shows anything, because Draw does nothing while the
 * stored rectangle is empty, and colour changes only show on the next Draw.
 */
using System;
using System.Drawing;

namespace Dratalin.HMI
{
	internal class LedSegment
	{
		protected bool			m_DecimalPoint;
		protected Color			m_OnColor		= Color.LimeGreen;
		protected Color			m_OffColor		= Color.FromArgb(0,64,64);
		protected Color			m_BackColor		= Color.Black;
		/// <summary>
		/// One polygon per segment, in this order: top, top right, bottom right, bottom, bottom
		/// left, top left, centre, then the decimal point at index 7. Entries stay null until
		/// Resize fills them.
		/// </summary>
		protected Point[][]		m_SegmentPoint	= new Point[8][];
		/// <summary>
		/// Parallel to m_SegmentPoint; index 7 mirrors m_DecimalPoint, and indexes 0–6 come from
		/// the character.
		/// </summary>
		protected bool[]		m_SegmentOnOff	= new bool[8];
		protected String		m_Value			= "8";
		/// <summary>
		/// Rectangle.Empty means no layout exists yet, and Draw checks for exactly this value.
		/// </summary>
		protected Rectangle		m_Rectangle		= Rectangle.Empty;

		public LedSegment(String value, bool decimalPoint, Color onColor, Color offColor, Color backColor)
		{
			m_Value = value;
			m_DecimalPoint = decimalPoint;
			// Flags are computed from the character and the point flag only; the colours set
			// afterwards play no part in them.
			SetSegmentOnOff(m_Value,m_DecimalPoint);
			m_OnColor		= onColor;
			m_OffColor		= offColor;
			m_BackColor		= backColor;
		}
		public String Value
		{
			get{ return this.m_Value;}
			set
			{
				this.m_Value = value;
				// Recomputes the flags immediately but does not repaint; the caller must call Draw
				// to show the change.
				SetSegmentOnOff(this.m_Value,this.m_DecimalPoint);
			}
		}
		public bool DecimalPoint
		{
			get{ return this.m_DecimalPoint;}
			set
			{
				this.m_DecimalPoint = value;
				SetSegmentOnOff(this.m_Value,this.m_DecimalPoint);
			}
		}
		public Color OnColor
		{
			get{ return this.m_OnColor;}
			set
			{
				// Stored only; it takes effect the next time DrawSegments runs.
				this.m_OnColor = value;
			}
		}
		public Color OffColor
		{
			get{ return this.m_OffColor;}
			set
			{
				this.m_OffColor = value;
			}
		}
		public Color BackColor
		{
			get{ return this.m_BackColor;}
			set
			{
				this.m_BackColor = value;
			}
		}
		public void Resize(Rectangle rc)
		{
			// The rectangle is kept for Draw's background fill and emptiness check.
			// SetSegmentPolygons receives a copy because Rectangle is a struct, so its width
			// reduction does not alter m_Rectangle.
			m_Rectangle = rc;
			SetSegmentPolygons(rc);
		}

		public void Draw(Graphics g, bool repaint)
		{
			// Before Resize, the polygon arrays are still null, so drawing is skipped entirely.
			// Calling Resize with Rectangle.Empty also switches drawing off.
			if(m_Rectangle != Rectangle.Empty)
			{
				// With repaint false, only the segment shapes are painted, so pixels between
				// segments keep whatever was there before.
				if(repaint)
				{
					SolidBrush brush = new SolidBrush(this.m_BackColor);
					g.FillRectangle(brush,m_Rectangle);
					brush.Dispose(); 
				}
				DrawSegments(g);
			}
		}
		private void DrawSegments(Graphics g)
		{
			// The brush created here is disposed unused on the first pass. Each pass disposes the
			// previous brush before making a new one, and the last brush is released after the
			// loop.
			SolidBrush brush = new SolidBrush(m_OffColor);
			for(int i=0; i<8; i++)
			{
				brush.Dispose();
				if(m_SegmentOnOff[i])
					brush = new SolidBrush(m_OnColor);
				else
					brush = new SolidBrush(m_OffColor);
				// Unlit segments are still filled, in OffColor, so the full digit outline remains
				// visible as dim shapes.
				g.FillPolygon(brush,m_SegmentPoint[i]);
			}
			brush.Dispose(); 
		}

		private	void SetSegmentOnOff(String value, bool point)
		{
			// The decimal point is set before the switch, so it updates even when the character
			// matches no case.
			m_SegmentOnOff[7] = point;
			// Matching is exact and case-sensitive. Any other string, including null or "o",
			// matches nothing and leaves segments 0–6 as the previous character set them. For
			// example, "7" lights only 0, 1 and 2 (top, top right, bottom right), while "L" lights
			// 3, 4 and 5.
			switch (value)
			{
				case " ":
					m_SegmentOnOff[0] = false;
					m_SegmentOnOff[1] = false;
					m_SegmentOnOff[2] = false;
					m_SegmentOnOff[3] = false;
					m_SegmentOnOff[4] = false;
					m_SegmentOnOff[5] = false;
					m_SegmentOnOff[6] = false;
					break;
				case "0":
					m_SegmentOnOff[0] = true;
					m_SegmentOnOff[1] = true;
					m_SegmentOnOff[2] = true;
					m_SegmentOnOff[3] = true;
					m_SegmentOnOff[4] = true;
					m_SegmentOnOff[5] = true;
					m_SegmentOnOff[6] = false;
					break;
				case "1":
					m_SegmentOnOff[0] = false;
					m_SegmentOnOff[1] = true;
					m_SegmentOnOff[2] = true;
					m_SegmentOnOff[3] = false;
					m_SegmentOnOff[4] = false;
					m_SegmentOnOff[5] = false;
					m_SegmentOnOff[6] = false;
					break;
				case "2":
					m_SegmentOnOff[0] = true;
					m_SegmentOnOff[1] = true;
					m_SegmentOnOff[2] = false;
					m_SegmentOnOff[3] = true;
					m_SegmentOnOff[4] = true;
					m_SegmentOnOff[5] = false;
					m_SegmentOnOff[6] = true;
					break;
				case "3":
					m_SegmentOnOff[0] = true;
					m_SegmentOnOff[1] = true;
					m_SegmentOnOff[2] = true;
					m_SegmentOnOff[3] = true;
					m_SegmentOnOff[4] = false;
					m_SegmentOnOff[5] = false;
					m_SegmentOnOff[6] = true;
					break;
				case "4":
					m_SegmentOnOff[0] = false;
					m_SegmentOnOff[1] = true;
					m_SegmentOnOff[2] = true;
					m_SegmentOnOff[3] = false;
					m_SegmentOnOff[4] = false;
					m_SegmentOnOff[5] = true;
					m_SegmentOnOff[6] = true;
					break;
				case "5":
					m_SegmentOnOff[0] = true;
					m_SegmentOnOff[1] = false;
					m_SegmentOnOff[2] = true;
					m_SegmentOnOff[3] = true;
					m_SegmentOnOff[4] = false;
					m_SegmentOnOff[5] = true;
					m_SegmentOnOff[6] = true;
					break;
				case "6":
					m_SegmentOnOff[0] = true;
					m_SegmentOnOff[1] = false;
					m_SegmentOnOff[2] = true;
					m_SegmentOnOff[3] = true;
					m_SegmentOnOff[4] = true;
					m_SegmentOnOff[5] = true;
					m_SegmentOnOff[6] = true;
					break;
				case "7":
					m_SegmentOnOff[0] = true;
					m_SegmentOnOff[1] = true;
					m_SegmentOnOff[2] = true;
					m_SegmentOnOff[3] = false;
					m_SegmentOnOff[4] = false;
					m_SegmentOnOff[5] = false;
					m_SegmentOnOff[6] = false;
					break;
				case "8":
					m_SegmentOnOff[0] = true;
					m_SegmentOnOff[1] = true;
					m_SegmentOnOff[2] = true;
					m_SegmentOnOff[3] = true;
					m_SegmentOnOff[4] = true;
					m_SegmentOnOff[5] = true;
					m_SegmentOnOff[6] = true;
					break;
				case "9":
					m_SegmentOnOff[0] = true;
					m_SegmentOnOff[1] = true;
					m_SegmentOnOff[2] = true;
					m_SegmentOnOff[3] = true;
					m_SegmentOnOff[4] = false;
					m_SegmentOnOff[5] = true;
					m_SegmentOnOff[6] = true;
					break;
				// Identical pattern to "0".
				case "O":
					m_SegmentOnOff[0] = true;
					m_SegmentOnOff[1] = true;
					m_SegmentOnOff[2] = true;
					m_SegmentOnOff[3] = true;
					m_SegmentOnOff[4] = true;
					m_SegmentOnOff[5] = true;
					m_SegmentOnOff[6] = false;
					break;
				case "L":
					m_SegmentOnOff[0] = false;
					m_SegmentOnOff[1] = false;
					m_SegmentOnOff[2] = false;
					m_SegmentOnOff[3] = true;
					m_SegmentOnOff[4] = true;
					m_SegmentOnOff[5] = true;
					m_SegmentOnOff[6] = false;
					break;
				case "-":
					m_SegmentOnOff[0] = false;
					m_SegmentOnOff[1] = false;
					m_SegmentOnOff[2] = false;
					m_SegmentOnOff[3] = false;
					m_SegmentOnOff[4] = false;
					m_SegmentOnOff[5] = false;
					m_SegmentOnOff[6] = true;
					break;
			}
		}
		private void SetSegmentPolygons(Rectangle rc)
		{
			// Segment thickness scales with height, with a floor of 2 pixels. For example, a
			// height of 64 gives 4, and a height of 20 gives 20/16 = 1, raised to 2. The width is
			// reduced by thickness + 4, so for thickness 4 the digit's right edge moves 8 pixels
			// left; the dot then spans Right+2 to Right+6, leaving a 2-pixel margin.
			int width = Math.Max(2,rc.Height/16);
			rc.Width -= width + 4; // leave space for DP

			int offset = 1; // pixel spacing between adjacent segments
			for(int i=0; i<8; i++)
			{
				// Every segment gets six points, because the centre segment is a hexagon. The
				// other segments are quadrilaterals and pad points 4 and 5 with copies of point 3.
				m_SegmentPoint[i] = new Point[6];
				switch (i)
				{
					// Outer edge lies on the top border, inset 1 pixel at each end; the inner edge
					// is inset by the thickness both across and down, which gives 45-degree
					// bevelled ends. For example, with Left 0, Right 56 and thickness 4, the
					// points are (1,0), (55,0), (51,4), (5,4).
					case 0: // top horizontal
						m_SegmentPoint[i][0].X = rc.Left+offset;
						m_SegmentPoint[i][0].Y = rc.Top;
						m_SegmentPoint[i][1].X = rc.Right-offset;
						m_SegmentPoint[i][1].Y = rc.Top;
						m_SegmentPoint[i][2].X = m_SegmentPoint[i][1].X-width;
						m_SegmentPoint[i][2].Y = m_SegmentPoint[i][1].Y+width;
						m_SegmentPoint[i][3].X = m_SegmentPoint[i][0].X+width;
						m_SegmentPoint[i][3].Y = m_SegmentPoint[i][1].Y+width;
						m_SegmentPoint[i][4].X = m_SegmentPoint[i][3].X;
						m_SegmentPoint[i][4].Y = m_SegmentPoint[i][3].Y;
						m_SegmentPoint[i][5].X = m_SegmentPoint[i][3].X;
						m_SegmentPoint[i][5].Y = m_SegmentPoint[i][3].Y;
						break;
					// Outer edge lies on the right border, from just below the top down to 1 pixel
					// above the vertical midpoint; the inner edge sits one thickness to the left
					// and is shortened by the thickness at both ends.
					case 1: // top right vertical
						m_SegmentPoint[i][0].X = rc.Right;
						m_SegmentPoint[i][0].Y = rc.Top+1;
						m_SegmentPoint[i][1].X = rc.Right;
						m_SegmentPoint[i][1].Y = (rc.Top+rc.Bottom)/2-offset;
						m_SegmentPoint[i][2].X = m_SegmentPoint[i][1].X-width;
						m_SegmentPoint[i][2].Y = m_SegmentPoint[i][1].Y-width;
						m_SegmentPoint[i][3].X = m_SegmentPoint[i][1].X-width;
						m_SegmentPoint[i][3].Y = m_SegmentPoint[i][0].Y+width;
						m_SegmentPoint[i][4].X = m_SegmentPoint[i][3].X;
						m_SegmentPoint[i][4].Y = m_SegmentPoint[i][3].Y;
						m_SegmentPoint[i][5].X = m_SegmentPoint[i][3].X;
						m_SegmentPoint[i][5].Y = m_SegmentPoint[i][3].Y;
						break;
					// Mirrors the upper right segment below the midpoint, running from midpoint+1
					// to Bottom-1.
					case 2: // bot right vertical
						m_SegmentPoint[i][0].X = rc.Right;
						m_SegmentPoint[i][0].Y = (rc.Top+rc.Bottom)/2+offset;
						m_SegmentPoint[i][1].X = rc.Right;
						m_SegmentPoint[i][1].Y = rc.Bottom-offset;
						m_SegmentPoint[i][2].X = m_SegmentPoint[i][1].X-width;
						m_SegmentPoint[i][2].Y = m_SegmentPoint[i][1].Y-width;
						m_SegmentPoint[i][3].X = m_SegmentPoint[i][1].X-width;
						m_SegmentPoint[i][3].Y = m_SegmentPoint[i][0].Y+width;
						m_SegmentPoint[i][4].X = m_SegmentPoint[i][3].X;
						m_SegmentPoint[i][4].Y = m_SegmentPoint[i][3].Y;
						m_SegmentPoint[i][5].X = m_SegmentPoint[i][3].X;
						m_SegmentPoint[i][5].Y = m_SegmentPoint[i][3].Y;
						break;
					// Points run right to left, mirroring the top segment upward from the bottom
					// border.
					case 3: // bot horizontal
						m_SegmentPoint[i][0].X = rc.Right-offset;
						m_SegmentPoint[i][0].Y = rc.Bottom;
						m_SegmentPoint[i][1].X = rc.Left+offset;
						m_SegmentPoint[i][1].Y = rc.Bottom;
						m_SegmentPoint[i][2].X = m_SegmentPoint[i][1].X+width;
						m_SegmentPoint[i][2].Y = m_SegmentPoint[i][1].Y-width;
						m_SegmentPoint[i][3].X = m_SegmentPoint[i][0].X-width;
						m_SegmentPoint[i][3].Y = m_SegmentPoint[i][1].Y-width;
						m_SegmentPoint[i][4].X = m_SegmentPoint[i][3].X;
						m_SegmentPoint[i][4].Y = m_SegmentPoint[i][3].Y;
						m_SegmentPoint[i][5].X = m_SegmentPoint[i][3].X;
						m_SegmentPoint[i][5].Y = m_SegmentPoint[i][3].Y;
						break;
					// The left verticals mirror the right ones, with the inner edge moved right by
					// the thickness instead of left.
					case 4: // bot left vertical
						m_SegmentPoint[i][0].X = rc.Left;
						m_SegmentPoint[i][0].Y = rc.Bottom-offset;
						m_SegmentPoint[i][1].X = rc.Left;
						m_SegmentPoint[i][1].Y = (rc.Top+rc.Bottom)/2+offset;
						m_SegmentPoint[i][2].X = m_SegmentPoint[i][1].X+width;
						m_SegmentPoint[i][2].Y = m_SegmentPoint[i][1].Y+width;
						m_SegmentPoint[i][3].X = m_SegmentPoint[i][1].X+width;
						m_SegmentPoint[i][3].Y = m_SegmentPoint[i][0].Y-width;
						m_SegmentPoint[i][4].X = m_SegmentPoint[i][3].X;
						m_SegmentPoint[i][4].Y = m_SegmentPoint[i][3].Y;
						m_SegmentPoint[i][5].X = m_SegmentPoint[i][3].X;
						m_SegmentPoint[i][5].Y = m_SegmentPoint[i][3].Y;
						break;
					case 5: // top left vertical
						m_SegmentPoint[i][0].X = rc.Left;
						m_SegmentPoint[i][0].Y = (rc.Top+rc.Bottom)/2-offset;
						m_SegmentPoint[i][1].X = rc.Left;
						m_SegmentPoint[i][1].Y = rc.Top+offset;
						m_SegmentPoint[i][2].X = m_SegmentPoint[i][1].X+width;
						m_SegmentPoint[i][2].Y = m_SegmentPoint[i][1].Y+width;
						m_SegmentPoint[i][3].X = m_SegmentPoint[i][1].X+width;
						m_SegmentPoint[i][3].Y = m_SegmentPoint[i][0].Y-width;
						m_SegmentPoint[i][4].X = m_SegmentPoint[i][3].X;
						m_SegmentPoint[i][4].Y = m_SegmentPoint[i][3].Y;
						m_SegmentPoint[i][5].X = m_SegmentPoint[i][3].X;
						m_SegmentPoint[i][5].Y = m_SegmentPoint[i][3].Y;
						break;
					// Flat edges at midpoint ± thickness/2, with pointed tips at the midpoint. For
					// example, with Top 0, Bottom 64 and thickness 4, the edges are at y 30 and
					// 34, and the tips are at Left+2 and Right-2.
					case 6: // center horizontal
						m_SegmentPoint[i][0].X = rc.Left+width;
						m_SegmentPoint[i][0].Y = (rc.Top+rc.Bottom)/2-width/2;
						m_SegmentPoint[i][1].X = rc.Right-width;
						m_SegmentPoint[i][1].Y = (rc.Top+rc.Bottom)/2-width/2;
						m_SegmentPoint[i][2].X = m_SegmentPoint[i][1].X+width/2;
						m_SegmentPoint[i][2].Y = (rc.Top+rc.Bottom)/2;
						m_SegmentPoint[i][3].X = rc.Right-width;
						m_SegmentPoint[i][3].Y = (rc.Top+rc.Bottom)/2+width/2;
						m_SegmentPoint[i][4].X = rc.Left+width;
						m_SegmentPoint[i][4].Y = (rc.Top+rc.Bottom)/2+width/2;
						m_SegmentPoint[i][5].X = m_SegmentPoint[i][4].X-width/2;
						m_SegmentPoint[i][5].Y = (rc.Top+rc.Bottom)/2;
						break;
					// A thickness-by-thickness square resting on the bottom border, starting 2
					// pixels right of the reduced rectangle, inside the space reserved earlier.
					case 7: // dp
						m_SegmentPoint[i][0].X = rc.Right+2;
						m_SegmentPoint[i][0].Y = rc.Bottom-width;
						m_SegmentPoint[i][1].X = m_SegmentPoint[i][0].X+width;
						m_SegmentPoint[i][1].Y = rc.Bottom-width;
						m_SegmentPoint[i][2].X = m_SegmentPoint[i][1].X;
						m_SegmentPoint[i][2].Y = rc.Bottom;
						m_SegmentPoint[i][3].X = m_SegmentPoint[i][0].X;
						m_SegmentPoint[i][3].Y = rc.Bottom;
						m_SegmentPoint[i][4].X = m_SegmentPoint[i][3].X;
						m_SegmentPoint[i][4].Y = m_SegmentPoint[i][3].Y;
						m_SegmentPoint[i][5].X = m_SegmentPoint[i][3].X;
						m_SegmentPoint[i][5].Y = m_SegmentPoint[i][3].Y;
						break;
				}
			}
		}
	}
}
