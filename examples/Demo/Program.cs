/*
 * Builds a demo window with one of each library control, each under its own caption label. A timer
 * then drives the meter and the strip chart. The constructor places every control before it starts
 * the timer, and each tick passes one sample to both controls.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Dratalin.HMI;

namespace Demo
{
	/// <summary>
	/// One form with each control of the library. A timer feeds a slow sine to the meter and the
	/// strip chart.
	/// </summary>
	public class DemoForm : Form
	{
		private CircularMeter m_meter = new CircularMeter();
		private StripChart m_stripChart = new StripChart();
		private Timer m_timer = new Timer();
		private int m_tick = 0;

		public DemoForm()
		{
			Text = "Dratalin.HMI";
			ClientSize = new Size(760, 500);

			AddLabelled("CircularMeter", m_meter, 10, 10, 180, 180);
			// The ticked values stay between 10 and 90, so a maximum of 100 keeps them inside the
			// chart.
			m_stripChart.YAxis.MaxValue = 100;
			AddLabelled("StripChart", m_stripChart, 200, 10, 550, 230);

			XYGraph xyGraph = new XYGraph();
			xyGraph.AutoScale = Dratalin.HMI.AutoScale.Both;
			// Three rows of twenty samples: row 0 counts from 0 to 19, row 1 holds their squares
			// and row 2 holds twenty times the count.
			double[,] values = new double[3, 20];
			for (int i = 0; i < 20; i++)
			{
				values[0, i] = i;
				values[1, i] = i * i;
				values[2, i] = 20 * i;
			}
			xyGraph.XYValues = values;
			AddLabelled("XYGraph", xyGraph, 200, 265, 550, 220);

			MwCheckBox checkBox = new MwCheckBox();
			checkBox.Text = "Pump on";
			AddLabelled("MwCheckBox", checkBox, 10, 220, 180, 20);

			MwRadioGroup group = new MwRadioGroup();
			group.Text = "Mode";
			MwRadioButton manual = new MwRadioButton();
			manual.Text = "Manual";
			manual.Location = new Point(10, 20);
			manual.Checked = true;
			MwRadioButton automatic = new MwRadioButton();
			automatic.Text = "Automatic";
			automatic.Location = new Point(10, 45);
			group.Controls.Add(manual);
			group.Controls.Add(automatic);
			AddLabelled("MwRadioGroup, MwRadioButton", group, 10, 265, 180, 75);

			m_timer.Interval = 100;
			m_timer.Tick += new EventHandler(Timer_Tick);
			m_timer.Start();
		}

		/// <summary>
		/// Puts a 15-pixel label at (x, y) and the control just below it, so the height given
		/// applies to the control alone.
		/// </summary>
		private void AddLabelled(string text, Control control, int x, int y, int width, int height)
		{
			Label label = new Label();
			label.Text = text;
			label.SetBounds(x, y, width, 15);
			control.SetBounds(x, y + 15, width, height);
			Controls.Add(label);
			Controls.Add(control);
		}

		private void Timer_Tick(object sender, EventArgs e)
		{
			// Each 100 ms tick moves the angle 0.05 radians, so one full swing between 10 and 90
			// takes about 126 ticks, roughly 12.6 seconds.
			double value = 50 + 40 * Math.Sin(m_tick++ / 20.0);
			m_meter.Value = value;
			m_stripChart.Value = value;
		}

		[STAThread]
		public static void Main()
		{
			Application.Run(new DemoForm());
		}
	}
}
