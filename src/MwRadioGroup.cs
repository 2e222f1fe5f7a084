using System;
using System.Windows.Forms;

namespace Dratalin.HMI
{
	/// <summary>
	/// A framed group that keeps the MwRadioButtons placed in it exclusive: when one of them
	/// becomes checked, the others in the group are unchecked.
	/// </summary>
	public class MwRadioGroup : System.Windows.Forms.GroupBox
	{
		protected override void OnControlAdded(ControlEventArgs e)
		{
			MwRadioButton button = e.Control as MwRadioButton;
			if (button != null)
			{
				button.CheckedChanged += new EventHandler(RadioButton_CheckedChanged);
			}
			base.OnControlAdded(e);
		}

		protected override void OnControlRemoved(ControlEventArgs e)
		{
			MwRadioButton button = e.Control as MwRadioButton;
			if (button != null)
			{
				button.CheckedChanged -= new EventHandler(RadioButton_CheckedChanged);
			}
			base.OnControlRemoved(e);
		}

		private void RadioButton_CheckedChanged(object sender, EventArgs e)
		{
			MwRadioButton checkedButton = (MwRadioButton)sender;
			if (checkedButton.Checked)
			{
				foreach (Control control in Controls)
				{
					MwRadioButton button = control as MwRadioButton;
					if (button != null && button != checkedButton)
					{
						button.Checked = false;
					}
				}
			}
		}
	}
}
