using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;

namespace Dratalin.HMI
{
	/// <summary>
	/// An AlarmedCicularScale allows building circular instrument-gauges with high/high2 and low/low2 alarms. Alarm-triggering wedges
	/// are built into the scale itself.
	/// </summary>
	[TypeConverter(typeof(AlarmedCircularScaleTypeConverter))]
	public class AlarmedCircularScale : Dratalin.HMI.CircularScale
	{
		#region private members
		private bool m_bLowAlarmEnable;
		private bool m_bHighAlarmEnable;
		private double m_lowAlarmValue;
		private double m_highAlarmValue;
		private Color m_lowAlarmColor;
		private Color m_highAlarmColor;
		private Color m_majorTickColor;
		private Color m_minorTickColor;
		private Point m_centerPoint;
		private int m_radius;
		#endregion

		#region ctor
		/// <summary>
		/// Constructs a default AlarmedCircularScale
		/// </summary>
		public AlarmedCircularScale()
		{
			this.m_minorTickColor = System.Drawing.Color.Black;
			this.m_majorTickColor = System.Drawing.Color.Black;
			this.m_lowAlarmColor = System.Drawing.Color.Blue;
			this.m_highAlarmColor = System.Drawing.Color.Red;
			this.m_centerPoint = Point.Empty;
			this.m_bLowAlarmEnable = false;
			this.m_bHighAlarmEnable = false;
			this.m_lowAlarmValue = 2.5;
			this.m_highAlarmValue = 7.5;
		}

		/// <summary>
		/// Constructs an AlarmedCircularScale using the arguments to override default parameters
		/// </summary>
		/// <param name="minValue">The lowest value on the scale</param>
		/// <param name="maxValue">The largest value on the scale </param>
		/// <param name="majorTickCount">The number of major tick marks to show</param>
		/// <param name="minorTickCount">The number of minor tick marks to show between each pair of major tick marks</param>
		/// <param name="labelFont">The font used to show the labels, if they are enabled</param>
		/// <param name="precision">The number of decimal places to show if the the labels are enabled</param>
		/// <param name="startPosition">The start angle for the scale, in 30 degree increments from the vertical</param>
		/// <param name="stopPosition">The stop angle for the scale, in 30 degree increments from the vertical</param>
		/// <param name="majorTickColor">The color of the major tick marks and labels</param>
		/// <param name="minorTickColor">The color of the minor tick marks</param>
		/// <param name="lowAlarmEnable">Whether the low alarm wedge is shown</param>
		/// <param name="highAlarmEnable">Whether the high alarm wedge is shown</param>
		/// <param name="lowAlarmValue">The value the low alarm begins at</param>
		/// <param name="highAlarmValue">The value the high alarm begins at</param>
		/// <param name="lowAlarmColor">The color of the low alarm wedge</param>
		/// <param name="highAlarmColor">The color of the high alarm wedge</param>
		public AlarmedCircularScale(decimal minValue, decimal maxValue, int majorTickCount, int minorTickCount, System.Drawing.Font labelFont, int precision, int startPosition, int stopPosition, Color majorTickColor, Color minorTickColor, bool lowAlarmEnable, bool highAlarmEnable, double lowAlarmValue, double highAlarmValue, Color lowAlarmColor, Color highAlarmColor)
		{
			this.m_minValue = minValue;
			this.m_maxValue = maxValue;
			this.m_majorTickCount = majorTickCount + 2;	// Include 2 tick marks that will be invisible but used for label positioning
			this.m_minorTickCount = minorTickCount;
			this.m_startPosition = startPosition;
			this.m_stopPosition = stopPosition;
			this.m_majorTickColor = majorTickColor;
			this.m_minorTickColor = minorTickColor;
			this.m_bLowAlarmEnable = lowAlarmEnable;
			this.m_bHighAlarmEnable = highAlarmEnable;
			this.m_lowAlarmValue = lowAlarmValue;
			this.m_highAlarmValue = highAlarmValue;
			this.m_lowAlarmColor = lowAlarmColor;
			this.m_highAlarmColor = highAlarmColor;

			// Calulate our angles as they are used often
			m_minAngle = 30f*m_startPosition - 90f;
			// A position maps to 30 degrees per step, offset by -90 so that position 0 points
			// straight up (GDI+ angles run clockwise from the positive x-axis). For example, start
			// 7 gives 120 degrees and stop 5 gives 60 degrees.
			m_maxAngle = 30f*m_stopPosition - 90f;
			// The sweep is the full circle minus the gap between the start and stop angles. With
			// 120 and 60 degrees this is 360 - 60 = 300 degrees. Every tick, label and alarm angle
			// is measured from m_minAngle across this span.
			m_range = 360 - System.Math.Abs( m_minAngle - m_maxAngle );
			m_font = labelFont;
			m_labelPrecision = precision;
			m_defaultLabels = new ArrayList(m_majorTickCount);
			m_customLabels = new ArrayList(m_majorTickCount);
			m_labelFormat = LabelFormat.Default;
			UpdateLabels();
		}

		#endregion

		#region public methods
		/// <summary>
		/// Draw the complete scale on the screen's DC given its bounding rectangle
		/// </summary>
		/// <param name="g">The parent context handle</param>
		/// <param name="radius">The radius of the scale</param>
		/// <param name="rc">The scale within its parent gauge control</param>
		/// <param name="color">The color to use</param>
		/// <returns>bool</returns>
		public override bool Draw(Graphics g, int radius, Rectangle rc, Color color)
		{
			// Half of the largest label is reserved around the edge so that labels drawn at the
			// rim are not clipped.
			int inflateLabels = (int) (GetMaxLabelSize( g ) / 2.0f);
			Rectangle rcLabels = rc;
			rcLabels.Inflate(-inflateLabels,-inflateLabels) ;
			int ticklength = (int) (0.1 * rc.Width);
			// A further quarter tick length is reserved so that tick marks extending past the base
			// radius stay inside the rectangle.
			rcLabels.Inflate(-ticklength/4,-ticklength/4);
			int newradius = rcLabels.Width / 2;
			// The tick base circle sits at three quarters of the inner radius. It is cached here
			// so that CenterPoint and Radius describe the last drawn layout, and those values are
			// only meaningful after Draw has run.
			m_radius = (int) (0.75 * newradius);
			m_centerPoint.X = rcLabels.X + rcLabels.Width / 2;
			m_centerPoint.Y = rcLabels.Y + rcLabels.Height / 2;
			// Alarms are drawn before the ticks so that the tick lines paint over the coloured
			// bands. The band's outer edge is half a tick length beyond the tick base circle.
			DrawAlarms( g, 0.75 * newradius +( ticklength / 2) , rcLabels, m_centerPoint, ticklength/2 );
			if( m_minorTickCount > 0 )
			{
				DrawMinorTicks( g, newradius, rcLabels, m_centerPoint, (ticklength/2) );
			}
			DrawMajorTicks( g, newradius, rcLabels, m_centerPoint, ticklength );
			Rectangle rc2 = rc;
			rc2.Inflate( -inflateLabels, -inflateLabels );
			// Labels are positioned using the caller's radius, not the shrunken radius used for
			// the ticks.
			DrawLabels( g, radius, m_centerPoint, rc2 );
			return true;
		}
		#endregion

		#region protected methods

		/// <summary>
		/// Draw the minor tick marks
		/// </summary>
		protected void DrawMinorTicks( Graphics g, int radius, Rectangle rc, Point centerPoint, int tickLength)
		{
			float p1radius = 0.75f*radius;
			// This counts every tick slot, including those that coincide with major ticks. It
			// gives (minor+1) slots per major interval, plus one for the closing end. For example,
			// 7 major ticks and 4 minor ticks give 5*6+1 = 31 lines.
			int minorTickArrayLength = ( (m_minorTickCount+1) * (m_majorTickCount - 1) ) + 1;
			float currentAngle = m_minAngle;
			// There are one fewer intervals than slots, so the first and last minor ticks fall
			// exactly on m_minAngle and on m_minAngle + m_range. With 31 slots over 300 degrees,
			// each step is 10 degrees.
			float intervalAngle = m_range / ( minorTickArrayLength - 1);
			Point p1, p2;
			Pen pen = new Pen( m_minorTickColor );
			for(int i=0;i<minorTickArrayLength;i++)
			{
				p1 = CalculatePointOnScale( p1radius, currentAngle, centerPoint );
				p2 = CalculatePointOnScale( p1radius + tickLength, currentAngle, centerPoint );
				g.DrawLine( pen, p1.X, p1.Y, p2.X, p2.Y );
				currentAngle += intervalAngle;
			}
			pen.Dispose();
		}

		/// <summary>
		/// Draw the major tick marks
		/// </summary>
		protected void DrawMajorTicks( Graphics g, int radius, Rectangle rc, Point centerPoint, int tickLength)
		{
			float p1radius = 0.75f*radius;
			float currentAngle = m_minAngle;
			// Like the minor ticks, this puts the first and last major ticks on the ends of the
			// sweep. m_majorTickCount already includes the two extra ticks added in the
			// constructor.
			float intervalAngle = m_range / (m_majorTickCount - 1);
			Point p1, p2;
			Pen pen = new Pen( m_majorTickColor );
			for( int i=0; i < m_majorTickCount; i++)
			{
				p1 = CalculatePointOnScale( p1radius, currentAngle, centerPoint );
				p2 = CalculatePointOnScale( p1radius + tickLength, currentAngle, centerPoint );
				g.DrawLine( pen, p1.X, p1.Y, p2.X, p2.Y );
				currentAngle += intervalAngle;
			}
			pen.Dispose();
		}

		/// <summary>
		/// Draw the major tick labels
		/// </summary>
		protected override void DrawLabels(Graphics g,int radius, Point centerPoint, Rectangle rc)
		{
			// As in CircularScale, labels not built for the current tick count are not drawn.
			if( m_defaultLabels.Count == m_majorTickCount )
			{
				Rectangle rcText = Rectangle.Empty ;
				float intervalAngle = m_range / (m_majorTickCount - 1) ;
				float currentAngle = m_minAngle ;
				Point p1 ;
				SizeF sizeMax = GetMaxLabelSizeF( g );
				float textWidth = (sizeMax.Width * 1.1f);
				SolidBrush brush = new SolidBrush(m_majorTickColor);
				for(int i=0;i<m_majorTickCount;i++)
				{
					// The cast assumes m_defaultLabels holds TickLabel objects, one per major tick.
					TickLabel label = (TickLabel) m_defaultLabels[i];
					string strLabel = label.Label;
					sizeMax.Width = (g.MeasureString(strLabel, m_font)).Width ;
					// Each label is pulled inward by half the gap between the widest label and
					// this one. Narrower labels therefore sit closer to the ticks, and all labels
					// keep a common outer edge.
					p1 = CalculatePointOnScale( radius - ((textWidth - sizeMax.Width)/2), currentAngle, centerPoint ) ;
					rcText.X = (int) ( p1.X - sizeMax.Width/2 );
					rcText.Y = (int) ( p1.Y - sizeMax.Height/2 );
					rcText.Width = (int) sizeMax.Width;
					rcText.Height = (int) sizeMax.Height;
					DrawStringCenter( g, brush, rcText, strLabel, m_font );
					currentAngle += intervalAngle;
				}
				brush.Dispose();
			}
		}

		/// <summary>
		/// Draw the low and high alarm wedges, if enabled
		/// </summary>
		protected virtual void DrawAlarms( Graphics g, double radius, Rectangle rc, Point centerPoint, int tickLength )
		{
			// The low band is drawn only when it lies strictly above MinValue and below
			// HighAlarmValue. Otherwise nothing is drawn and no error is raised.
			if( m_bLowAlarmEnable && m_lowAlarmValue < m_highAlarmValue && m_lowAlarmValue > (double) m_minValue )
			{
				// This is the alarm value's fraction of the value range. For example, min 0, max
				// 10 and low 2.5 give 0.25, which over a 300-degree sweep puts lowAngle 75 degrees
				// past the start.
				float lowFraction = (float) Math.Abs( (m_lowAlarmValue - (double) m_minValue) / (double) (m_maxValue - m_minValue) );
				float lowAngle = m_minAngle + lowFraction * m_range;
				SolidBrush brush = new SolidBrush( m_lowAlarmColor );
				float sweepAngle = lowAngle - m_minAngle;
				// The sweep is normalised into the positive range so that FillArc always walks
				// forward from its start angle.
				if( sweepAngle < 0f )
				{
					sweepAngle += 360f;
				}
				int majorTicks = (int) (lowFraction * m_majorTickCount);
				// The polygon uses at least 11 points per edge and grows with the band's share of
				// the dial and with the minor tick density. This keeps wide bands smooth. With a
				// fraction of 0.25, 7 major ticks and 4 minor ticks, the result is max(11, 25,
				// 1*4) = 25 points.
				int points = (int) Math.Max( Math.Max( 11f, 100f * lowFraction ), majorTicks * m_minorTickCount );
				FillArc( g, brush, centerPoint, m_minAngle, sweepAngle, tickLength, radius, points );
				brush.Dispose();
			}
			// The high band is drawn only when it lies strictly below MaxValue and above
			// LowAlarmValue.
			if( m_bHighAlarmEnable && m_highAlarmValue > m_lowAlarmValue && m_highAlarmValue < (double) m_maxValue )
			{
				float highFraction = (float) Math.Abs( (m_highAlarmValue - (double) m_minValue) / (double) (m_maxValue - m_minValue) );
				float highAngle = m_minAngle + highFraction * m_range;
				SolidBrush brush = new SolidBrush( m_highAlarmColor );
				// The high band runs from the alarm angle up to the end of the scale, whereas the
				// low band runs from the start of the scale up to its alarm angle.
				float sweepAngle = m_maxAngle - highAngle;
				if( sweepAngle < 0f )
				{
					sweepAngle += 360f;
				}
				// The band's share is measured from the top of the range here, mirroring the low
				// alarm calculation.
				float majorTicks = (1f - highFraction) * m_majorTickCount;
				int points = (int) Math.Max( Math.Max( 11f, 100f * (1f - highFraction) ), majorTicks * m_minorTickCount );
				FillArc( g, brush, centerPoint, highAngle, sweepAngle, tickLength, radius, points );
				brush.Dispose();
			}
		}

		/// <summary>
		/// Create a shape like an arc, but thick
		/// </summary>
		/// <param name="g">The Graphics object of the parent</param>
		/// <param name="brush">The brush to use to draw the wedge</param>
		/// <param name="center">The center point to use for drawing</param>
		/// <param name="startAngle">The start angle of the base</param>
		/// <param name="sweepAngle">The the sweep angle describes the thickness of the arc</param>
		/// <param name="width">The width of the line formed by the arc</param>
		/// <param name="radius">The radius</param>
		/// <param name="points">The number of points used to describe the curve. The more points, the smoother the curve</param>
		internal static void FillArc( Graphics g, SolidBrush brush, Point center, double startAngle, double sweepAngle, double width, double radius, int points )
		{
			// The first half of the array holds the outer arc, traced forward. The second half
			// holds the inner arc, traced backward, so the points form one closed outline without
			// crossing. Points must be at least 2, or angleStep divides by zero.
			Point[] pts = new Point[points*2];
			// The step is chosen so that the last outer point lands exactly on startAngle +
			// sweepAngle.
			double angleStep = sweepAngle / (points-1);
			const double piover180 = Math.PI / 180.0;
			double angle = startAngle;
			for( int i=0 ; i<points ; i++ )
			{
				pts[i].X = (int) ( center.X +( (Math.Cos(angle*piover180)) * radius) );
				pts[i].Y = (int) ( center.Y + ( (Math.Sin(angle*piover180))*radius ) );
				angle+=angleStep;
			}
			// The inner arc starts at the far end so that it joins the last outer point.
			angle = startAngle + (sweepAngle);
			// The band's thickness comes from shrinking the radius, so width must not exceed
			// radius.
			radius -= width;
			for( int i=points ; i<2*points; i++ )
			{
				pts[i].X = (int) ( center.X +( (Math.Cos(angle*piover180)) * radius) );
				pts[i].Y = (int) ( center.Y + ( (Math.Sin(angle*piover180))*radius ) );
				angle-=angleStep;
			}
			g.FillPolygon(brush,pts);
		}


		internal override string[] GetNames()
		{
			return new string[] {	"MinValue", "MaxValue", "StartPosition", "StopPosition", "MajorTickCount",
									 "MinorTickCount", "MajorTickColor", "MinorTickColor",
									 "LowAlarmEnable", "LowAlarmValue", "LowAlarmColor", "HighAlarmEnable", "HighAlarmValue", "HighAlarmColor",
									 "LabelPrecision", "LabelFont" };
		}
		#endregion

		#region properties

		/// <summary>
		/// Gets/Sets the number of minor ticks between each major tick
		/// </summary>
		[System.ComponentModel.Browsable(true), System.ComponentModel.Description("The number of minor ticks between each major tick")]
		public override int MinorTickCount
		{
			get
			{
				return m_minorTickCount;
			}
			set
			{
				m_minorTickCount = value;
			}
		}

		/// <summary>
		/// Gets/Sets whether or not to display the low alarm
		/// </summary>
		[System.ComponentModel.Description("Enables or disables the low alarm display")]
		public bool LowAlarmEnable
		{
			get
			{
				return m_bLowAlarmEnable;
			}
			set
			{
				m_bLowAlarmEnable = value;
			}
		}

		/// <summary>
		/// Gets/Sets whether or not to display the high alarm
		/// </summary>
		[System.ComponentModel.Description("Enables or disables the high alarm display")]
		public bool HighAlarmEnable
		{
			get
			{
				return m_bHighAlarmEnable;
			}
			set
			{
				m_bHighAlarmEnable = value;
			}
		}

		/// <summary>
		/// Gets/Sets the value that the low alarm begins at
		/// </summary>
		[System.ComponentModel.Description("The value used for the low alarm")]
		public double LowAlarmValue
		{
			get
			{
				return m_lowAlarmValue;
			}
			set
			{
				m_lowAlarmValue = value;
			}
		}

		/// <summary>
		/// Gets/Sets the value that the high alarm begins at
		/// </summary>
		[System.ComponentModel.Description("The value used for the high alarm")]
		public double HighAlarmValue
		{
			get
			{
				return m_highAlarmValue;
			}
			set
			{
				m_highAlarmValue = value;
			}
		}

		/// <summary>
		/// Gets/Sets the color used to highlight the low alarm wedge
		/// </summary>
		[System.ComponentModel.Description("The color used for the low alarm")]
		public Color LowAlarmColor
		{
			get
			{
				return m_lowAlarmColor;
			}
			set
			{
				m_lowAlarmColor = value;
			}
		}

		/// <summary>
		/// Gets/Sets the color used to highlight the high alarm wedge
		/// </summary>
		[System.ComponentModel.Description("The color used for the high alarm")]
		public Color HighAlarmColor
		{
			get
			{
				return m_highAlarmColor;
			}
			set
			{
				m_highAlarmColor = value;
			}
		}

		/// <summary>
		/// Gets/Sets the the minor tick color
		/// </summary>
		[System.ComponentModel.Description("The color used for the minor ticks")]
		public Color MinorTickColor
		{
			get
			{
				return m_minorTickColor;
			}
			set
			{
				m_minorTickColor = value;
			}
		}

		/// <summary>
		/// Gets/Sets the the major tick color
		/// </summary>
		[System.ComponentModel.Description("The color used for the major ticks")]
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

		internal Point CenterPoint
		{
			get
			{
				return m_centerPoint;
			}
		}

		internal int Radius
		{
			get
			{
				return m_radius;
			}
		}

		#endregion
	}
}
