/*
 * Extends the base axis with low and high alarm settings: an enable flag, a threshold value and a
 * colour for each side. The constructors pass range, tick, font, units and placement to Axis and
 * then set the alarm fields. Draw hands straight to the base axis drawing. GetNames reports the
 * base property names with the six alarm names mixed in.
 */
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;

namespace Dratalin.HMI
{	
	[TypeConverter(typeof(AlarmedAxisTypeConverter))]
	public class AlarmedAxis : Axis
	{
		// Alarmed Axis properties
		bool m_bLowAlarmEnable		= false;
		/// <summary>
		/// Defaults: both alarms off, both thresholds 0, low colour blue and high colour red.
		/// </summary>
		bool m_bHighAlarmEnable		= false;
		double m_lowAlarmValue		= 0;
		double m_highAlarmValue		= 0;
		Color m_lowAlarmColor		= Color.Blue;
		Color m_highAlarmColor		= Color.Red;

		//
		// Constructors
		//

		public AlarmedAxis()
		{
			// The base constructor has already set the range and built the labels; this resets the
			// alarm fields to the same defaults as the field initializers.
			m_bLowAlarmEnable		= false;
			m_bHighAlarmEnable		= false;
			m_lowAlarmValue			= 0;
			m_highAlarmValue		= 0;
			m_lowAlarmColor			= Color.Blue;
			m_highAlarmColor		= Color.Red;
		}

		/// <summary>
		/// Axis applies its default values first and then this placement.
		/// </summary>
		public AlarmedAxis(AxisPlacement placement) : base(placement)
		{
			m_bLowAlarmEnable		= false;
			m_bHighAlarmEnable		= false;
			m_lowAlarmValue			= 0;
			m_highAlarmValue		= 0;
			m_lowAlarmColor			= Color.Blue;
			m_highAlarmColor		= Color.Red;
		}

		/// <summary>
		/// Sets the full base axis and leaves both alarms disabled.
		/// </summary>
		public AlarmedAxis(double minValue, 
			double maxValue, 
			int majTickCount, 
			int minTickCount, 
			Color majTickColor, 
			Color minTickColor, 
			Color tickLabelColor,
			Font font,
			int labelPrecision,
			string units,
			AxisPlacement placement) : base(minValue, 
											maxValue, 
											majTickCount, 
											minTickCount, 
											majTickColor, 
											minTickColor, 
											tickLabelColor, 
											font,
											labelPrecision,
											units,
											placement)
		{
			m_bLowAlarmEnable		= false;
			m_bHighAlarmEnable		= false;
			m_lowAlarmValue			= 0;
			m_highAlarmValue		= 0;
			m_lowAlarmColor			= Color.Blue;
			m_highAlarmColor		= Color.Red;
		}

		public AlarmedAxis(double minValue, 
			double maxValue, 
			int majTickCount, 
			int minTickCount, 
			Color majTickColor, 
			Color minTickColor, 
			Color tickLabelColor,
			Font font,
			int labelPrecision,
			string units,
			AxisPlacement placement,
			bool lowAlarmEnable,
			bool highAlarmEnable,
			double lowAlarmValue,
			double highAlarmValue,
			Color lowAlarmColor,
			Color highAlarmColor) : base(minValue, 
			maxValue, 
			majTickCount, 
			minTickCount, 
			majTickColor, 
			minTickColor, 
			tickLabelColor,
			font,
			labelPrecision,
			units,
			placement)
		{
			// Stored as given with no range check, so a low value above the high value, or either
			// value outside MinValue..MaxValue, is accepted.
			m_bLowAlarmEnable		= lowAlarmEnable;
			m_bHighAlarmEnable		= highAlarmEnable;
			m_lowAlarmValue			= lowAlarmValue;
			m_highAlarmValue		= highAlarmValue;
			m_lowAlarmColor			= lowAlarmColor;
			m_highAlarmColor		= highAlarmColor;
		}

		//
		// public properties
		//
		[Browsable(false)]
		public bool LowAlarmEnable
		{
			get
			{
				return m_bLowAlarmEnable;
			}
			set
			{
				// Unlike the base Axis setters, these alarm setters neither call NotifyControl nor
				// set m_bRedraw, so a change appears only when something else causes a redraw.
				m_bLowAlarmEnable = value;
			}
		}

		[Browsable(false)]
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

		[Browsable(false)]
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

		[Browsable(false)]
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

		[Browsable(false)]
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

		[Browsable(false)]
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

		internal override void Draw(Graphics g, Rectangle rc)
		{
			// Axis.Draw picks DrawLeft or DrawBottom from the placement, and no alarm field is
			// read on this path.
			base.Draw (g, rc);
		}

		internal override string[] GetNames()
		{
			// Returns a new array on each call, with 16 names. The alarm flags and values follow
			// MaxValue, and the alarm colours follow TickLabelColor.
			string[] rc =
			{
				"MinValue", 
				"MaxValue",
				"LowAlarmEnable", 
				"HighAlarmEnable",
				"LowAlarmValue",
				"HighAlarmValue",
				"MajorTickCount",
				"MinorTickCount",
				"LabelPrecision",
				"LabelFont",
				"MajorTickColor",
				"MinorTickColor",
				"TickLabelColor",
				"LowAlarmColor",
				"HighAlarmColor",
				"Units"
			};
			return rc;
		}
	}//class
}//namespace
