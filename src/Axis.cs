using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;

// v3.0.0 FEATURE SIMPLIFICATION
// v2.0.0 ENHANCED
// v1.0.0 ORIGINAL - 03/24/2006

namespace Dratalin.HMI
{
	/// <summary>
	/// Axis model plus drawing for one chart edge. Labels are rebuilt by UpdateLabels from
	/// MinValue, MaxValue, MajorTickCount and LabelPrecision, and Draw relies on Labels holding
	/// MajorTickCount+2 entries.
	/// </summary>
	[TypeConverter(typeof(AxisTypeConverter))]
	public class Axis : ViComponent
	{
		// Axis properties
		protected double m_minValue						= 0;
		protected double m_maxValue						= 10;
		protected int m_majorTickCount					= 4;
		protected int m_minorTickCount					= 3;
		protected Color m_minorTickColor				= Color.Black;
		protected Color m_majorTickColor				= Color.Red;
		protected Color m_tickLabelColor				= Color.Black;
		protected ArrayList m_labels;
		protected Font m_font;
		protected LabelFormat m_labelFormat				= LabelFormat.Default;
		protected AxisPlacement m_placement				= AxisPlacement.Left;
		protected int m_labelPrecision					= 1;
		protected Rectangle m_rectangle;
		protected string m_units;
		protected string[] m_propNames					= null;
		protected float[] m_minorTickYValues			= null;
		protected float[] m_majorTickYValues			= null;
		protected float[] m_minorTickXValues			= null;
		protected float[] m_majorTickXValues			= null;
		protected bool m_bDesignMode					= false;
		internal bool m_bRedraw							= false;

		// constructors
		public Axis()
		{
			SetDefaultValues();
		}

		public Axis(AxisPlacement placement)
		{
			SetDefaultValues();
			m_placement = placement;
		}

		public Axis(double minValue, 
					double maxValue, 
					int majTickCount, 
					int minTickCount, 
					Color majTickColor, 
					Color minTickColor, 
					Color tickLabelColor,
					Font font,
					int labelPrecision,
					string units,
					AxisPlacement placement)
		{
			m_bDesignMode		= false;
			m_minValue			= minValue;
			m_maxValue 			= maxValue; 
			m_majorTickCount 	= majTickCount;
			m_minorTickCount 	= minTickCount;
			m_majorTickColor	= majTickColor;
			m_minorTickColor	= minTickColor;
			m_tickLabelColor	= tickLabelColor;
			m_font				= font;
			m_units				= units;
			m_labelPrecision	= labelPrecision;
			m_rectangle 		= new Rectangle(0,0,10,10);
			m_labels			= new ArrayList(6);
			UpdateLabels();
			m_labelFormat		= LabelFormat.Default;
			m_placement			= placement;
		}

		protected Axis(int majTickCount, 
					   int minTickCount, 
					   Color majTickColor, 
					   Color minTickColor, 
					   Color tickLabelColor,
					   Font font,
					   int labelPrecision,
					   string units,
					   AxisPlacement placement)
		{
			m_minValue			= 0;
			m_maxValue 			= 10; 
			m_majorTickCount 	= majTickCount;
			m_minorTickCount 	= minTickCount;
			m_majorTickColor	= majTickColor;
			m_minorTickColor	= minTickColor;
			m_tickLabelColor	= tickLabelColor;
			m_font				= font;
			m_units				= units;
			m_labelPrecision	= labelPrecision;
			m_rectangle 		= new Rectangle(0,0,10,10);
			m_labels			= new ArrayList(6);
			UpdateLabels();
			m_labelFormat		= LabelFormat.Default;
			m_placement			= placement;
		}

		// base class overrides
		public override string ToString()
		{
			return String.Empty;
		}


		// public properties
		[Description("The minimum value for the axis")]
		public virtual double MinValue
		{
			get
			{
				return m_minValue;
			}
			set
			{
				// Outside design mode an out-of-range value is ignored silently. Either way,
				// redraw and a label rebuild still follow.
				if(m_bDesignMode)
				{
					if(value<m_maxValue)
					{
						m_minValue = value;
					}
					else
					{
						MessageBox.Show("MinValue must be less than MaxValue", "Invalid Value");
					}
				}
				else if(value<m_maxValue)
				{
					m_minValue = value;
				}
				m_bRedraw = true;
				UpdateLabels();
				NotifyControl();
			}
		}

		[Description("The maximum value for the axis")]
		public virtual double MaxValue
		{
			get
			{
				return m_maxValue;
			}
			set
			{
				// Same rule as MinValue: the range must stay strictly increasing, or the change is
				// dropped.
				if(m_bDesignMode)
				{
					if(value>m_minValue)
					{
						m_maxValue = value;
					}
					else
					{
						MessageBox.Show("MaxValue must be greater than MinValue", "Invalid Value");
					}
				}
				else if(value>m_minValue)
				{
					m_maxValue = value;
				}
				m_bRedraw = true;
				UpdateLabels();
				NotifyControl();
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
				if(value<0)
				{
					m_majorTickCount = 0;
				}
				else
				{
					m_majorTickCount = value;
				}
				// Label count depends on the major tick count, so labels are rebuilt.
				// MinorTickCount does not affect labels.
				UpdateLabels();
				NotifyControl();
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
				if(value<0)
				{
					m_minorTickCount = 0;
				}
				else
				{
					m_minorTickCount = value;
				}
				NotifyControl();
			}
		}

		[Description("The color used for minor tick marks")]
		public Color MinorTickColor
		{
			get
			{
				return m_minorTickColor;	
			}
			set
			{
				m_minorTickColor = value;
				NotifyControl();
			}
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
				NotifyControl();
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
				NotifyControl();
			}
		}

		[Description("The Font used for tick labels")]
		public Font LabelFont
		{
			get
			{
				return m_font;	
			}
			set
			{
				m_font = value;
				NotifyControl();
			}
		}
		
		[Browsable(false), 
		EditorBrowsable(EditorBrowsableState.Never)]
		public LabelFormat LabelFormat
		{
			get
			{
				return m_labelFormat;
			}
			set
			{
				m_labelFormat = value;
			}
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
				// Kept between 0 and 5 decimal places.
				m_labelPrecision = Math.Max(0, Math.Min(value, 5));
				UpdateLabels();
				NotifyControl();
			}
		}
		
		//property needs to be in here for base to compile
		//hidden from users
		[Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)]
		public AxisPlacement Placement
		{
			get
			{
				return m_placement;
			}
			// Setter ignores input. Placement is fixed by the constructor.
			set
			{
			}
		}
		
		[Description("A label that describes the data type this axis represents")]
		public string Units
		{
			get
			{
				return m_units;	
			}
			set
			{
				m_units = value;
				NotifyControl();
			}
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

		//
		// Internal methods
		//
		internal virtual string[] GetNames()
		{
			string[] rc =
			{
				"MinValue",
				"MaxValue", 
				"MajorTickCount",
				"MinorTickCount", 
				"LabelPrecision",
				"LabelFont",
				"MajorTickColor",
				"MinorTickColor", 
				"TickLabelColor",
				"Units"
			};
			return rc;
		}

		//
		// v2.0.1 reimplemented LEFT and BOTTOM should be used
		// unless LabelFormat is changed to Custom.
		//
		internal virtual void Draw(Graphics g, Rectangle rc)
		{
				if(m_placement==AxisPlacement.Left)
				{
					DrawLeft(g, rc);
					return;
				}
				if(m_placement==AxisPlacement.Bottom)
				{
					DrawBottom(g, rc);
					return;
				}
		}
		//
		// Utilities
		//
		protected SizeF GetLabelSize(Graphics g, string label, Font font)
		{
			return g.MeasureString(label, font);
		}

		protected void DrawStringRight(Graphics g, SolidBrush brush, Rectangle rect, string str, Font font)
		{
			float w = rect.X + (rect.Width-GetLabelSize(g, str, font).Width);
			g.DrawString(str, font, brush, w, rect.Y);
		}

		protected void DrawStringCenter(Graphics g, SolidBrush brush, Rectangle rect, string str, Font font)
		{
			float w = rect.X + (rect.Width-GetLabelSize(g, str, font).Width)/2;
			g.DrawString(str, font, brush, w, rect.Y);
		}
		
		protected virtual void DrawLeft(Graphics g, Rectangle rc)
		{
			int i;
			int majTickCount = m_majorTickCount+1;
			int minTickCount = m_minorTickCount+1;
			int numTicks = minTickCount * majTickCount;

			//
			// resize our label width to make room for axis label
			// Pad it 1.5 the height of the label font
			//
			float fPad = 0;
			// Null Units, like empty ones, draw no units caption.
			if(!String.IsNullOrEmpty(m_units))
			{
				fPad = 1.5f * m_font.Size;
			}

			//
			// Calculate sizes based on valid tick counts
			//
			int h = (int)(GetLabelSize(g, Labels[0].ToString(), m_font)).Height;
			float w = GetMaxLabelSize(g);

			//
			// Set up minor-minor count tick marks
			//
			float f = rc.Top;
			float inc = (float)(rc.Bottom-rc.Top)/numTicks;
			float x1	= rc.X+w+fPad;
			float x2	= x1+h/2;
			Pen p1 = new Pen(m_minorTickColor);

			// Sized numTicks+1, but the loop fills only indexes 0..numTicks-1, so the last slot
			// keeps 0 rather than the bottom edge.
			m_minorTickYValues = new float[numTicks+1];
			for(i=0; i<numTicks; i++)
			{
				m_minorTickYValues[i] = f;
				g.DrawLine(p1, (int)x1, (int)f, (int)x2, (int)f);
				f+=inc;
			}

			//
			// Set up major tick marks
			//
			inc = (float)(rc.Bottom-rc.Top)/majTickCount;
			f = rc.Top;
			x1	= rc.X+w+fPad;
			x2	= x1+h-1;
			Pen p2 = new Pen(m_majorTickColor);

			// Holds majTickCount+1 positions from top to bottom, including both ends, for other
			// code reading MajorTickYValues.
			m_majorTickYValues = new float[majTickCount+1];
			for(i=0; i<=majTickCount; i++)
			{
				m_majorTickYValues[i] = f;
				g.DrawLine(p2, (int)x1, (int)f, (int)x2, (int)f);
				f+=inc;
			}

			// 
			// draw the axis line
			//
			g.DrawLine(p1, (int)x1, rc.Top, (int)x1, rc.Bottom);

			//
			// draw our labels
			//
			f = rc.Bottom-h/2;
			x1	= rc.X+fPad;
			SolidBrush b1 = new SolidBrush(m_tickLabelColor);

			for(i=0; i<=majTickCount; i++)
			{
				TickLabel tl	 = (TickLabel)m_labels[i];
				string label = tl.Label;
				Rectangle rect = new Rectangle((int)x1, (int)f, (int)w, h);
				rect.Offset(-1, 0);
				DrawStringRight(g, b1, rect, label, m_font);
				f-=inc;
			}
			//
			// Draw Axis label
			//
			DrawUnitsLeft(g, rc);

			p1.Dispose();
			p2.Dispose();
			b1.Dispose();
		}

		protected virtual void DrawUnitsLeft(Graphics g, Rectangle rc)
		{
			if(!String.IsNullOrEmpty(m_units))
			{
				string fam		= m_font.Name;
				// The units caption never uses a font smaller than 10 points, even when the label
				// font is smaller.
				float  ems		= Math.Max(m_font.Size, 10f);
				FontStyle fst	= m_font.Style;
				Font f			= new Font(fam, ems, fst);
				// Each character is placed on its own row so the caption reads down the left edge.
				string[] str = new string[m_units.Length];

				//break down string into chars
				//since drawing caracters sideways
				for(int i=0; i<m_units.Length; i++)
				{
					str[i] = new string(m_units[i], 1);
				}

				int hs = (int)(GetLabelSize(g, str[0], f).Height);
				// Vertical offset that centres the stacked characters. For a 200 px height, 5
				// chars and 15 px rows: (200-75)/2 = 62.
				int n = (rc.Height-(hs*m_units.Length))/2;
				Rectangle rs = new Rectangle(rc.X, rc.Y+n, 
											 (int)(1.1*f.Size), hs);
				SolidBrush sb = new SolidBrush(m_tickLabelColor);

				for(int i=0; i<m_units.Length; i++)
				{
					rs.Offset(-1, 0);
					DrawStringCenter(g, sb, rs, str[i], f);							
					rs.Offset(1, 0);//restore x
					rs.Offset(0, hs);
				}
				sb.Dispose();
				f.Dispose();
			}
		}

		protected virtual void DrawUnitsBottom(Graphics g, Rectangle rc)
		{
			if(!String.IsNullOrEmpty(m_units))
			{
				string fam		= m_font.Name;
				float  ems		= Math.Max(m_font.Size, 10f);
				FontStyle fst	= m_font.Style;
				Font f			= new Font(fam, ems, fst);
				SizeF s			= GetLabelSize(g, m_units, f);
				int hs = (int)(s.Height);
				// 2/07/06 v2.04 fixed offset so is ok for > 3 numeric digits
				Rectangle rs = new Rectangle(rc.X, rc.Y+(2*hs), rc.Width, (int)(1.1*hs));
				SolidBrush sb = new SolidBrush(m_tickLabelColor);

				float xofs = (rs.Width - s.Width)/2;
				g.DrawString(m_units, f, sb, rs.X+xofs-1, rs.Y);
				sb.Dispose();
				f.Dispose();
			}
		}

		protected virtual void DrawBottom(Graphics g, Rectangle rc)
		{
			// Custom format, used for alarmed axes, puts labels between major ticks rather than on
			// them.
			if(m_labelFormat==LabelFormat.Custom)
			{
				DrawCustomBottom(g, rc);
				return;
			}
			{
				int i;
				int majTickCount = m_majorTickCount+1;
				int minTickCount = m_minorTickCount+1;
				int numTicks = minTickCount * majTickCount;

				//
				// Calculate sizes based on valid tick counts
				// v3.0.1 dont vertically resize Axis to make room for label
				// v3.0.3 recentered axis labels
				//
				int h = (int)(GetLabelSize(g, Labels[0].ToString(), LabelFont)).Height;
				float w = GetMaxLabelSize(g);

				//
				// Set up minor-minor count tick marks
				//
				float inc = (float)(rc.Right-rc.Left)/numTicks;
				float x	= rc.X; 
				float y1	= rc.Y+h;//v2.0.2
				float y2	= y1-h/2f;
				m_minorTickXValues = new float[numTicks+1];
				Pen p1 = new Pen(m_minorTickColor);
				// As in DrawLeft, the final minor slot at the right edge is left unset and
				// undrawn.
				for(i=0; i<numTicks; i++)
				{
					m_minorTickXValues[i] = x;
					g.DrawLine(p1, (int)x, (int)y1, (int)x, (int)y2);
					x+=inc;
				}

				//
				// Set up major tick marks
				//
				x		= rc.X;
				y1		= rc.Y+h;//v2.0.2
				y2		= rc.Y+1;
				inc		= (float)(rc.Right-rc.Left)/majTickCount;
				m_majorTickXValues = new float[majTickCount+1];
				Pen p2 = new Pen(m_majorTickColor);
				for(i=0; i<=majTickCount; i++)
				{
					m_majorTickXValues[i] = x;
					g.DrawLine(p2, (int)x, (int)y1, (int)x, (int)y2);
					x+=inc;
				}
				// Draw line on top by Point is ok
				g.DrawLine(p1, rc.Left, rc.Top+h, rc.Right, rc.Top+h);

				//
				// draw our labels
				//
				float y		= rc.Bottom-h;
				x			= rc.X-w/2;
				SolidBrush b1 = new SolidBrush(m_tickLabelColor); 
				// The label rectangle starts half a label width left of the tick, so the text
				// centres on it. The first and last labels are nudged back toward rc.
				for(i=0; i<=majTickCount; i++)//v1.3.1 should be ==majTickCount to draw last one
				{
					TickLabel tl	 = (TickLabel)m_labels[i];
					string label = tl.Label;
					Rectangle rect = new Rectangle((int)x, (int)y, (int)w, h);

					//v3.0.10 v1.3.1 Move label with tick mark
					if(rect.Left<rc.Left)
					{
						rect.Offset(2, 0);
					}
					// Overflow past the right edge is pulled back and the label is right-aligned,
					// so the maximum label ends near the right edge.
					if(rect.Right>rc.Right)
					{
						rect.Offset(rc.Right-rect.Right+5, 0);//v2.1.0 added 5
						DrawStringRight(g, b1, rect, label, m_font);//v2.0.1 align last label right
					}
					else
					{
						DrawStringCenter(g, b1, rect, label, m_font);//v3.0.3 got rid of DrawStringLeft
					}

					x+=inc;
				}

				//clean up
				p1.Dispose();
				p2.Dispose();
				b1.Dispose();

				//
				// Draw Axis label
				//
				DrawUnitsBottom(g, rc);
			}
		}

		//
		// DrawCustomBottom( )
		//
		//	This is a CUSTOM DrawBottom( ) specific to positioning ALARMEDAXIS OBJECTS
		//
		// inputs:
		// Graphics g - graphics context in which to draw AlarmedAxis
		// Rectangle rc - bounding rectangle of this AlarmedAxis
		//
		// outputs:
		// none
		//
		// v1.1.0 original
		//
		protected virtual void DrawCustomBottom(Graphics g, Rectangle rc)
		{
			int i;
			// Here majorTickCount is the major count itself, not plus one. The arithmetic below
			// adds the 1 explicitly, giving the same majorTickCount+1 spans as DrawBottom.
			int majorTickCount = m_majorTickCount;
			int minTickCount = m_minorTickCount+1;
			int numTicks = minTickCount * (majorTickCount+1);

			//
			// Calculate sizes based on valid tick counts
			//
			int h = (int)(GetLabelSize(g, Labels[0].ToString(), LabelFont)).Height;
			float w = GetMaxLabelSize(g);

			//
			// Set up minor-minor count tick marks
			//
			float inc = (float)(rc.Right-rc.Left)/numTicks;
			float x	=	rc.X; 
			float y1	= rc.Y+h;//v2.0.2
			float y2	= y1-h/2f;
			m_minorTickXValues = new float[numTicks+1];
			Pen p1 = new Pen(m_minorTickColor);
			// Unlike DrawBottom, this loop includes numTicks and so also draws the right-edge minor
			// tick.
			for(i=0; i<=numTicks; i++)
			{
				m_minorTickXValues[i] = x;
				g.DrawLine(p1, (int)x, (int)y1, (int)x, (int)y2);
				x+=inc;
			}

			//
			// Set up major tick marks
			//
			x		=	rc.X;
			y1		= rc.Y+h;//v2.0.2
			y2		= rc.Y+1;
			inc		= (float)(rc.Right-rc.Left)/(majorTickCount+1);
			m_majorTickXValues = new float[majorTickCount+2];
			Pen p2 = new Pen(m_majorTickColor);
			for(i=0; i<=(majorTickCount+1); i++)
			{
				m_majorTickXValues[i] = x;
				g.DrawLine(p2, (int)x, (int)y1, (int)x, (int)y2);
				x+=inc;
			}
			// Draw line on top by Point is ok
			g.DrawLine(p1, rc.Left, rc.Top+h, rc.Right, rc.Top+h);

			//
			// draw our labels
			//
			float y		= rc.Bottom-h;
			x			= rc.X-w/2;
			// Shifting by half a span centres labels between major ticks. Only majorTickCount+1
			// labels are drawn, one per span, so the last label entry is not used.
			x			+= inc/2;
			SolidBrush b1 = new SolidBrush(m_tickLabelColor); 
			for(i=0; i<=majorTickCount; i++)//v1.3.1 should be ==majorTickCount to draw last one
			{
				TickLabel tl	 = (TickLabel)m_labels[i];
				string label =	tl.Label;
				Rectangle rect = new Rectangle((int)x, (int)y, (int)w, h);

				DrawStringCenter(g, b1, rect, label, m_font);
				x+=inc;
			}

			//clean up
			p1.Dispose();
			p2.Dispose();
			b1.Dispose();

			DrawUnitsBottom(g, rc);
		}

		/// <summary>
		/// Called by both public no-placement constructors. Placement defaults to Bottom here; the
		/// placement constructor overwrites it afterwards.
		/// </summary>
		protected void SetDefaultValues()
		{
			m_bDesignMode		= false;
			m_minValue			= 0;
			m_maxValue 			= 10; 
			m_majorTickCount 	= 4;
			m_minorTickCount 	= 3;
			m_majorTickColor	= Color.Red;
			m_minorTickColor	= Color.Black;
			m_tickLabelColor	= Color.Black;
			m_labelPrecision	= 1;
			m_rectangle 		= new Rectangle(0, 0, 10, 10);
			m_labels			= new ArrayList(6);
			// The font must be set before UpdateLabels and drawing, since GetMaxLabelSize measures
			// with m_font.
			m_font				= new Font("Arial", 8f, FontStyle.Regular);
			UpdateLabels();
			m_units				= String.Empty;
			m_labelFormat		= LabelFormat.Default;
			m_placement			= AxisPlacement.Bottom;//v3.0.1 Changed from LEFT.
		}
		//
		// v2.0.1 UpdateLabels() rewrite
		// Added Custom LabelFormat stuff
		//
		protected void UpdateLabels()
		{
			// For min 0, max 10 and 4 majors at precision 1, this yields "0.0", "2.0", "4.0",
			// "6.0", "8.0" and "10.0".
			if( m_labelFormat==LabelFormat.Default && m_maxValue>m_minValue)
			{
				//val e.g. "0:f1"
				string val = String.Format("0:f{0}", m_labelPrecision);
				//label e.g. "{0:f1}"
				string label = "{"+val+"}";

				m_labels.Clear();

				//min value tick
				label = String.Format(label, m_minValue);
				m_labels.Add(new TickLabel(m_minValue, label));

				//in-between tick label
				for(int i=1; i<=m_majorTickCount; i++)
				{
					double mj = i*((m_maxValue-m_minValue)/(m_majorTickCount+1));
					//add in min value so min to max match
					mj+=m_minValue;
					label = String.Format("{" + val + "}", mj);
					m_labels.Add(new TickLabel(mj, label));
				}//for

				//max value tick
				label = String.Format("{" + val + "}", m_maxValue);
				m_labels.Add(new TickLabel(m_maxValue, label));
			}//if
		}

		//
		// Helper to get largest label size in pixels for this Axis
		//
		internal float GetMaxLabelSize(Graphics g)
		{
			float maxw = 0;
			float w = 0;
			string s = String.Empty;
			foreach(TickLabel tl in m_labels)
			{
				s = tl.Label;
				w = g.MeasureString(s, m_font).Width;
				if(w>maxw) maxw = w;
			}
			//Give us a bit of a border so that labels will actually fit on screen
			maxw*=1.1f;
			return maxw;
		}
	}//class
}//namespace
