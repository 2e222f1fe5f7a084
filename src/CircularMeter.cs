/*
 * Draws a circular gauge as a Windows Forms control: a bordered background, an optional caption, a
 * text readout of the value, and an alarmed circular scale with a needle. Each paint goes into a
 * bitmap that PaintBuffer keeps between paints and then flushes to the screen. Layout and color
 * properties call Refresh, which redraws everything. Setting Value clears m_repaint and
 * invalidates only the meter and readout rectangles. The next OnPaint then erases the needle at
 * m_oldValue and draws it at the new value on the kept bitmap, and afterwards sets m_repaint back
 * so every other paint is full.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Dratalin.HMI
{
	[ToolboxBitmap(typeof(CircularMeter))]
	[DefaultProperty("Value")]
	public class CircularMeter : System.Windows.Forms.Control
	{
		private System.ComponentModel.Container components;

		// Metering objects
		private AlarmedCircularScale m_scale;

		// Aesthetic properties
		protected System.Windows.Forms.BorderStyle m_BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
		/// <summary>
		/// The top and left border edges use this color, and so do the bottom and right edges
		/// unless the style is Fixed3D.
		/// </summary>
		protected Color m_BorderColor = Color.Black;
		/// <summary>
		/// Used for the bottom and right border edges, but only when the style is Fixed3D.
		/// </summary>
		protected Color m_BorderShadowColor = Color.LightGray;
		/// <summary>
		/// Border thickness in pixels; a full paint shrinks the inner rectangle by this much on
		/// every side.
		/// </summary>
		protected short m_BorderSize = 1;
		/// <summary>
		/// Area left for the scale after the border and caption are taken off. It is recomputed on
		/// each full paint and invalidated when Value changes.
		/// </summary>
		protected Rectangle m_MeterRectangle = Rectangle.Empty;
		private Color m_pointerColor;
		/// <summary>
		/// Center of m_MeterRectangle, recomputed on each full paint.
		/// </summary>
		private Point m_centerPoint;
		// Allows drawing of non-square windows
		private int m_horizontalOffset;
		private int m_verticalOffset;
		// Positive values stretch scale, negative squeeze it
		private int m_scaleStretch;

		// Display properties
		private DisplayAlignment m_displayValueAlign;

		// Runtime variables
		protected double m_value;
		/// <summary>
		/// Value the needle and readout show; the Value setter keeps it equal to m_value.
		/// </summary>
		protected double m_internalValue;
		protected Caption m_caption;
		protected Region m_updateRgn;
		protected ReadOnlyDisplay m_displayValue;
		/// <summary>
		/// Off-screen image kept between paints, so a partial paint can erase and redraw the needle
		/// over the last full image. It is disposed and rebuilt at the start of every full paint.
		/// </summary>
		protected Bitmap m_bitmap;
		/// <summary>
		/// True means the next OnPaint redraws everything. Only the Value setter clears it, and
		/// OnPaint sets it back once it has finished.
		/// </summary>
		protected bool m_repaint = true;
		/// <summary>
		/// False until the first paint finishes, which forces that paint to be full even if Value
		/// has cleared m_repaint.
		/// </summary>
		protected bool m_init;
		/// <summary>
		/// Value the needle was last drawn at, so a partial paint knows which line to erase.
		/// </summary>
		protected double m_oldValue;
		/// <summary>
		/// Set once OnResize sees a size other than 200 by 200, or once the first paint has forced
		/// 150 by 150.
		/// </summary>
		protected bool m_sizeInit;

		/// <summary>
		/// Sets the default look: a scale from eight o'clock to four o'clock with 9 major and 4
		/// minor ticks, a dark red needle, a whole-number readout at bottom center, and a hidden
		/// caption.
		/// </summary>
		public CircularMeter()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			this.Size = new Size(150,150);

			// Instantiate
			m_scale = new AlarmedCircularScale();
			m_scale.StartPosition = Position.EightOClock;
			m_scale.StopPosition  = Position.FourOClock;
			m_scale.MajorTickCount = 9;
			m_scale.MinorTickCount = 4;
			m_scale.LabelFont = new Font("Arial", 8, FontStyle.Regular);
			m_scale.LabelPrecision = 0;
			m_pointerColor = Color.DarkRed;
			m_centerPoint = new Point(0, 0);
			m_horizontalOffset = 0;
			m_verticalOffset = 0;
			m_scaleStretch = 0;
			m_displayValueAlign = DisplayAlignment.BottomCenter;
			m_displayValue = new ReadOnlyDisplay();
			m_displayValue.Precision = 0;
			m_displayValue.Visible = true;
			m_caption = new Caption();
			m_caption.Visible = false;
			m_caption.Placement = CaptionPlacement.Top;
			m_caption.Text = "Meter 1";

			// Set internal values
			m_value = m_internalValue = (double)m_scale.MinValue;
			// The needle starts at the scale minimum, so the first partial paint erases from a
			// position that was really drawn.
			m_oldValue = m_value;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary> 
		protected override void Dispose( bool disposing ) {
			// The buffer bitmap is disposed here, since OnPaint keeps it alive between paints.
			if( disposing ) {
				if( m_bitmap != null ) {
					m_bitmap.Dispose();
				}

				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
		}
		#endregion

		#region Overridden Methods
		protected override void OnResize(EventArgs e) {
			// Any size other than 200 by 200 marks the size as chosen, so the first paint will not
			// reset it to 150 by 150.
			if (this.Height != 200 || this.Width != 200) {
				m_sizeInit = true;
			}
			base.OnResize(e);
			// Keeps the control at least 20 by 20 pixels. Setting Height or Width can raise
			// OnResize again, and that call finds the limits already met.
			this.Height = Math.Max(this.Height, 20);
			this.Width  = Math.Max(this.Width, 20);
			// Refresh paints at once. The paint is full unless a Value change has cleared
			// m_repaint and has not yet been painted.
			this.Refresh();
		}
		/// <summary>
		/// Left empty because OnPaint fills the whole client area itself, first into the buffer.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e) {
			// Don't paint background, since we've got everything covered in OnPaint
		}
		/// <summary>
		/// Runs in one of two modes. A full paint draws border, caption, readout and scale into a
		/// new bitmap. A partial paint, set up by the Value setter, refreshes only the readout and
		/// needle on the kept bitmap.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e) {

			// Until a resize has chosen a size, the first paint forces the default 150 by 150.
			if (!m_sizeInit) {
				this.Size = new Size(150,150);
				m_sizeInit = true;
			}

			// Get client rectangle
			Rectangle rc = this.ClientRectangle;

			// Create buffered graphics object
			// Only resize bitmap on repaint
			if (m_repaint) {
				// A full paint discards the old bitmap so the new one matches the current client
				// size.
				if (m_bitmap != null) {
					m_bitmap.Dispose();
				}
				m_bitmap = null;
			}
			PaintBuffer paintBuffer;

			if (m_bitmap == null) {
				paintBuffer = new PaintBuffer(e, rc);
				m_bitmap = paintBuffer.Bitmap;
			}
			else {
				// Partial paint: drawing goes over the bitmap kept from the last paint, which
				// still holds the scale and the old needle.
				paintBuffer = new PaintBuffer(e, rc, m_bitmap);
			}
			Graphics g = paintBuffer.Graphics;

			// Erase background
			SolidBrush brush = new SolidBrush(this.BackColor);
			try {

				// The first paint is always full, because no meter rectangle or readout rectangle
				// has been laid out yet.
				if (m_repaint || !m_init) {
					// Redraw background if repainting or on first paint
					g.FillRectangle(brush, rc);

					// Draw border
					Rectangle meterRect = rc;

					// Adjust for bevel if any
					Rectangle infRect = rc;
					// Each edge is a filled strip BorderSize pixels thick. Top and left are drawn
					// first in BorderColor, then bottom and right, which switch to
					// BorderShadowColor for Fixed3D. For example, a 150 by 150 client with size 1
					// leaves a 148 by 148 inner rectangle at (1,1).
					if (m_BorderStyle != BorderStyle.None) {
						brush.Dispose();
						brush = new SolidBrush(m_BorderColor);
						g.FillRectangle(brush, meterRect.Left, meterRect.Top, meterRect.Width, m_BorderSize);
						g.FillRectangle(brush, meterRect.Left, meterRect.Top, m_BorderSize, meterRect.Height);
						if (m_BorderStyle == BorderStyle.Fixed3D) {
							brush.Dispose();
							brush = new SolidBrush(m_BorderShadowColor);
						}
						g.FillRectangle(brush, meterRect.Left, meterRect.Bottom - m_BorderSize, meterRect.Width, m_BorderSize);
						g.FillRectangle(brush, meterRect.Right - m_BorderSize, meterRect.Top + m_BorderSize, m_BorderSize, meterRect.Height - m_BorderSize);
						infRect.Inflate((short)-m_BorderSize, (short)-m_BorderSize);
					}
					m_MeterRectangle = infRect;
			
					// Draw caption if visible
					if (m_caption.Visible) {
						// The caption is measured against the whole inner rectangle, and its
						// height is then taken off the meter area. A top caption also moves the
						// meter area down, so a 15-pixel caption on a 148-pixel-high area leaves
						// 133 pixels starting 15 lower.
						m_caption.Rectangle = CalculateCaptionRectangle(g, infRect);
						m_caption.Draw(g, m_caption.Rectangle);

						// Adjust internal rectangle up by height of caption
						int capOffset = m_caption.Rectangle.Height;
						m_MeterRectangle.Height -= capOffset;
						if (m_caption.Placement == CaptionPlacement.Top) {
							m_MeterRectangle.Offset(0, capOffset);
						}
					}

					// Draw display value if visible
					if (m_displayValue.Visible) {
						// The readout is placed on a 3 by 3 grid of the whole inner rectangle, not
						// of the meter area, so it can overlap the scale.
						DrawDisplayValue(g, infRect);
					}

					// Calculate centerpoint of meter
					m_centerPoint.X = m_MeterRectangle.X + m_MeterRectangle.Width  / 2;
					m_centerPoint.Y = m_MeterRectangle.Y + m_MeterRectangle.Height / 2; 
				}
				else {
					// Redraw only changed parts of object

					// Update display if enabled
					if (m_displayValue.Visible) {
						// Partial paint: the readout cell stored by the last full paint is filled
						// with the back color and redrawn with the current value.
						string dispVal = GetDisplayValue(m_internalValue);

						g.FillRectangle(brush, m_displayValue.Rectangle);
						m_displayValue.Draw(g, m_displayValue.Rectangle, dispVal);
					}

				}

				// Draw grafx components
				DrawMeter(g, m_MeterRectangle);
			}
			catch {
				// Object may have been disposed - paint the background only and be done
				brush.Dispose();
				brush = new SolidBrush(this.BackColor);
				g.FillRectangle(brush, this.ClientRectangle);
			}

			// Clean up
			brush.Dispose();
			paintBuffer.Flush(false);

			// Verify object has been initialized after first paint
			m_init = true;
			// Reset here so any paint not started by the Value setter, such as Refresh, redraws
			// everything.
			m_repaint = true;
		}
		#endregion

		#region Meter Properties
		/// <summary>
		/// Accepts any object. A single value is converted to double and clamped to the scale's
		/// MinValue..MaxValue. A one-dimensional array is averaged without clamping. Null, arrays
		/// of higher rank and values that fail conversion leave the stored value as it was. The
		/// getter returns the stored double boxed.
		/// </summary>
		[TypeConverter(typeof(SimpleObjectConverter))]
		[Description("The control's value")]
		[DefaultValue(0.0)]
		public object Value {
			get { 
				return m_value;
			}
			set {
				if (value != null) {
					Type valType = value.GetType();

					// See if it's an array
					if (valType.IsArray) {
						Array valArray = value as System.Array;
						int dims = valArray.Rank;

						// 2-d charting not supported, so ignore
						if (dims == 1) {
							// Average all values
							int numpts = valArray.Length;
							// Example: {2, 4, "9"} converts each item and averages to 5. An empty
							// array divides 0 by 0, giving NaN.
							double sum = 0;
							for (int i = 0; i < numpts; i++) {
								try {
									sum += (double)Convert.ChangeType(valArray.GetValue(i), TypeCode.Double);
								}
								catch {
									// Like a value that can't be converted, the array is refused whole.
									return;
								}
							}
							m_value = sum / numpts;
						}
						// 2-d arrays not supported, so ignore
					}
					else {
						try {
							// Try to convert to a double 
							m_value = (double)Convert.ChangeType(value, TypeCode.Double);
							// Clamp: with a scale of 0 to 10, 12 becomes 10 and -3 becomes 0.
							if (m_value < (double)m_scale.MinValue) {
								m_value = (double)m_scale.MinValue;
							}
							if (m_value > (double)m_scale.MaxValue) {
								m_value = (double)m_scale.MaxValue;
							}
						}
						catch {
						}
					}

					// Update internal variable
					m_internalValue = m_value;

					// Must be cleared before Invalidate so that the resulting OnPaint takes the
					// partial path.
					m_repaint = false;
					// Repaint only the changed part of the object
					Invalidate(m_MeterRectangle);
					// The readout rectangle stays empty until a full paint has placed it.
					if (m_displayValue.Visible && m_displayValue.Rectangle != Rectangle.Empty) {
						Invalidate(m_displayValue.Rectangle);
					}
				}
			}
		}
		#endregion

		#region Public Control Properties
		/// <summary>
		/// Like the appearance and scale properties below, the setter calls Refresh, so the whole
		/// control is redrawn with the new setting.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		 DefaultValue(null),
		 Description("The color used for the control's background")]
		public override Color BackColor {
			get {
				return base.BackColor;
			}
			set {
				base.BackColor = value;
				Refresh();
			}
		}

		[Description("The control's border style"),
		 DefaultValue(BorderStyle.Fixed3D)]
		public BorderStyle BorderStyle {
			get {
				return m_BorderStyle;
			}
			set {
				m_BorderStyle = value;
				Refresh();
			}
		}

		[Description("The color of the control's border, if any")]
		public Color BorderColor {
			get {
				return m_BorderColor;
			}
			set {
				m_BorderColor = value;
				Refresh();
			}
		}

		[Description("The color of the control's border shadow, if border style is 3D")]
		public Color BorderShadowColor {
			get {
				return m_BorderShadowColor;
			}
			set {
				m_BorderShadowColor = value;
				Refresh();
			}
		}

		/// <summary>
		/// Pixel thickness of each border strip; no range is enforced here.
		/// </summary>
		[Description("The control's border width"),
		 DefaultValue(1)]
		public short BorderSize {
			get {
				return m_BorderSize;
			}
			set {
				m_BorderSize = value;
				Refresh();
			}
		}

		[Description("The control caption's color")]
		public Color CaptionColor {
			get {
				return m_caption.Color;
			}
			set {
				m_caption.Color = value;
				Refresh();
			}
		}

		[Description("The control caption's font")]
		public Font CaptionFont {
			get {
				return m_caption.Font;
			}
			set {
				m_caption.Font = value;
				Refresh();
			}
		}

		/// <summary>
		/// Top moves the meter area down under the caption; any other placement puts the caption at
		/// the bottom.
		/// </summary>
		[Description("The control caption's placement"),
		 DefaultValue(CaptionPlacement.Top)]
		public CaptionPlacement CaptionPlacement {
			get {
				return m_caption.Placement;
			}
			set {
				m_caption.Placement = value;
				Refresh();
			}
		}

		[Description("The control caption's text"),
		 DefaultValue("")]
		public string CaptionText {
			get {
				return m_caption.Text;
			}
			set {
				m_caption.Text = value;
				Refresh();
			}
		}

		[Description("The control caption's visibility"),
		 DefaultValue(false)]
		public bool CaptionVisible {
			get {
				return m_caption.Visible;
			}
			set {
				m_caption.Visible = value;
				Refresh();
			}
		}

		[Description("The color of the control's display of its current value")]
		public Color DisplayValueColor {
			get {
				return m_displayValue.Color;
			}
			set {
				m_displayValue.Color = value;
				Refresh();
			}
		}

		[Description("The font used for the control's display of its current value")]
		public Font DisplayValueFont {
			get {
				return m_displayValue.Font;
			}
			set {
				m_displayValue.Font = value;
				Refresh();
			}
		}

		/// <summary>
		/// Number of decimal places in the readout. GetDisplayValue turns it into an f format, so 2
		/// shows 3.14159 as 3.14.
		/// </summary>
		[Description("The precision to be used for the control's display of its current value")]
		[DefaultValue(0)]
		public int DisplayValuePrecision {
			get {
				return m_displayValue.Precision;
			}
			set {
				m_displayValue.Precision = value;
				Refresh();
			}
		}

		[Description("The visibility of the control's display of its current value")]
		[DefaultValue(true)]
		public bool DisplayValueVisible {
			get {
				return m_displayValue.Visible;
			}
			set {
				m_displayValue.Visible = value;
				Refresh();
			}
		}
		#endregion

		#region Scale Properties
		/// <summary>
		/// Stored on the scale object; the needle angle comes from the scale's MinAngle and Range
		/// in CalculatePointerAngle.
		/// </summary>
		[Description("The position on the meter for the minimum value"),
		 DefaultValue(Position.EightOClock)]
		public Position StartPosition {
			get {
				return m_scale.StartPosition;
			}
			set {
				m_scale.StartPosition = value;
				Refresh();
			}
		}

		[Description("The position on the meter for the maximum value"),
		 DefaultValue(Position.FourOClock)]
		public Position StopPosition {
			get {
				return m_scale.StopPosition;
			}
			set {
				m_scale.StopPosition = value;
				Refresh();
			}
		}

		/// <summary>
		/// Changing a limit does not re-clamp the current value; only the next scalar set through
		/// Value is clamped.
		/// </summary>
		[Description("The control's maximum value"),
		 DefaultValue(10.0)]
		public decimal MaxValue {
			get {
				return m_scale.MaxValue;
			}
			set {
				m_scale.MaxValue = value;
				Refresh();
			}
		}
		
		[Description("The control's minimum value"),
		 DefaultValue(0.0)]
		public decimal MinValue {
			get {
				return m_scale.MinValue;
			}
			set {
				m_scale.MinValue = value;
				Refresh();
			}
		}

		[Description("The font used for tick labels")]
		public Font LabelFont {
			get {
				return m_scale.LabelFont;
			}
			set {
				m_scale.LabelFont = value;
				Refresh();
			}
		}

		[Description("The number of decimal places displayed by the tick labels"),
		 DefaultValue(0)]
		public int LabelPrecision {
			get {
				return m_scale.LabelPrecision;
			}
			set {
				m_scale.LabelPrecision = value;
				Refresh();
			}
		}

		[Description("The number of major ticks between the two end points"),
		 DefaultValue(9)]
		public int MajorTickCount {
			get {
				return m_scale.MajorTickCount;
			}
			set {
				m_scale.MajorTickCount = value;
				Refresh();
			}
		}

		[Description("The number of minor ticks between each major tick"),
		 DefaultValue(4)]
		public int MinorTickCount {
			get {
				return m_scale.MinorTickCount;
			}
			set {
				m_scale.MinorTickCount = value;
				Refresh();
			}
		}

		[Description("The color used for major ticks")]
		public Color MajorTickColor {
			get {
				return (m_scale.MajorTickColor);
			}
			set {
				m_scale.MajorTickColor = value;
				Refresh();
			}
		}

		[Description("The color used for minor ticks")]
		public Color MinorTickColor {
			get {
				return (m_scale.MinorTickColor);
			}
			set {
				m_scale.MinorTickColor = value;
				Refresh();
			}
		}

		[Description("The color used for the meter's pointer")]
		public Color PointerColor {
			get {
				return (m_pointerColor);
			}
			set {
				m_pointerColor = value;
				Refresh();
			}
		}

		/// <summary>
		/// Percentage of the meter area's width added to the scale's X in DrawMeter; 10 on a
		/// 140-wide area moves the scale 14 pixels right.
		/// </summary>
		[Description("Offsets the scale and pointer horizontally as a percentage of the control's width"),
		 DefaultValue(0)]
		public int HorizontalOffset {
			get {
				return (m_horizontalOffset);
			}
			set {
				m_horizontalOffset = value;
				Refresh();
			}
		}

		[Description("Offsets the scale and pointer vertically as a percentage of the control's height"),
		 DefaultValue(0)]
		public int VerticalOffset {
			get {
				return (m_verticalOffset);
			}
			set {
				m_verticalOffset = value;
				Refresh();
			}
		}

		/// <summary>
		/// Percentage of the squared scale side. DrawMeter grows the side by that amount, split
		/// over both edges, so 20 on a 110 side adds 11 pixels on each side.
		/// </summary>
		[Description("Increases or decreases the radius of the scale and pointer as a percentage of the scale size"),
		 DefaultValue(0)]
		public int ScaleStretch {
			get {
				return (m_scaleStretch);
			}
			set {
				m_scaleStretch = value;
				Refresh();
			}
		}
		[Description("Position of display value"),
		 DefaultValue(DisplayAlignment.BottomCenter)]
		public DisplayAlignment DisplayValueAlignment {
			get {
				return (m_displayValueAlign);
			}
			set {
				m_displayValueAlign = value;
				Refresh();
			}
		}

		// Low Alarm Properties
		[Description("Enables or disables the low alarm display"),
		 DefaultValue(false)]
		public bool LowAlarmEnable {
			get {
				return (m_scale.LowAlarmEnable);
			}
			set {
				m_scale.LowAlarmEnable = value;
				Refresh();
			}
		}

		// High Alarm Properties
		[Description("Enables or disables the high alarm display"),
		 DefaultValue(false)]
		public bool HighAlarmEnable {
			get {
				return (m_scale.HighAlarmEnable);
			}
			set {
				m_scale.HighAlarmEnable = value;
				Refresh();
			}
		}

		/// <summary>
		/// Alarm settings are only stored on the scale; this control does not compare the value
		/// against them itself.
		/// </summary>
		[Description("The value used for the low alarm"),
		 DefaultValue(2.5)]
		public double LowAlarmValue {
			get {
				return (m_scale.LowAlarmValue);
			}
			set {
				m_scale.LowAlarmValue = value;
				Refresh();
			}
		}

		[Description("The value used for the high alarm"),
		 DefaultValue(7.5)]
		public double HighAlarmValue {
			get {
				return (m_scale.HighAlarmValue);
			}
			set {
				m_scale.HighAlarmValue = value;
				Refresh();
			}
		}
		[Description("The color used for the low alarm")]
		public Color LowAlarmColor {
			get {
				return (m_scale.LowAlarmColor);
			}
			set {
				m_scale.LowAlarmColor = value;
				Refresh();
			}
		}

		[Description("The color used for the high alarm")]
		public Color HighAlarmColor {
			get {
				return (m_scale.HighAlarmColor);
			}
			set {
				m_scale.HighAlarmColor = value;
				Refresh();
			}
		}
		#endregion

		#region Exposed properties
		// Mostly used in designer
		internal AlarmedCircularScale CircularScale {
			// Replacing the scale here triggers no repaint; the properties above then read and
			// write the new object.
			get {
				return (m_scale);
			}
			set {
				m_scale = value;
			}
		}
		#endregion
	
		#region Utility Functions
		protected SizeF GetLabelSize(Graphics g, string label, Font font) {
			return (g.MeasureString(label, font));
		}

		/// <summary>
		/// Height is the measured text height truncated, plus 2, so 13.6 gives 15. A top caption
		/// sits 1 pixel below the top edge and a bottom caption 1 pixel above the bottom, each
		/// spanning the full width.
		/// </summary>
		protected Rectangle CalculateCaptionRectangle(Graphics g, Rectangle clientRectangle) {
			SizeF capSize = GetLabelSize(g, m_caption.Text, m_caption.Font);
			int capHeight = (int)capSize.Height + 2;
			
			// Create caption rectangle
			Rectangle rc = Rectangle.Empty;
			rc.X = clientRectangle.X;
			// Add 2 for margin
			if (m_caption.Placement == CaptionPlacement.Top) {
				rc.Y = clientRectangle.Y;
				rc.Offset(0, 1);
			}
			else {
				rc.Y = clientRectangle.Bottom - capHeight;
				rc.Offset(0, -1);
			}
			rc.Width  = clientRectangle.Width;
			rc.Height = capHeight;

			return (rc);
		}

		// Convert value to a string, respecting the designated precision
		protected string GetDisplayValue(double value) {
			// Builds a format such as {0:f2} from the readout precision; precision 0 gives whole
			// numbers, rounding 4.6 to 5.
			string precision = string.Format("0:f{0}", m_displayValue.Precision);
			string frmt = "{" + precision + "}";
			return (string.Format(frmt, value));
		}

		/// <summary>
		/// On a full paint, fits a square scale into the meter area and draws the scale, needle and
		/// hub. On a partial paint, overdraws the needle at m_oldValue in the back color, then
		/// draws it at m_internalValue.
		/// </summary>
		protected void DrawMeter(Graphics g, Rectangle clientRectangle) {

			Rectangle rc = clientRectangle;

			if (m_repaint || !m_init) {
				// draw scale
				rc.Inflate(-5, -5);
				// Force square
				if (rc.Width > rc.Height) {
					// Example: a 140 by 120 area, shrunk by 5 on each side to 130 by 110, becomes
					// a 110 by 110 square.
					rc.Width = rc.Height;
				}
				else if (rc.Height > rc.Width) {
					rc.Height = rc.Width;
				}
				// Force even
				if (rc.Width % 2 != 0) {
					// Sides are made even so that Width / 2 gives the radius exactly.
					rc.Width += 1;
				}
				if (rc.Height % 2 != 0) {
					rc.Height += 1;
				}

				// Center square
				rc.X = (clientRectangle.Width - rc.Width) / 2;

				// Translate according to offset parms
				int hOffset = (int)(clientRectangle.Width  * ((float)m_horizontalOffset / 100));
				int vOffset = (int)(clientRectangle.Height * ((float)m_verticalOffset / 100));
				// Shifts the square by the percentage offsets, truncated to whole pixels. Before
				// this, X is (140 - 110) / 2 = 15 from the centering, not added to the area's X,
				// while Y stays 5 below the area's top.
				rc.Offset(hOffset, vOffset);

				// Stretch (or squeeze) scale
				int stretch = (int)(rc.Width * ((float)m_scaleStretch / 100));
				rc.Inflate(stretch / 2, stretch / 2);

				// Radius is half the length of side
				int radius = rc.Width / 2;
				// The scale draws itself into rc with this radius; the needle then uses the
				// scale's own Radius and CenterPoint.
				m_scale.Draw(g, radius, rc, Color.Black);

				// Draw pointer
				m_oldValue = m_internalValue;
				// Calculate angle of pointer on scale
				float ptrAngle = CalculatePointerAngle(m_internalValue);
				// Calculate needle endpoint
				int length = m_scale.Radius;
				// The angle comes back in radians and is turned into degrees for
				// CalculatePointOnMeter, which converts it back after folding one full turn.
				Point needlePt = CalculatePointOnMeter(length, m_scale.RadiansToDegrees(ptrAngle));
				// Draw pointerline
				Point centerpoint = m_scale.CenterPoint;
				Point endpoint    = needlePt;

				// A gray copy of the needle, moved by one pixel, is drawn first as a shadow, so
				// the needle in PointerColor lies over it.
				if (ptrAngle >= m_scale.DegreesToRadians(225) && ptrAngle <= m_scale.DegreesToRadians(45)) {
					centerpoint.Offset(1,1);
					endpoint.Offset(1, 1);
				}
				else {
					centerpoint.Offset(-1, 1);
					endpoint.Offset(-1, 1);
				}
				Pen p = new Pen(Color.Gray);
				g.DrawLine(p, centerpoint.X, centerpoint.Y, endpoint.X, endpoint.Y);
				p.Dispose();
				// Draw pointer style
				p = new Pen(m_pointerColor);
				g.DrawLine(p, m_scale.CenterPoint.X, m_scale.CenterPoint.Y, needlePt.X, needlePt.Y);
				p.Dispose();

				// Draw aperture
				Rectangle rc2 = new Rectangle(rc.X + rc.Width / 2 - 5, rc.Y + rc.Height / 2 - 5, 10, 10);
				SolidBrush b = new SolidBrush(this.ForeColor);
				g.FillEllipse(b, rc2);
				b.Dispose();
			}
			else {
				// Erase existing pointer
				float angle = CalculatePointerAngle(m_oldValue);
				int len = m_scale.Radius;
				Point ptrEnd = CalculatePointOnMeter(len, m_scale.RadiansToDegrees(angle));
				Point ctr    = m_scale.CenterPoint;
				Point ctr2   = ptrEnd;
				if (angle >= m_scale.DegreesToRadians(225) && angle <= m_scale.DegreesToRadians(45)) {
					ctr.Offset(1,1);
					ctr2.Offset(1, 1);
				}
				else {
					ctr.Offset(-1, 1);
					ctr2.Offset(-1, 1);
				}
				Pen p = new Pen(this.BackColor);
				g.DrawLine(p, ctr.X, ctr.Y, ctr2.X, ctr2.Y);
				g.DrawLine(p, m_scale.CenterPoint.X, m_scale.CenterPoint.Y, ptrEnd.X, ptrEnd.Y);
				p.Dispose();

				// Draw in newly indicated position

				// Calculate angle of pointer on scale
				m_oldValue = m_internalValue;
				// Recording m_oldValue before drawing lets the next partial paint erase this
				// needle.
				angle = CalculatePointerAngle(m_internalValue);
				// Calculate needle endpoint
				len = m_scale.Radius;
				ptrEnd = CalculatePointOnMeter(len, m_scale.RadiansToDegrees(angle));
				// Draw pointerline
				ctr    = m_scale.CenterPoint;
				ctr2   = ptrEnd;
				if (angle >= m_scale.DegreesToRadians(225) && angle <= m_scale.DegreesToRadians(45)) {
					ctr.Offset(1,1);
					ctr2.Offset(1, 1);
				}
				else {
					ctr.Offset(-1, 1);
					ctr2.Offset(-1, 1);
				}
				p = new Pen(Color.Gray);
				g.DrawLine(p, ctr.X, ctr.Y, ctr2.X, ctr2.Y);
				p.Dispose();
				// Draw pointer style
				p = new Pen(m_pointerColor);
				g.DrawLine(p, m_scale.CenterPoint.X, m_scale.CenterPoint.Y, ptrEnd.X, ptrEnd.Y);
				p.Dispose();

				// Draw aperture at the scale's centre
				Rectangle rc2 = new Rectangle(m_scale.CenterPoint.X - 5, m_scale.CenterPoint.Y - 5, 10, 10);
				// The hub is refilled because the erased needle lines passed through it.
				SolidBrush b = new SolidBrush(this.ForeColor);
				g.FillEllipse(b, rc2);
				b.Dispose();
			}
		}

		/// <summary>
		/// Divides rc into a 3 by 3 grid and places the readout in one cell. For a 150 by 150
		/// rectangle at (0,0), every cell is 50 by 50 and TopRight starts at X 100. BottomCenter
		/// has no case of its own and is handled by the default branch. The stored rectangle is
		/// reused by partial paints.
		/// </summary>
		protected void DrawDisplayValue(Graphics g, Rectangle rc) {
			
			// Calculate rectangle for value
			switch (m_displayValueAlign) {
				case DisplayAlignment.TopLeft:
					m_displayValue.Rectangle.X = rc.Left;
					m_displayValue.Rectangle.Y = rc.Top;
					break;
				case DisplayAlignment.TopCenter:
					m_displayValue.Rectangle.X = rc.Left + rc.Width / 3;
					m_displayValue.Rectangle.Y = rc.Top;
					break;
				case DisplayAlignment.TopRight:
					m_displayValue.Rectangle.X = rc.Left + 2 * (rc.Width / 3);
					m_displayValue.Rectangle.Y = rc.Top;
					break;
				case DisplayAlignment.MiddleLeft:
					m_displayValue.Rectangle.X = rc.Left;
					m_displayValue.Rectangle.Y = rc.Top + rc.Height / 3;
					break;
				case DisplayAlignment.MiddleCenter:
					m_displayValue.Rectangle.X = rc.Left + rc.Width / 3;
					m_displayValue.Rectangle.Y = rc.Top + rc.Height / 3;
					break;
				case DisplayAlignment.MiddleRight:
					m_displayValue.Rectangle.X = rc.Left + 2 * (rc.Width / 3);
					m_displayValue.Rectangle.Y = rc.Top + rc.Height / 3;
					break;					
				case DisplayAlignment.BottomLeft:
					m_displayValue.Rectangle.X = rc.Left;
					m_displayValue.Rectangle.Y = rc.Top + 2 * (rc.Height / 3);
					break;
				case DisplayAlignment.BottomRight:
					m_displayValue.Rectangle.X = rc.Left + 2 * (rc.Width / 3);
					m_displayValue.Rectangle.Y = rc.Top + 2 * (rc.Height / 3);
					break;
				default:
					m_displayValue.Rectangle.X = rc.Left + rc.Width / 3;
					m_displayValue.Rectangle.Y = rc.Top + 2 * (rc.Height / 3);
					break;
			}

			m_displayValue.Rectangle.Width  = rc.Width / 3;
			m_displayValue.Rectangle.Height = rc.Height / 3;

			string dispVal = GetDisplayValue(m_internalValue);

			m_displayValue.Draw(g, m_displayValue.Rectangle, dispVal);
		}

		/// <summary>
		/// Maps the value to a fraction of the scale span, then to an angle in degrees from
		/// MinAngle through Range, returned in radians. Example: a scale of 0 to 10 and a value of
		/// 2.5 give 0.25, so the angle is MinAngle plus a quarter of Range.
		/// </summary>
		protected float CalculatePointerAngle(double value) {

			double pct = (value - (double)m_scale.minValue) / (double)(m_scale.maxValue - m_scale.minValue);
			float angle = (float)pct * m_scale.Range + m_scale.MinAngle;
            return m_scale.DegreesToRadians(angle);
		}

		/// <summary>
		/// Returns the point at radius along the given angle in degrees from the scale center. Only
		/// one full turn is subtracted, so 370 becomes 10. Screen Y grows downward, so at 90
		/// degrees Sin is 1 and Cos is 0, and the point lies radius pixels below the center.
		/// </summary>
		protected Point CalculatePointOnMeter(int radius, float angle) {
			Point pt = Point.Empty;
			// Make sure angle not greater than a full rotation
			float adjAngle = angle;
			if (adjAngle > 360) {
				adjAngle -= 360;
			}

			float rad = m_scale.DegreesToRadians(adjAngle);

			// calculate X y using trig
			float cx = (float)Math.Cos(rad);
			float cy = (float)Math.Sin(rad);

			Point center = m_scale.CenterPoint;
			// The products are truncated toward zero by the int cast.
			pt.X = center.X + (int)(radius * cx);
			pt.Y = m_scale.CenterPoint.Y + (int)(radius * cy);

			return (pt);
		}
		#endregion
	}
}
