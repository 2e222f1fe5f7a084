/*
 * Holds the visibility and color of a grid as a ViComponent. Both property setters store the new
 * value and then call NotifyControl, so every change made through a property passes through it.
 */
using System.ComponentModel;
using System.Drawing;

namespace Dratalin.HMI
{
	[TypeConverter(typeof(GridTypeConverter))]
	public class Grid:ViComponent
	{
		//data members
		private bool m_bVisible;
		private Color m_color;

		/// <summary>
		/// The default grid is hidden and gray.
		/// </summary>
		public Grid()
		{
			m_bVisible = false;
			m_color = Color.Gray;
		}
		public Grid(bool visible, Color color)
		{
			m_bVisible = visible;
			m_color = color;
		}

		#region Properties
		[Description("Determines whether the grid is visible or hidden")]
		public bool Visible
		{
			get
			{
				return m_bVisible;
			}
			set
			{
				m_bVisible = value;
				NotifyControl();
			}
		}

		[Description("The color of the grid")]
		public Color Color
		{
			get
			{
				return m_color;
			}
			set
			{
				m_color = value;
				NotifyControl();
			}
		}
		#endregion
	}
}
