using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Dratalin.HMI
{
    /// <summary>
    /// The scale of a dial: major ticks with labels and minor dots, laid clockwise from the start
    /// position to the stop position. The stored major tick count always includes the two end
    /// ticks, so it is two more than the MajorTickCount property shows.
    /// </summary>
    [TypeConverter(typeof(CircularScaleTypeConverter))]
    public class CircularScale
    {
        #region " Class Level Variables "

        // Drive our ticks we could also use
        // labels...but this will occur when the user changes
        // a specific property.  This is setup in the property
        // pane.
        protected int m_majorTickCount;
        /// <summary>
        /// Minor dots between each pair of neighbouring major ticks. Zero draws none.
        /// </summary>
        protected int m_minorTickCount;

        // So the user can update the start and the end positions
        // which will always remain the same...this is for performance
        // reasons so we don't have to always calculate and update
        // the min and max angles.
        protected int m_startPosition;
        /// <summary>
        /// Clock positions from 1 to 12. An angle is position * 30 - 90 degrees in screen
        /// coordinates, where 0 points at 3 o'clock and angles grow clockwise because Y grows
        /// downward. Position 12 gives 270, which is straight up.
        /// </summary>
        protected int m_stopPosition;

        // Scale range
        protected decimal m_minValue, m_maxValue;
        /// <summary>
        /// Min angle is the first tick and max angle is the last. Ticks and labels are laid out
        /// clockwise from min angle.
        /// </summary>
        protected float m_minAngle, m_maxAngle;
        /// <summary>
        /// Degrees swept clockwise from m_minAngle to m_maxAngle. Every drawing loop divides this
        /// by the tick count.
        /// </summary>
        protected float m_range;

        // The color of the scale's labels.
        protected Color m_tickLabelColor;

        // Set and get the familt, style and fonts
        protected Font m_font;
        /// <summary>
        /// Number of decimal places in the default labels. It is placed into an "f" format
        /// specifier.
        /// </summary>
        protected int m_labelPrecision;

        // Update the label precision by the display setting
        // So this can be calculated automatically by the given
        // minimum and maximum values.
        protected ArrayList m_defaultLabels, m_customLabels;

        /// <summary>
        /// Default labels are rebuilt only while this is LabelFormat.Default.
        /// </summary>
        protected LabelFormat m_labelFormat;
        /// <summary>
        /// When true, the MinValue and MaxValue setters reject an inverted range and show a
        /// message.
        /// </summary>
        protected bool m_bDesignMode;
        #endregion

        #region " Constructors "

        public CircularScale() {
            m_bDesignMode = false;

            // Main initialization to help handle type
            // converters, etc
            m_minValue = (decimal)0.0;
            m_maxValue = (decimal)100.0;

            // Set our start and end positions using the default
            // values
            m_startPosition = (int)Position.SevenOClock;
            m_stopPosition = (int)Position.FiveOClock;

            // Calculate our default angles from the default positions.
            m_minAngle = (m_startPosition * 30) - 90;
            m_maxAngle = (m_stopPosition * 30) - 90;

            // Calculate our range based upon the max and min angles.
            m_range = 360 - Math.Abs(m_minAngle - m_maxAngle);

            // Set our default number of ticks.
            m_majorTickCount = 11;
            m_minorTickCount = 0;
            m_labelPrecision = 0;

            // We can always change these later if the user doesn't
            // like these settings.
            m_tickLabelColor = Color.Black;
            m_font = new Font("Arial", 8f, FontStyle.Regular);

            // The label lists can hold one entry per stored major tick.
            m_defaultLabels = new ArrayList(m_majorTickCount);
            m_customLabels = new ArrayList(m_majorTickCount);

            m_labelFormat = LabelFormat.Default;

            // Builds the labels now, because DrawLabels expects one label for every stored major
            // tick.
            UpdateLabels();
        }

        // While we are modifying our existing, we would like to
        // update the ticks.  This is kind of like a helper for when
        // someone wants a custom scale.
        public CircularScale(decimal minValue, decimal maxValue, int majorTickCount, int minorTickCount, Font labelFont, int precision) {
            m_bDesignMode = false;

            m_minValue = minValue;
            m_maxValue = maxValue;

            // The caller passes only the ticks between the end points. Adding 2 accounts for the
            // min and max ticks.
            m_majorTickCount = majorTickCount + 2;
            m_minorTickCount = minorTickCount;

            // Set our start and end positions using the default
            // values
            m_startPosition = (int)Position.SevenOClock;
            m_stopPosition = (int)Position.FiveOClock;
            m_minAngle = (m_startPosition * 30) - 90;
            m_maxAngle = (m_stopPosition * 30) - 90;
            m_range = 360 - Math.Abs(m_minAngle - m_maxAngle);

            m_tickLabelColor = Color.Black;
            m_font = labelFont;
            m_labelPrecision = precision;

            m_defaultLabels = new ArrayList(m_majorTickCount);
            m_customLabels = new ArrayList(m_majorTickCount);

            m_labelFormat = LabelFormat.Default;

            UpdateLabels();
        }

        public CircularScale(decimal minValue, decimal maxValue, int tickCount, Font labelFont, int precision) {
            m_bDesignMode = false;

            m_minValue = minValue;
            m_maxValue = maxValue;

            // Same +2 rule for the end ticks. This overload never draws minor ticks.
            m_majorTickCount = tickCount + 2;
            m_minorTickCount = 0;

            // Set our start and end positions using the default
            // values
            m_startPosition = (int)Position.SevenOClock;
            m_stopPosition = (int)Position.FiveOClock;
            m_minAngle = (m_startPosition * 30) - 90;
            m_maxAngle = (m_stopPosition * 30) - 90;
            m_range = 360 - Math.Abs(m_minAngle - m_maxAngle);

            m_tickLabelColor = Color.Black;
            m_font = labelFont;
            m_labelPrecision = precision;

            m_defaultLabels = new ArrayList(m_majorTickCount);
            m_customLabels = new ArrayList(m_majorTickCount);

            m_labelFormat = LabelFormat.Default;

            UpdateLabels();
        }

        // Over-loaded constructor for a custom scale
        public CircularScale(decimal minValue, decimal maxValue, int majorTickCount, int minorTickCount, Font labelFont, int precision, LabelFormat labelFormat) {
            m_minValue = minValue;
            m_maxValue = maxValue;

            // Same +2 rule for the end ticks.
            m_majorTickCount = majorTickCount + 2;
            m_minorTickCount = minorTickCount;

            m_startPosition = (int)Position.SevenOClock;
            m_stopPosition = (int)Position.FiveOClock;
            m_minAngle = (m_startPosition * 30) - 90;
            m_maxAngle = (m_stopPosition * 30) - 90;
            m_range = 360 - Math.Abs(m_minAngle - m_maxAngle);

            m_tickLabelColor = Color.Black;
            m_font = labelFont;
            m_labelPrecision = precision;

            m_defaultLabels = new ArrayList(m_majorTickCount);
            m_customLabels = new ArrayList(m_majorTickCount);

            m_labelFormat = labelFormat;

            UpdateLabels();
        }
        #endregion

        #region " Properties "

        [Description("The scale's starting value")]
        public decimal MinValue {
            get { return m_minValue; }
            set {
                // Verify we are in the designer...so we can update the
                // design time settings.
                if (m_bDesignMode == true) {
                    // In design mode, an inverted or equal range is refused and the old value is
                    // kept. At run time any value is stored.
                    if (value < m_maxValue)
                        m_minValue = value;
                    else
                        MessageBox.Show("MinValue must be less than MaxValue", "Invalid Value");
                } else {
                    m_minValue = value;
                }

                // Runs even when the value was refused. UpdateLabels itself skips when max <= min
                // and keeps the old labels.
                UpdateLabels();
            }
        }

        [Description("The scale's ending value")]
        public decimal MaxValue {
            get { return m_maxValue; }
            set {
                if (m_bDesignMode == true) {
                    // Mirrors the check in MinValue: MaxValue must stay strictly greater.
                    if (value > m_minValue)
                        m_maxValue = value;
                    else
                        MessageBox.Show("MaxValue must be greater than MinValue", "Invalid Value");
                } else {
                    m_maxValue = value;
                }

                UpdateLabels();
            }
        }

        [Description("Number of major ticks between the two end points")]
        public int MajorTickCount {
            // Hides the two end ticks that are always stored.
            get { return m_majorTickCount - 2; }
            set {
                // A negative count leaves only the two end ticks.
                if (value < 0) {
                    m_majorTickCount = 2;
                } else {
                    m_majorTickCount = value + 2;
                }

                // Labels must be rebuilt here because DrawLabels reads one label for each stored
                // major tick.
                UpdateLabels();
            }
        }

        [Description("Number of minor ticks between each major tick")]
        public virtual int MinorTickCount {
            get { return m_minorTickCount; }
            // Minor ticks carry no labels, so no label rebuild is needed.
            set {
                if (value < 0) {
                    m_minorTickCount = 0;
                } else {
                    m_minorTickCount = value;
                }
            }
        }

        [Description("The position of the scale's starting value")]
        public Position StartPosition {
            get { return (Position)m_startPosition; }
            set {
                m_startPosition = (int)value;

                // Values outside 1..12 fall back to 12, which is straight up.
                if ((m_startPosition > 12) || (m_startPosition <= 0)) {
                    m_startPosition = 12;
                }

                m_minAngle = (m_startPosition * 30) - 90;

                // Keeps the angle in 0..360. For example, position 1 gives -60, which becomes 300.
                if (m_minAngle < 0) {
                    m_minAngle = m_minAngle + 360;
                }

                // When the stop angle is clockwise past the start without wrapping, the sweep is
                // the plain difference. Otherwise it wraps through 0. For example, start 120 and
                // stop 60 give 360 - 60 = 300.
                if (m_maxAngle > m_minAngle) {
                    m_range = m_maxAngle - m_minAngle;
                } else {
                    m_range = 360 - Math.Abs(m_minAngle - m_maxAngle);
                }
            }
        }

        [Description("The position of the scale's ending value")]
        public Position StopPosition {
            get { return (Position)m_stopPosition; }
            set {
                m_stopPosition = (int)value;

                // Same 1..12 clamp as StartPosition.
                if ((m_stopPosition > 12) || (m_stopPosition <= 0)) {
                    m_stopPosition = 12;
                }

                m_maxAngle = (m_stopPosition * 30) - 90;

                if (m_maxAngle < 0) {
                    m_maxAngle = m_maxAngle + 360;
                }

                // The same range rule as StartPosition. Both setters must recompute it, since
                // either end can change.
                if (m_maxAngle > m_minAngle) {
                    m_range = m_maxAngle - m_minAngle;
                } else {
                    m_range = 360 - Math.Abs(m_minAngle - m_maxAngle);
                }
            }
        }

        [Description("Font used for the scale's labels")]
        public Font LabelFont {
            get { return m_font; }
            set { m_font = value; }
        }

        [Description("Number of decimal places displayed by tick labels")]
        public int LabelPrecision {
            get { return m_labelPrecision; }
            set {
                m_labelPrecision = value;
                UpdateLabels();
            }
        }

        /// <summary>
        /// Setting an angle here leaves m_range unchanged.
        /// </summary>
        internal float MinAngle {
            get { return m_minAngle; }
            set { m_minAngle = value; }
        }

        internal float MaxAngle {
            get { return m_maxAngle; }
            set { m_maxAngle = value; }
        }

        internal float Range {
            get { return m_range; }
        }


        /// <summary>
        /// Unlike MinValue, this skips the design-time range check.
        /// </summary>
        internal decimal minValue {
            get { return m_minValue; }
            set {
                m_minValue = value;
                UpdateLabels();
            }
        }

        [Description("The scale's ending value")]
        internal decimal maxValue {
            get { return m_maxValue; }
            set {
                m_maxValue = value;
                UpdateLabels();
            }
        }

        internal bool DesignMode {
            get { return m_bDesignMode; }
            set { m_bDesignMode = value; }
        }

        #endregion

        #region " Rendering / Drawing / Painting Routines "
        /// <summary>
        /// Returns a size object with the width and height of
        /// the given label and for the specified font.
        /// </summary>
        /// <param name="g">Graphics for panel to be drawn on</param>
        /// <param name="label">The label to be measured</param>
        protected SizeF GetLabelSize(Graphics g, string label, Font font) {
            return g.MeasureString(label, font);
        }

        /// <summary>Draw a right alligned string</summary>
        /// <param name="g">Graphics for panel to be drawn on</param>
        /// <param name="brush">br</param>
        /// <param name="rect">rect</param>
        /// <param name="str">str</param>
        /// <param name="font">font</param>
        protected void DrawStringRight(Graphics g, SolidBrush brush, Rectangle rect, string str, Font font) {
            // Right edge of the text sits on the right edge of rect. Only the X position is
            // adjusted.
            float startX = rect.X + (rect.Width - GetLabelSize(g, str, font).Width);
            g.DrawString(str, font, brush, startX, rect.Y);
        }

        /// <summary>Draw a center-alligned string</summary>
        /// <param name="g">Graphics for panel to be drawn on</param>
        /// <param name="brush">Brush color for text</param>
        /// <param name="rect">Surrounding rectangle</param>
        /// <param name="str">Text to draw</param>
        /// <param name="font">Font for drawing</param>
        protected void DrawStringCenter(Graphics g, SolidBrush brush, Rectangle rect, string str, Font font) {
            // Centres horizontally only. The text top stays at rect.Y.
            float startX = rect.X + (rect.Width - GetLabelSize(g, str, font).Width) / 2;
            g.DrawString(str, font, brush, startX, rect.Y);
        }

        /// <summary>
        /// Returns true only when labels were drawn. Radii of 20 or less get small ticks and no
        /// labels.
        /// </summary>
        public virtual bool Draw(Graphics g, int radius, Rectangle rc, Color color) {
            System.Drawing.Point centerPoint = Point.Empty;
            centerPoint.X = rc.X + (rc.Width / 2);
            centerPoint.Y = rc.Y + (rc.Height / 2);

            // Changed color for our ticks.  If we changed
            // the pen color we could get some really ugly
            // affects...based upon anti-aliasing...Leave
            // this alone unless you want to randomize the sea
            // of colors.
            Color tickColor = Color.FromArgb(Math.Max(color.R - 100, 0), Math.Max(color.G - 100, 0), Math.Max(color.B - 100, 0));

            // Check to and make sure that our radius is
            // greater than 25...if so, draw some nifty little
            // minor ticks.
            if (radius > 25) {
                // Minor ticks are drawn first so the larger major dots paint over the minor dots
                // at the same angles.
                if (m_minorTickCount > 0) {
                    DrawMinorTicks(g, radius, rc, centerPoint, tickColor);
                }
                DrawMajorTicks(g, radius, rc, centerPoint, tickColor);
                DrawLabels(g, radius, centerPoint, rc);
                return true;
                // Check to see if our radius is greater than
                // 20...just kidding around...
            } else if (radius > 20) {
                // Draw our minor ticks, henceforth calling
                // the minor tick overloaded routine.
                if (m_minorTickCount > 0)
                    DrawMinorTicks(g, radius, rc, centerPoint, tickColor);

                DrawMediumMajorTicks(g, radius, rc, centerPoint, tickColor);
                DrawLabels(g, radius, centerPoint, rc);
                return true;
                // Ok, here's the bottom of the barrel...this
                // must be a fricken' small analog gauge...draw
                // our average ticks and you're done.
            } else {
                DrawSmallMajorTicks(g, radius, rc, centerPoint, tickColor);
                return false;
            }
        }

        public virtual void DrawValue(Graphics g, int radius, Rectangle rc, Color color) {
            // Increases our radius so that our minor ticks will look
            // nicer.
            radius = radius + Math.Max((int)(.65 * radius), 10);

            // Double check to make sure our value is not even
            // it throws off some tick alligment.
            if ((radius % 2) == 0) {
                radius += 1;
            }

            // The centre and rectangle computed here are never drawn.
            System.Drawing.Point centerPoint = Point.Empty;
            centerPoint.X = rc.X + (rc.Width / 2);
            centerPoint.Y = rc.Y + (rc.Height / 2);

            Rectangle rcLabel = Rectangle.Empty;
        }

        protected virtual void DrawMajorTicks(Graphics g, int radius, Rectangle rc, System.Drawing.Point centerPoint, Color color) {
            float tickRadius = radius + Math.Max((float)(0.3 * radius), 4);

            Rectangle rcTick = Rectangle.Empty;
            // There are count - 1 gaps across the sweep. For example, 300 / (11 - 1) = 30 degrees
            // per tick.
            float interval = m_range / (m_majorTickCount - 1);
            float angle = m_minAngle;
            Point loc;
            // At least 6 pixels across. Radius 100 gives 13.
            float tickSize = (float)Math.Max(0.13 * radius, 6);

            SolidBrush white = new SolidBrush(Color.White);
            SolidBrush brush = new SolidBrush(color);

            for (int i = 0; i <= (m_majorTickCount - 1); i++) {
                loc = CalculatePointOnScale(tickRadius, angle, centerPoint);

                rcTick.X = (int)(loc.X - tickSize / 2);
                rcTick.Y = (int)(loc.Y - tickSize / 2);
                rcTick.Width = (int)tickSize;
                rcTick.Height = (int)tickSize;

                // Nudge the ticks on the right side of the scale so
                // they align with the labels.
                if ((angle > 270) || (angle < 90)) {
                    rcTick.Offset(1, 0);
                }

                // The white disc is filled at full size. The coloured disc is one pixel smaller on
                // the same corner, which leaves a white rim on the right and bottom.
                if (tickSize > 2) {
                    g.FillEllipse(white, rcTick);
                    rcTick.Width -= 1;
                    rcTick.Height -= 1;
                }
                g.FillEllipse(brush, rcTick);
                angle += interval;
            }

            white.Dispose();
            brush.Dispose();
        }

        protected virtual void DrawMediumMajorTicks(Graphics g, int radius, Rectangle rc, System.Drawing.Point centerPoint, Color color) {
            float tickRadius = radius + Math.Max((float)(0.3 * radius), 5);
            Rectangle rcTick = Rectangle.Empty;
            float interval = m_range / (m_majorTickCount - 1);
            float angle = m_minAngle;
            Point loc;
            // Fixed size for radii from 21 to 25.
            float tickSize = 5;

            SolidBrush white = new SolidBrush(Color.White);
            SolidBrush brush = new SolidBrush(color);

            for (int i = 0; i <= (m_majorTickCount - 1); i++) {
                loc = CalculatePointOnScale(tickRadius, angle, centerPoint);

                rcTick.X = (int)(loc.X - tickSize / 2);
                rcTick.Y = (int)(loc.Y - tickSize / 2);
                rcTick.Width = (int)tickSize;
                rcTick.Height = (int)tickSize;

                // Align the right side ticks to the labels.
                if ((angle > 270) || (angle < 90)) {
                    rcTick.Offset(1, 0);
                }

                g.FillEllipse(white, rcTick);
                rcTick.Width -= 1;
                rcTick.Height -= 1;
                g.FillEllipse(brush, rcTick);
                angle += interval;
            }

            white.Dispose();
            brush.Dispose();
        }

        protected virtual void DrawSmallMajorTicks(Graphics g, int radius, Rectangle rc, System.Drawing.Point centerPoint, Color color) {
            // Ticks sit farther out, at 40% of the radius and at least 7 pixels, for the smallest
            // dials.
            float tickRadius = radius + Math.Max((float)(0.4 * radius), 7);

            Rectangle rcTick = Rectangle.Empty;
            float interval = m_range / (m_majorTickCount - 1);
            float angle = m_minAngle;
            Point loc;
            float tickSize = 4;

            SolidBrush white = new SolidBrush(Color.White);
            SolidBrush brush = new SolidBrush(color);

            for (int i = 0; i <= (m_majorTickCount - 1); i++) {
                loc = CalculatePointOnScale(tickRadius, angle, centerPoint);

                rcTick.X = (int)(loc.X - tickSize / 2);
                rcTick.Y = (int)(loc.Y - tickSize / 2);
                rcTick.Width = (int)tickSize;
                rcTick.Height = (int)tickSize;

                // Unlike the larger variants, the white disc is drawn before the right-side nudge,
                // so only the coloured disc moves.
                g.FillEllipse(white, rcTick);
                rcTick.Width -= 1;
                rcTick.Height -= 1;

                // Align the right side ticks to the labels.
                if ((angle > 270) || (angle < 90)) {
                    rcTick.Offset(1, 0);
                }

                g.FillEllipse(brush, rcTick);
                angle += interval;
            }

            white.Dispose();
            brush.Dispose();
        }

        protected virtual void DrawMinorTicks(Graphics g, int radius, Rectangle rc, System.Drawing.Point centerPoint, Color color) {
            float tickRadius = radius + Math.Max((float)(0.3 * radius), 4);

            // Every major gap is split into minor + 1 steps, plus the final point. For example,
            // minor 4 and 11 stored majors give 5 * 10 + 1 = 51 dots, 6 degrees apart over 300.
            // Every fifth dot lands on a major tick.
            int numTicks = (m_minorTickCount + 1) * (m_majorTickCount - 1) + 1;

            Rectangle rcTick = Rectangle.Empty;
            float interval = m_range / (numTicks - 1);
            float angle = m_minAngle;
            Point loc;
            float tickSize = 2.0F;

            SolidBrush brush = new SolidBrush(color);

            for (int i = 0; i <= (numTicks - 1); i++) {
                loc = CalculatePointOnScale(tickRadius, angle, centerPoint);

                rcTick.X = (int)(loc.X - tickSize / 2);
                rcTick.Y = (int)(loc.Y - tickSize / 2);
                rcTick.Width = (int)tickSize;
                rcTick.Height = (int)tickSize;

                g.FillEllipse(brush, rcTick);
                angle += interval;
            }

            brush.Dispose();
        }

        protected virtual void DrawMinorTicks(Graphics g, int radius, Rectangle rc) {
        }

        protected virtual void DrawLabels(Graphics g, int radius, Point centerPoint, Rectangle rc) {
            // Labels that were not built for the current tick count, for example when max <= min
            // from the start or the count changed while it was, are not drawn.
            if (m_defaultLabels.Count == m_majorTickCount) {
                // Labels sit outside the tick ring, at 70% of the radius and at least 10 pixels.
                float labelRadius = radius + Math.Max((float)(0.7 * radius), 10);

                Rectangle rcLabel = Rectangle.Empty;
                float interval = m_range / (m_majorTickCount - 1);
                float angle = m_minAngle;
                Point loc;

                // Every label gets the widest label's box plus 10%, so the labels stay evenly
                // centred on their angles.
                SizeF maxLabelSizeF = GetMaxLabelSizeF(g);
                maxLabelSizeF.Width *= 1.1F;

                SolidBrush brush = new SolidBrush(m_tickLabelColor);

                for (int i = 0; i <= (m_majorTickCount - 1); i++) {
                    loc = CalculatePointOnScale(labelRadius, angle, centerPoint);
                    // Reads by tick index, so m_defaultLabels must hold exactly m_majorTickCount
                    // entries. UpdateLabels adds 1 + (n - 2) + 1 = n.
                    TickLabel tick = (TickLabel)m_defaultLabels[i];
                    string label = tick.Label;

                    rcLabel.X = (int)(loc.X - maxLabelSizeF.Width / 2);
                    rcLabel.Y = (int)(loc.Y - maxLabelSizeF.Height / 2);
                    rcLabel.Width = (int)maxLabelSizeF.Width;
                    rcLabel.Height = (int)maxLabelSizeF.Height;

                    DrawStringCenter(g, brush, rcLabel, label, m_font);

                    angle += interval;
                }

                // Destroy our memory leaks =D
                brush.Dispose();
            }
        }

        // Calculates our points on the scale based upon the given
        // center point, degree and radius.
        protected Point CalculatePointOnScale(float radius, double angle, Point centerPoint) {
            System.Drawing.Point loc = Point.Empty;

            // Convert our angle to radians...this is so that we
            // can use the System.Math funcitons to calculate our
            // points on the plane on the scale.
            double _angle = angle;

            // Makes our angles more positive.
            if (_angle > 360) {
                _angle -= 360;
            }

            // Convert our angle to radians to progress further.
            // We can't pass our angle into
            // System.Math anyhow.
            double radians = _angle * (Math.PI / 180);

            double cosine = Math.Cos(radians);
            double sine = Math.Sin(radians);

            // The mathmatical area that determines our scale.
            loc.X = (int)(centerPoint.X + (radius * cosine));
            loc.Y = (int)(centerPoint.Y + (radius * sine));
            return loc;
        }

        protected void UpdateLabels() {
            // Under any other format, or an invalid range, the previous labels are kept untouched.
            if ((m_labelFormat == LabelFormat.Default) && (m_maxValue > m_minValue)) {
                // Make the display of ticks translate to actual number of ticks,
                // with first tick at MinAngle and last tick ending at MaxAngle.

                string tickFormat;
                string tickFormatNumber = String.Format("0:f{0}", m_labelPrecision);
                // Precision 2 builds "{0:f2}", so 12.5 is shown as "12.50".
                string tickFormatString = "{" + tickFormatNumber + "}";

                // The list is rebuilt from scratch so its length always matches the tick count.
                m_defaultLabels.Clear();

                // first add minValue
                tickFormat = String.Format(tickFormatString, m_minValue);
                m_defaultLabels.Add(new TickLabel((double)m_minValue, tickFormat));

                // now add the middle ticks
                for (int _tick = 1; _tick <= m_majorTickCount - 2; _tick++) {
                    // The step is computed in decimal before converting to double. For 0..100 with
                    // 11 stored ticks, tick 3 is 3 * 10 = 30.
                    double _value = (double)(_tick * ((m_maxValue - m_minValue) / (m_majorTickCount - 1)));
                    _value += (double)m_minValue;

                    tickFormat = String.Format(tickFormatString, _value);
                    m_defaultLabels.Add(new TickLabel(_value, tickFormat));
                }

                // finally add maxValue
                tickFormat = String.Format(tickFormatString, m_maxValue);
                m_defaultLabels.Add(new TickLabel((double)m_maxValue, tickFormat));
            }
        }
        #endregion

        /// <summary>
        /// Width of the widest label plus 10%, or 0 when there are no labels.
        /// </summary>
        internal float GetMaxLabelSize(Graphics g) {
            float maxWidth = 0.0F;
            float len = 0.0F;
            string label = string.Empty;

            foreach (TickLabel tick in m_defaultLabels) {
                label = tick.Label;
                len = g.MeasureString(label, m_font).Width;
                if (len > maxWidth) {
                    maxWidth = len;
                }
            }

            maxWidth *= 1.1F;

            return maxWidth;
        }

        /// <summary>
        /// Full size of the widest label with no padding. It is SizeF.Empty when there are no
        /// labels. Callers add their own padding.
        /// </summary>
        internal SizeF GetMaxLabelSizeF(Graphics g) {
            float maxWidth = 0.0F;
            float len = 0.0F;

            SizeF sz;

            SizeF largestDimension = SizeF.Empty;
            string label = string.Empty;

            foreach (TickLabel tick in m_defaultLabels) {
                label = tick.Label;
                sz = g.MeasureString(label, m_font);

                len = sz.Width;

                if (len > maxWidth) {
                    maxWidth = len;
                    largestDimension = sz;
                }
            }

            return largestDimension;
        }

        /// <summary>
        /// Names of the properties the type converter shows. These must match the public property
        /// names exactly.
        /// </summary>
        internal virtual string[] GetNames() {
            //Properties can't be shadowed, so we need to handle clearly
            //which properties we are displaying.
            string[] names =
            { "MinValue", "MaxValue", "MajorTickCount", "MinorTickCount", "LabelPrecision", "LabelFont" };

            return names;
        }

        // Converts radians to degrees
        internal float RadiansToDegrees(float rads) {
            // Multiplies by 180 / pi. A negative result gets one 360 added, so inputs above -2 pi
            // come out in 0..360.
            float tDegrees = rads * (float)57.2957751;
            if (tDegrees < 0.0) {
                tDegrees += 360;
            }

            return tDegrees;
        }

        // Converts degrees to radians
        internal float DegreesToRadians(float degrees) {
            // Multiplies by pi / 180. Results above pi wrap by 2 pi into the negative half, giving
            // -pi..pi for inputs up to 540 degrees.
            float tRadians = degrees * (float)0.017453293;
            if (tRadians > Math.PI) {
                tRadians -= (float)6.28318548;
            }

            return tRadians;
        }
    }
}
