using System.Windows.Forms;

namespace Dratalin.HMI
{
	/// <summary>
	/// Base class of the parts a control is drawn from (axes, grids, scales). Every property
	/// setter of a subclass calls NotifyControl, so a change repaints the host control.
	/// </summary>
	public class ViComponent
	{
		private Control m_controlRef = null;

		/// <summary>
		/// The control that draws this component, or null while it has none.
		/// </summary>
		internal Control ControlRef
		{
			get
			{
				return m_controlRef;
			}
			set
			{
				m_controlRef = value;
			}
		}

		/// <summary>
		/// Makes the host control repaint. A graph that is auto-scaling sets its axes while it
		/// paints, so no repaint is asked for then, or the graph would repaint without end.
		/// </summary>
		protected void NotifyControl()
		{
			if(m_controlRef == null)
			{
				return;
			}
			BaseGraph graph = m_controlRef as BaseGraph;
			if(graph != null && graph.Scaling)
			{
				return;
			}
			m_controlRef.Invalidate();
		}
	}
}
