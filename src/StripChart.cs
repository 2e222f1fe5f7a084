/*
 * Displays up to eight numeric traces as a scrolling strip chart. The Value setter writes incoming
 * scalars or arrays into one circular ring per Plot, then UpdateDisplayBuffer copies the window of
 * the most recent samples into m_displayBuffer, which DrawPlots draws and DrawXAxis labels.
 * m_startIndex is the next write slot, m_displayFrom and m_displayTo bound the visible window
 * inside the ring, and m_pointsInBuffer counts valid samples up to BufferSize. In DateTimeMode a
 * single sample is placed by elapsed clock time, and any skipped slots are filled by repeating the
 * last value. A left click on the x axis switches to history mode, which copies the rings into
 * m_historyBuffer oldest first and lets the horizontal scroll bar choose the slice shown; new
 * samples still enter the live rings but no longer reach the display until live mode returns.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;

namespace Dratalin.HMI
{
    /// <summary>
    /// A rolling time-based strip chart
    /// </summary>
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(StripChart))]
    public class StripChart : BaseGraph
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Created with eight Plots. Each is used as a circular sample ring of m_bufferSize slots
        /// indexed with [slot], and also carries the trace's Color and Visible flag.
        /// </summary>
        private Plot[] m_liveBuffer;
        /// <summary>
        /// Time-ordered copy of the live rings made on entering history mode: column 0 is the
        /// oldest sample, with up to m_pointsInBuffer columns per plot row. AllocateBuffers
        /// allocates it as 8 x m_bufferSize.
        /// </summary>
        private double[,] m_historyBuffer;
        /// <summary>
        /// The samples actually drawn, as [plot, column] with column 0 at the left. Rebuilt from
        /// the live rings in live mode or from m_historyBuffer in history mode. It is null after
        /// Reset, and DrawPlots draws no trace while it is null.
        /// </summary>
        private double[,] m_displayBuffer;

        /// <summary>
        /// True while the scroll bar chooses the shown slice. It is changed through HistoryMode so
        /// that the transition methods run.
        /// </summary>
        private bool m_bHistoryMode = false;
        /// <summary>
        /// Stored as the visible count plus one (DisplaySize 100 is stored as 101), so
        /// m_displaySize points span m_displaySize - 1 intervals across the plot width.
        /// </summary>
        private int m_displaySize;
        /// <summary>
        /// Number of samples that have scrolled off the left edge in live mode. DrawXAxis shifts
        /// its sample-number labels by this count so they keep counting from the first sample.
        /// </summary>
        private int m_liveLeadingPointCounter = 0;
        /// <summary>
        /// The same offset for the slice shown in history mode, recomputed by ShowHistory from the
        /// scroll bar position.
        /// </summary>
        private int m_historyLeadingPointCounter = 0;
        /// <summary>
        /// Snapshot of m_liveLeadingPointCounter taken on entering history mode. ShowHistory
        /// measures back from it once the ring is full.
        /// </summary>
        private int m_pointCounterSave = 0;
        /// <summary>
        /// Slot count of each live ring. The BufferSize setter keeps it at or above m_displaySize.
        /// </summary>
        private int m_bufferSize;
        private int m_secondaryBufferSize;
        /// <summary>
        /// Reciprocal of StepSize. In DateTimeMode it is samples per second (default 1); otherwise
        /// DrawXAxis multiplies sample counts by it to get label values.
        /// </summary>
        private double m_stepSize;

        /// <summary>
        /// Count of valid samples held in the rings. It grows with each accepted write and is
        /// capped at m_bufferSize.
        /// </summary>
        private int m_pointsInBuffer = 0;
        /// <summary>
        /// Ring slot of the leftmost visible sample.
        /// </summary>
        private int m_displayFrom = 0;
        /// <summary>
        /// Ring slot one past the newest sample. The update methods wrap it only when it exceeds
        /// m_bufferSize, so it can equal the ring size. The window runs from m_displayFrom up to,
        /// but not including, this slot and wraps past the end.
        /// </summary>
        private int m_displayTo = 0;
        /// <summary>
        /// Ring slot where the next incoming sample goes; the Value setter advances it by
        /// m_sampleCount after each accepted write.
        /// </summary>
        private int m_startIndex = 0;
        /// <summary>
        /// Slot after the last write, computed by the Value setter. When that would reach
        /// m_bufferSize, it is set to m_bufferSize - m_startIndex instead.
        /// </summary>
        private int m_endIndex = 0;

        /// <summary>
        /// Set once m_displayTo has wrapped in the path where the ring is exactly one window long;
        /// from then on the window start moves with every write. Cleared when DisplaySize or
        /// BufferSize changes.
        /// </summary>
        private bool m_bRecycle = false;
        /// <summary>
        /// When true and not in the designer, DrawCaption appends " (Live)" or " (History)" to the
        /// caption.
        /// </summary>
        private bool m_bShowMode = false;

        /// <summary>
        /// Visible only in history mode. Its Value is the m_historyBuffer column of the leftmost
        /// shown sample.
        /// </summary>
        private System.Windows.Forms.HScrollBar ScrollBar;
        /// <summary>
        /// Last scroll bar Value seen by ScrollBar_Scroll.
        /// </summary>
        private int m_scrollBarPosition;
        /// <summary>
        /// Highest scroll position, which is the number of samples before the newest full window.
        /// UpdateScrollBarLimits sets it to m_pointsInBuffer - m_displaySize (or 0). The live
        /// update paths raise it to m_displayFrom while it is below m_scrollBarUpperLimit.
        /// </summary>
        private int m_scrollBarMax;
        /// <summary>
        /// m_bufferSize - m_displaySize, the scroll range once the rings are full; recomputed
        /// whenever either size changes.
        /// </summary>
        private int m_scrollBarUpperLimit;

        /// <summary>
        /// When true, a single-sample write is placed by elapsed time rather than by arrival, and
        /// the x-axis labels show clock times.
        /// </summary>
        private bool m_DateTimeMode = false;
        /// <summary>
        /// Wall-clock time matching m_startTicks. DateTime.MinValue means no write has started the
        /// clock yet, and the Value setter tests for that to begin timing.
        /// </summary>
        private DateTime m_startTime;
        /// <summary>
        /// Environment.TickCount as read on the previous timed write.
        /// </summary>
        public long m_previousTicks;
        /// <summary>
        /// Environment.TickCount when the elapsed-time clock last started; timed writes turn the
        /// milliseconds since then into a target slot.
        /// </summary>
        public long m_startTicks;
        /// <summary>
        /// Time that live-mode x-axis labels count from. When the clock restarts, it moves back by
        /// one full ring's duration.
        /// </summary>
        private DateTime m_displayStartTime;
        /// <summary>
        /// Time of the first sample. DrawXAxis uses it as the label origin in history mode, where
        /// labels count from the first buffered sample.
        /// </summary>
        private DateTime m_dataStartTime;
        /// <summary>
        /// m_startIndex as it stood at the end of the last accepted write. After the clock
        /// restarts, a timed write measures its gap from this value rather than from m_startIndex.
        /// </summary>
        private int m_dateStartIndex;
        /// <summary>
        /// Custom format string passed to DateTime.ToString for x-axis labels; the DateTimeFormat
        /// setter keeps it in step with m_DateTimeFormat.
        /// </summary>
        private string m_strDateTimeFormat = "h:mm:ss";
        private DateLabelFormat m_DateTimeFormat = DateLabelFormat.Time_HHMMSS;

        /// <summary>
        /// Creates a StripChart control
        /// </summary>
        public StripChart()
        {
            // Creates the scroll bar. It has to run first because the lines below set the scroll
            // bar's properties.
            InitializeComponent();

            // MinValue marks the clock as not started, so the first timed write records the start
            // time.
            m_startTime = DateTime.MinValue;
            m_displayStartTime = DateTime.MinValue;
            m_dataStartTime = DateTime.MinValue;
            m_dateStartIndex = 0;

            // The default x range from -m_displaySize to 0 puts the newest sample at 0. DrawXAxis
            // supplies its own labels once there are plots.
            m_xAxis = new ScrollableAxis(AxisPlacement.Bottom);
            m_yAxis = new Axis(AxisPlacement.Left);

            // 101 is stored, so DisplaySize reports 100; the rings hold 1000 slots.
            m_displaySize = 101;
            m_bufferSize = 1000;
            m_secondaryBufferSize = m_bufferSize;

            m_stepSize = 1;

            m_xAxis.MinValue = -m_displaySize;
            m_xAxis.MaxValue = 0;

            m_xAxis.ControlRef = this;
            m_yAxis.ControlRef = this;

            m_bHistoryMode = false;
            m_pointsInBuffer = 0;
            m_startIndex = 0;
            m_endIndex = 0;
            m_sampleCount = 0;
            m_displayFrom = 0;
            m_displayTo = 0;

            // Eight Plot slots exist however many traces the data carries, and the Value setter
            // refuses a block with more than eight rows.
            m_liveBuffer = new Plot[8];
            m_displayBuffer = null;

            m_liveLeadingPointCounter = 0;
            m_pointCounterSave = 0;

            m_bShowMode = false;

            // The scroll bar stays hidden and disabled until history mode. A range of 0..1 with
            // steps of 1 makes each arrow click move one sample.
            ScrollBar.Enabled = false;
            ScrollBar.Visible = false;
            ScrollBar.Minimum = 0;
            ScrollBar.Maximum = ScrollBar.Minimum + 1;
            ScrollBar.SmallChange = 1;
            ScrollBar.LargeChange = 1;

            m_scrollBarPosition = ScrollBar.Value;
            // With 1000 slots and 101 display points this is 899.
            m_scrollBarUpperLimit = m_bufferSize - m_displaySize;

            m_bRecycle = false;

            // Each Plot must exist before BufferSize is assigned below, because AllocateBuffers
            // resizes every one of the eight.
            for (int i = 0; i < 8; i++)
            {
                m_liveBuffer[i] = new Plot();
                m_liveBuffer[i].Color = BaseGraph.c_DefaultColors[i];
            }

            // Assigning through the property rather than the field runs Reset and AllocateBuffers,
            // so every ring and the history buffer get m_bufferSize slots.
            BufferSize = m_bufferSize;
        }

        /// <summary>
        /// Releases the resources
        /// </summary>
        /// <param name="disposing">If true, container components are disposed</param>
        protected override void Dispose( bool disposing )
        {
            // Owned components are released only on an explicit Dispose, not during finalization.
            if( disposing )
            {
                if(components != null)
                {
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
        private void InitializeComponent()
        {
            this.ScrollBar = new System.Windows.Forms.HScrollBar();
            this.ScrollBar.Location = new System.Drawing.Point(0, this.Height-20);
            this.ScrollBar.Size = new System.Drawing.Size(this.Width,20);
            this.ScrollBar.ValueChanged += new System.EventHandler(this.ScrollBar_Scroll);
            this.Controls.Add(this.ScrollBar);
        }
        #endregion

        /// <summary>
        /// Handles the switching from history mode to live mode, and vice-versa
        /// </summary>
        protected void SetHistoryMode()
        {
            // m_bHistoryMode already holds the new mode. Entering history copies the rings before
            // ShowHistory reads m_historyBuffer. ShowHistory is called explicitly because setting
            // the scroll bar Value raises ShowHistory only when the value actually changes.
            if (m_bHistoryMode)
            {
                TransitionFromLiveModeToHistoryMode();
                ShowHistory();
            }
            else
            {
                TransitionFromHistoryModeToLiveMode();
            }

            // Full repaint, because the scroll bar appears or disappears and DrawCaption takes its
            // height off the plot area.
            Refresh();
        }

        /// <summary>
        /// Timer event handler.  Calls Control.Invalidate() to draw StripChart
        /// </summary>
        protected override void RunBlock()
        {
            // In history mode nothing is invalidated, so the chosen slice stays on screen while
            // samples keep arriving in the live rings. Scroll bar changes trigger the repaints
            // instead.
            if (m_bHistoryMode == false)
            {
                // On each tick, only the plot and x-axis areas need repainting.
                Rectangle invalidationRect = Rectangle.Union(m_plotRectangle, m_xAxisRectangle);

                // The y axis is repainted too when autoscaling may have moved its range or the
                // axis has flagged a redraw. The flag is cleared so that one request gives one
                // repaint.
                if ((m_autoScale != AutoScale.None) || (m_yAxis.m_bRedraw == true))
                {
                    m_yAxis.m_bRedraw = false;

                    Rectangle r = m_yAxisRectangle;
                    // Adds a 10-pixel margin above and below the y-axis area, so anything drawn at
                    // its top and bottom edges is repainted as well.
                    r.Inflate(0, 10);
                    invalidationRect = Rectangle.Union(invalidationRect, r);
                }

                Invalidate(invalidationRect);
            }
        }

        /// <summary>
        /// Overridden from base class
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();

            // The axes get the control's DesignMode here, once the control exists, so they know
            // whether they are drawing inside the designer.
            m_xAxis.DesignMode = this.DesignMode;
            m_yAxis.DesignMode = this.DesignMode;
        }

        /// <summary>
        /// Overridden from base class
        /// </summary>
        /// <param name="e"></param>
        protected override void OnResize(EventArgs e)
        {
            try
            {
                // Keeps the scroll bar as a 20-pixel strip along the bottom edge, as wide as the
                // control.
                ScrollBar.Location = new System.Drawing.Point(0, this.Height - 20);
                ScrollBar.Size = new System.Drawing.Size(this.Width, 20);
            }
            catch
            {
                // in case the scrollbar doesn't exist yet...
            }
            base.OnResize(e);
        }

        /// <summary>
        /// Overridden from base class
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseDown (e);

            // check for entering/leaving history mode...
            if ((e.Button == MouseButtons.Left) && (this.BufferSize > this.DisplaySize))
            {
                int x = e.X;
                int y = e.Y;

                // A 1 x 1 rectangle at the click point makes Contains act as a point test.
                Rectangle r = new Rectangle(x, y, 1, 1);

                if (this.XRectangle.Contains(r))
                {
                    // Assigning HistoryMode rather than the field runs the mode transition and the
                    // repaint.
                    if (m_bHistoryMode)
                    {
                        this.HistoryMode = false;
                    }
                    else
                    {
                        this.HistoryMode = true;
                    }
                }
            }
        }

        /// <summary>
        /// Overridden from base class
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
        {
            // Passes movement straight to the base control with no extra handling.
            base.OnMouseMove (e);
        }

        #region Properties Exposed to IDE

        /// <summary>
        /// Gets or sets the array or variable which contains the data to be displayed
        /// </summary>
        /// <remarks>
        /// C# example: <code>hmiStripChart1.Value = DoubleArray;</code>
        /// </remarks>
        [Description("The data set to be displayed"), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object Value
        {
            // Reading Value returns the Plot array itself, not the data last assigned.
            get { return m_liveBuffer; }
            set 
            {
                // Errors are recorded here rather than thrown. It is cleared at the start of each
                // assignment, and later steps test its Flag before moving any counter.
                m_exceptionNotification.Clear();
                // The plot count the display buffer was built with, kept for a refused input.
                int acceptedPlotCount = m_plotCount;
                // Set by the timed single-sample paths, which leave m_startIndex unwrapped in the
                // final block.
                bool skipStartIndexIncrementSafetyTest = false;

                // A null value is ignored and changes nothing.
                if (value != null)
                {
                    Type valueType = value.GetType();
                    // Arrays are read through System.Array, so any element type works as long as
                    // Convert.ChangeType can turn each element into a double.
                    if (valueType.IsArray == true)
                    {
                        System.Array arrayData = value as System.Array;

                        int dim = arrayData.Rank;
                        int totalPointsToAddToPlot = 0;


                        if (!m_exceptionNotification.Flag)
                        {
                            // A one-dimensional array is one trace. Its elements are consecutive
                            // samples for plot 0, written from m_startIndex and wrapping at the
                            // end of the ring; for example, 5 values with m_startIndex 998 in a
                            // 1000-slot ring fill slots 998, 999, 0, 1 and 2.
                            if (dim == 1)
                            {
                                int column = 0;
                                totalPointsToAddToPlot = arrayData.Length;

                                // m_plotCount is set to 1 so only this array will be plotted.
                                m_plotCount = dim;

                                // A block longer than the ring would overwrite its own first
                                // values, so it is refused and nothing is written.
                                if (totalPointsToAddToPlot > m_bufferSize)
                                {
                                    m_exceptionNotification.Exception = new System.ArgumentException("Number of data points exceeds the history buffer size", "Value");
                                }
                                else
                                {
                                    int count = 0;
                                    int index = m_startIndex;

                                    while (count < totalPointsToAddToPlot)
                                    {
                                        if (index >= this.m_bufferSize)
                                        {
                                            index = 0;
                                        }

                                        // A value that cannot be converted stops the copy. Samples
                                        // already written stay in the ring, but the error Flag
                                        // keeps the counters from advancing, so the next write
                                        // overwrites them.
                                        try
                                        {
                                            m_liveBuffer[column][index] = (double)Convert.ChangeType(arrayData.GetValue(count),TypeCode.Double);
                                        }
                                        catch (Exception ex)
                                        {
                                            m_exceptionNotification.Exception = ex;
                                            break;
                                        }

                                        count++;
                                        index++;
                                    }
                                }
                            }
                            else if (dim == 2)
                            {
                                // m_plotCount is set to the first array dimension
                                // so that all of the plots can be added w/this array data.
                                m_plotCount = arrayData.GetLength(0);
                                // For a [plots, samples] array, the second dimension is the
                                // sample count; a 3 x 50 array gives 50.
                                totalPointsToAddToPlot = arrayData.GetLength(1);

                                // Only eight Plot slots exist, and a block with no rows has no plot.
                                if (m_plotCount > 8)
                                {
                                    m_exceptionNotification.Exception = new System.ArgumentException("The maximum number of plots have been exceeded", "Value");
                                }
                                else if (m_plotCount == 0)
                                {
                                    m_exceptionNotification.Exception = new System.ArgumentException("Invalid array dimension", "Value");
                                }
                                else if (totalPointsToAddToPlot > m_bufferSize)
                                {
                                    m_exceptionNotification.Exception = new System.ArgumentException("The number of data points exceeds the BufferSize value", "Value");
                                }
                                else if (m_DateTimeMode && totalPointsToAddToPlot <= 1)
                                {
                                    #region Add one sample in DateTimeMode

                                    // A timed write places one sample per plot, taken from column
                                    // 0 of a [plots, 1] array. It goes to the slot matching the
                                    // time since the clock started, not to the next free slot.
                                    skipStartIndexIncrementSafetyTest = true;

                                    int index = m_startIndex;
                                    int sampleCount = 0;

                                    // Once the clock is running, the target slot is the elapsed
                                    // milliseconds as seconds times m_stepSize. With m_stepSize 1
                                    // and 12.7 seconds elapsed, sampleCount is 12.
                                    if (m_startTime != DateTime.MinValue)
                                    {
                                        // watch for repeat values...
                                        long ticks = System.Environment.TickCount;
                                        // m_previousTicks is updated on every timed write. A
                                        // negative difference means the tick counter has wrapped
                                        // since the previous write, and the counter is read again.
                                        long diff = ticks - m_previousTicks;
                                        m_previousTicks = ticks;

                                        if (diff < 0)
                                        {
                                            ticks = System.Environment.TickCount;
                                            diff = ticks - m_previousTicks;
                                        }

                                        // TickCount is msec resolution; taken modulo 2^32, the
                                        // elapsed time stays right when the counter wraps.
                                        long ticksElapsed = (uint)(ticks - m_startTicks);
                                        double secondsElapsed = ticksElapsed / 1000.0;
                                        sampleCount = (int)(secondsElapsed * m_stepSize);

                                        // A sample that arrives before its slot is due returns at
                                        // once, for example sampleCount 12 while slot 13 is next.
                                        // Nothing is written and m_startIndex stays put, so
                                        // samples are taken no faster than the step rate.
                                        if (sampleCount < index)
                                        {
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        // The first timed write starts the clock and goes into the
                                        // current slot with sampleCount 0. The display and data
                                        // start times both begin here.
                                        m_startTime = DateTime.Now;
                                        m_startTicks = System.Environment.TickCount;

                                        m_displayStartTime = m_startTime;
                                        m_dataStartTime = m_startTime;
                                    }

                                    // The previous timed write can leave m_startIndex at
                                    // m_bufferSize. Both it and the local copy are wrapped here,
                                    // after the sampleCount < index test has used the unwrapped
                                    // value.
                                    if (index >= this.m_bufferSize)
                                    {
                                        index = 0;
                                    }

                                    if (m_startIndex >= this.m_bufferSize)
                                    {
                                        m_startIndex -= this.m_bufferSize;
                                    }

                                    // Once the elapsed count reaches the ring size, the clock
                                    // restarts. The live display start time moves back by a full
                                    // ring's duration of m_bufferSize / m_stepSize seconds, which
                                    // is 1000 seconds for 1000 slots at one sample per second.
                                    if (sampleCount >= this.m_bufferSize)
                                    {
                                        m_startTime = DateTime.Now;
                                        m_startTicks = System.Environment.TickCount;

                                        m_displayStartTime = m_startTime.AddSeconds((m_bufferSize / m_stepSize) * -1.0);
                                    }

                                    // now add data to the buffer for next time.
                                    int initialIndex = index;

                                    // Slots to fill, counting the new one. With m_startIndex 10
                                    // and sampleCount 13 this is 4: slots 10 to 12 repeat the last
                                    // value and slot 13 gets the new one. After a restart the
                                    // count is taken from m_dateStartIndex, so a previous end of
                                    // 1000 and sampleCount 1002 give 3.
                                    int actualSampleCount = Math.Min((sampleCount - m_startIndex) + 1, this.m_bufferSize);
                                    if (sampleCount >= this.m_bufferSize)
                                    {
                                        actualSampleCount = Math.Min((sampleCount - m_dateStartIndex) + 1, this.m_bufferSize);
                                    }

                                    // Recorded before the write; the final block updates it again
                                    // after m_startIndex advances.
                                    m_dateStartIndex = m_startIndex;

                                    // from when samples were not added in a timely manner...
                                    if (sampleCount > index)
                                    {
                                        // The gap is filled with each plot's most recent value.
                                        // That value is read from the slot just before index, or
                                        // from the last slot when index is 0 and the previous
                                        // sample sits at the end of the ring.
                                        double[] tempData = new double[m_plotCount];

                                        // get the last data sample value for each plot
                                        if (index != 0)
                                        {
                                            for (int plot = 0; plot < m_plotCount; plot++)
                                            {
                                                tempData[plot] = m_liveBuffer[plot][index - 1];
                                            }
                                        }
                                        else
                                        {
                                            for (int plot = 0; plot < m_plotCount; plot++)
                                            {
                                                tempData[plot] = m_liveBuffer[plot][this.m_bufferSize - 1];
                                            }
                                        }

                                        // fill the missed samples with the last value and update index
                                        try
                                        {
                                            // index restarts at initialIndex for every plot, so
                                            // all plots fill the same slots and finish on the same
                                            // slot, which then receives the new value.
                                            index = initialIndex;

                                            for (int plot = 0; plot < m_plotCount; plot++)
                                            {
                                                index = initialIndex;
                                                sampleCount = 0;

                                                // Fills actualSampleCount - 1 slots, leaving the
                                                // last counted slot for the new value.
                                                while (sampleCount < actualSampleCount - 1)
                                                {
                                                    m_liveBuffer[plot][index] = tempData[plot];

                                                    index++;
                                                    if (index >= this.m_bufferSize)
                                                    {
                                                        index = 0;
                                                    }

                                                    sampleCount++;
                                                }
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            m_exceptionNotification.Exception = ex;
                                        }
                                    }

                                    try
                                    {
                                        for (int plot = 0; plot < m_plotCount; plot++)
                                        {
                                            // The new sample for each plot is column 0 of its row.
                                            // A [plots, 0] array has no column 0, so that error,
                                            // like a failed conversion, is recorded in the Flag.
                                            m_liveBuffer[plot][index] = (double)Convert.ChangeType(arrayData.GetValue(plot, 0),TypeCode.Double);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        m_exceptionNotification.Exception = ex;
                                    }

                                    // sampleCount is reused to hold the slot just written.
                                    sampleCount = index;

                                    if (!m_exceptionNotification.Flag)
                                    {
                                        // m_sampleCount counts the filled slots plus the new one.
                                        // UpdateDisplayBuffer and the final m_startIndex advance
                                        // both use it.
                                        m_sampleCount = actualSampleCount;
                                        m_endIndex = sampleCount;

                                        if (m_endIndex >= this.m_bufferSize)
                                        {
                                            m_endIndex = this.m_bufferSize - m_startIndex;
                                        }
                                    }

                                    #endregion
                                }
                                else
                                {
                                    // Outside the timed case, each row is one plot's samples,
                                    // written from m_startIndex, so every plot advances by the
                                    // same number of slots. For example, a [2, 3] array fills
                                    // three slots in each of plots 0 and 1.
                                    for (int plot = 0; plot < m_plotCount; plot++)
                                    {
                                        int count = 0;
                                        int index = m_startIndex;

                                        while (count < totalPointsToAddToPlot)
                                        {
                                            if (index >= this.m_bufferSize)
                                            {
                                                index = 0;
                                            }

                                            try
                                            {
                                                // GetValue(plot, count) walks along the row. A
                                                // conversion error stops only this plot's row, and
                                                // the other rows are still written, but the Flag
                                                // blocks the counter update.
                                                m_liveBuffer[plot][index] = (double)Convert.ChangeType(arrayData.GetValue(plot, count), TypeCode.Double);
                                            }
                                            catch (Exception ex)
                                            {
                                                m_exceptionNotification.Exception = ex;
                                                break;
                                            }

                                            count++;
                                            index++;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Arrays of rank 3 or more are refused.
                                m_exceptionNotification.Exception = new System.ArgumentException("Invalid array dimension", "Value");
                            }
                        }

                        // Non-date-time input, one-dimensional arrays and multi-point blocks fix the
                        // start time on their first successful write.
                        if (!m_DateTimeMode || (totalPointsToAddToPlot > 1) || (dim == 1))
                        {
                            // The start time is set only when it is still unset, so later writes
                            // keep the first origin.
                            if (!m_exceptionNotification.Flag)
                            {
                                if (m_startTime == DateTime.MinValue)
                                {
                                    m_startTime = DateTime.Now;
                                    m_startTicks = System.Environment.TickCount; 
                                    m_displayStartTime = m_startTime;
                                    m_dataStartTime = m_startTime;
                                }

                                // Every plot advanced by the column count, so the ring position
                                // moves by that much.
                                m_sampleCount = totalPointsToAddToPlot;

                                m_endIndex = m_startIndex + m_sampleCount;

                                // With m_startIndex 995 and 10 new samples in a 1000-slot ring,
                                // the sum 1005 is replaced by 1000 - 995 = 5.
                                if (m_endIndex >= this.m_bufferSize)
                                {
                                    m_endIndex = this.m_bufferSize - m_startIndex;
                                }
                            }
                        }
                    }
                    else // scalar input
                    {
                        // A scalar is one sample for plot 0 and narrows the chart to that single
                        // trace.
                        m_plotCount = 1;
                        int index = m_startIndex;

                        // Outside DateTimeMode the slot is wrapped now. The timed path wraps it
                        // later, after comparing the unwrapped value with the elapsed count.
                        if (!m_DateTimeMode)
                        {
                            if (index >= this.m_bufferSize)
                            {
                                index = 0;
                            }
                        }

                        if (m_DateTimeMode)
                        {
                            // The timed scalar path mirrors the timed array path above for plot 0
                            // alone. It computes the slot from elapsed time, returns early for a
                            // sample that is not yet due, restarts the clock at the ring size, and
                            // fills gaps with the previous value.
                            skipStartIndexIncrementSafetyTest = true;

                            int sampleCount = 0;

                            if (m_startTime != DateTime.MinValue)
                            {
                                // watch for repeat values...
                                long ticks = System.Environment.TickCount;
                                long diff = ticks - m_previousTicks;
                                m_previousTicks = ticks;

                                if (diff < 0)
                                {
                                    ticks = System.Environment.TickCount;
                                    diff = ticks - m_previousTicks;
                                }

                                // TickCount is msec resolution; taken modulo 2^32, the
                                // elapsed time stays right when the counter wraps.
                                long ticksElapsed = (uint)(ticks - m_startTicks);
                                double secondsElapsed = ticksElapsed / 1000.0;
                                sampleCount = (int)(secondsElapsed * m_stepSize);

                                // Same early return: a scalar that is not yet due is dropped.
                                if (sampleCount < index)
                                {
                                    return;
                                }
                            }
                            else
                            {
                                m_startTime = DateTime.Now;
                                m_startTicks = System.Environment.TickCount;

                                m_displayStartTime = m_startTime;
                                m_dataStartTime = m_startTime;
                            }

                            if (index >= this.m_bufferSize)
                            {
                                index = 0;
                            }

                            if (m_startIndex >= this.m_bufferSize)
                            {
                                m_startIndex -= this.m_bufferSize;
                            }

                            if (sampleCount >= this.m_bufferSize)
                            {
                                m_startTime = DateTime.Now;
                                m_startTicks = System.Environment.TickCount;

                                m_displayStartTime = m_startTime.AddSeconds((m_bufferSize / m_stepSize) * -1.0);
                            }

                            // now add data to the buffer for next time.
                            int initialIndex = index;

                            int actualSampleCount = Math.Min((sampleCount - m_startIndex) + 1, this.m_bufferSize);
                            if (sampleCount >= this.m_bufferSize)
                            {
                                actualSampleCount = Math.Min((sampleCount - m_dateStartIndex) + 1, this.m_bufferSize);
                            }

                            m_dateStartIndex = m_startIndex;

                            // from when samples were not added in a timely manner...
                            if (sampleCount > index)
                            {
                                // tempData stays 0 if reading the previous slot throws.
                                double tempData = 0;

                                try
                                {
                                    // get the last data sample value for each plot
                                    if (index != 0)
                                    {
                                        tempData = m_liveBuffer[0][index - 1];
                                    }
                                    else
                                    {
                                        tempData = m_liveBuffer[0][this.m_bufferSize - 1];
                                    }
                                }
                                catch { }; // do this for initialization case of index == 0

                                // fill the missed samples with the last value and update index
                                try
                                {
                                    index = initialIndex;
                                    sampleCount = 0;

                                    while (sampleCount < actualSampleCount - 1)
                                    {
                                        m_liveBuffer[0][index] = tempData;

                                        index++;
                                        if (index >= this.m_bufferSize)
                                        {
                                            index = 0;
                                        }

                                        sampleCount++;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    m_exceptionNotification.Exception = ex;
                                }
                            }

                            try
                            {
                                // Written after the gap fill, at the slot index has advanced to.
                                m_liveBuffer[0][index] = (double)Convert.ChangeType(value, TypeCode.Double);
                            }
                            catch (Exception ex)
                            {
                                m_exceptionNotification.Exception = ex;
                            }

                            sampleCount = index;

                            if (!m_exceptionNotification.Flag)
                            {
                                m_sampleCount = actualSampleCount;
                                m_endIndex = sampleCount;

                                if (m_endIndex >= this.m_bufferSize)
                                {
                                    m_endIndex = this.m_bufferSize - m_startIndex;
                                }
                            }
                        }
                        else
                        {
                            try
                            {
                                // An untimed scalar takes exactly one slot at m_startIndex.
                                m_liveBuffer[0][index] = (double)Convert.ChangeType(value, TypeCode.Double);
                            }
                            catch (Exception ex)
                            {
                                m_exceptionNotification.Exception = ex;
                            }

                            if (!m_exceptionNotification.Flag)
                            {
                                m_sampleCount = 1;

                                m_endIndex = m_startIndex + m_sampleCount;

                                if (m_endIndex >= this.m_bufferSize)
                                {
                                    m_endIndex = this.m_bufferSize - m_startIndex;
                                }
                            }
                        }
                    }

                    // Only an accepted write reaches the display. UpdateDisplayBuffer moves the
                    // window by m_sampleCount before the write position itself advances.
                    if (!m_exceptionNotification.Flag)
                    {
                        UpdateDisplayBuffer();

                        m_startIndex += m_sampleCount;

                        // Records the end position, possibly still unwrapped, for use when the
                        // clock restarts on a later timed write.
                        m_dateStartIndex = m_startIndex;

                        // Timed writes skip this wrap, so m_startIndex can equal m_bufferSize. The
                        // next timed write compares the elapsed count against that full value
                        // before wrapping, so it waits until the clock restarts.
                        if (skipStartIndexIncrementSafetyTest == false)
                        {
                            if (m_startIndex >= this.m_bufferSize)
                            {
                                m_startIndex -= this.m_bufferSize;
                            }
                        }
                    }
                    else
                    {
                        // On an error, m_plotCount goes back to the value the display buffer was
                        // built with. DrawPlots and DrawXAxis divide and index m_displayBuffer by
                        // m_plotCount, so the two must keep matching.
                        m_plotCount = acceptedPlotCount;
                    }
                } // if value is not null
            }
        }

        /// <summary>
        /// Internal switch read by DrawCaption.
        /// </summary>
        internal bool ShowMode
        {
            get { return m_bShowMode; }
            set { m_bShowMode = value; }
        }

        /// <summary>
        /// Puts the strip chart into History Mode (limits what is displayed to the extents of the buffer)
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HistoryMode
        {
            get { return m_bHistoryMode; }
            set 
            {
                // Setting the current mode again does nothing. A change runs SetHistoryMode, which
                // moves the data and repaints.
                if (m_bHistoryMode != value)
                {
                    m_bHistoryMode = value;
                    SetHistoryMode();
                }
            }
        }

        /// <summary>
        /// Gets or sets the count of data values to be displayed
        /// </summary>
        [Description("The total number of data points displayed"), Category("StripChart Plots")]
        public int DisplaySize
        {
            // Reports one less than the stored point count: DisplaySize 100 means 101 points and
            // 100 intervals across the width.
            get { return m_displaySize - 1; }
            set
            {
                int oldDisplaySize = m_displaySize;

                // A value at or above the buffer size stores the buffer size, so the getter then
                // returns BufferSize - 1.
                if (value >= m_bufferSize)
                {
                    m_displaySize = m_bufferSize;
                }
                else
                {
                    // Stored one higher, so DisplaySize 50 becomes 51 points.
                    m_displaySize = value + 1;
                }

                m_scrollBarUpperLimit = m_bufferSize - m_displaySize;

                // Changing the window width changes how many samples lie left of it. Shrinking
                // from 101 to 81 points adds 20 to the saved and live leading counters, and
                // growing subtracts, with neither going below 0. Counters still at 0 are left at
                // 0.
                if (m_pointCounterSave != 0)
                {
                    m_pointCounterSave += oldDisplaySize - m_displaySize;
                    m_pointCounterSave = Math.Max(0, m_pointCounterSave);
                }

                if (m_liveLeadingPointCounter != 0)
                {
                    m_liveLeadingPointCounter += oldDisplaySize - m_displaySize;
                    m_liveLeadingPointCounter = Math.Max(0, m_liveLeadingPointCounter);
                }

                // In history mode the display buffer is resized and refilled from the current
                // scroll position.
                if (m_bHistoryMode)
                {
                    UpdateScrollBarLimits();
                    ShowHistory();
                }
                else
                {
                    // In live mode the window still ends at m_displayTo and reaches back
                    // m_displaySize slots, wrapping below 0 to the end of the ring. For example,
                    // m_displayTo 30 with 101 points in 1000 slots gives m_displayFrom 929.
                    if (m_pointsInBuffer > m_displaySize)
                    {
                        m_displayFrom = m_displayTo - m_displaySize;
                        if (m_displayFrom < 0)
                        {
                            m_displayFrom += this.m_bufferSize;
                        }
                    }
                    else
                    {
                        m_displayFrom = 0;
                    }

                    // Rebuilds m_displayBuffer from the new window; the scroll bar it hides is
                    // already hidden in live mode.
                    TransitionFromHistoryModeToLiveMode();
                }

                m_bRecycle = false;
            }
        }

        /// <summary>
        /// Gets or sets the step-size to be applied to the x-axis sample number
        /// </summary>
        [Description("The divisor applied to the sample number as shown on the x-axis"), Category("StripChart Plots")]
        public double StepSize
        {
            // The property and the field are reciprocals. StepSize 0.5 stores 2, which means two
            // samples per second in DateTimeMode, and labels at twice the sample number otherwise.
            get { return 1.0 / m_stepSize; }
            set { m_stepSize = 1.0 / value; }
        }

        /// <summary>
        /// Gets or sets the total number of data points allowed in the buffer
        /// </summary>
        [Description("The total number of data points in the history buffer"), Category("StripChart Plots")]
        public int BufferSize
        {
            get { return m_bufferSize; }
            set
            {
                // The ring is never smaller than one window; a smaller value is raised to
                // m_displaySize.
                if (value < m_displaySize)
                {
                    m_bufferSize = m_displaySize;
                }
                else
                {
                    m_bufferSize = value;
                }

                // Any BufferSize assignment clears the chart. Reset leaves history mode and zeroes
                // the positions before AllocateBuffers resizes the rings, so no index from the old
                // size is used afterwards.
                Reset = true;

                AllocateBuffers();

                m_secondaryBufferSize = m_bufferSize;
                m_scrollBarUpperLimit = m_bufferSize - m_displaySize;
                m_bRecycle = false;
            }
        }

        /// <summary>
        /// Gets or sets flag which indicates if the x-axis is to be measured in date/time format
        /// </summary>
        [Description("If true, x-axis will use date/time units"), Category("StripChart Plots")]
        public bool DateTimeMode
        {
            get { return m_DateTimeMode; }
            set { m_DateTimeMode = value; }
        }

        /// <summary>
        /// Gets or sets a flag which determines the x-axis date/time format in Date/Time Mode
        /// </summary>
        [Description("Display format of x-axis in Date/Time Mode"), Category("StripChart Plots")]
        public DateLabelFormat DateTimeFormat
        {
            get { return m_DateTimeFormat; }
            set
            {
                // Values other than these three leave the previous format string in place. "h" is
                // the 12-hour hour with no AM/PM marker, and "M/d" shows month and day.
                m_DateTimeFormat = value;

                switch (m_DateTimeFormat)
                {
                    case DateLabelFormat.Date_mmdd:
                        {
                            m_strDateTimeFormat = "M/d";
                            break;
                        }
                    case DateLabelFormat.Time_HHMM:
                        {
                            m_strDateTimeFormat = "h:mm";
                            break;
                        }
                    case DateLabelFormat.Time_HHMMSS:
                        {
                            m_strDateTimeFormat = "h:mm:ss";
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Gets or sets the state of the YAxis
        /// </summary>
        [Description("Y-axis object of Strip Chart"), Category("StripChart Axes")]
        public Axis YAxis
        {
            get { return m_yAxis; }
            set
            {
                // The replacement axis takes effect on the repaint that Refresh forces.
                m_yAxis = value;
                Refresh();
            }
        }

        /// <summary>
        /// Gets or sets the state of the XAxis
        /// </summary>
        [Description("X-axis object of Strip Chart"), Category("StripChart Axes")]
        public ScrollableAxis XAxis
        {
            get { return m_xAxis as ScrollableAxis; }
            set
            {
                m_xAxis = value as ScrollableAxis;
                Refresh();
            }
        }

        /// <summary>
        /// Gets or sets the array of data sets to be displayed.
        /// </summary>
        [Category("StripChart Plots")]
        [TypeConverter(typeof(CollectionConverter))]
        public Plot[] Plots
        {
            get { return m_liveBuffer; }
            set
            {
                // The array is taken as given. Of its first eight entries, each one that is not
                // null is resized to the ring size, so its slots can be indexed up to m_bufferSize
                // - 1.
                m_liveBuffer = value;

                for (int i = 0; i < 8; i++)
                {
                    if (m_liveBuffer[i] != null)
                    {
                        if (m_liveBuffer[i].Size != this.m_bufferSize)
                        {
                            m_liveBuffer[i].Size = this.m_bufferSize;
                        }
                    }
                }

                Refresh();
            }
        }

        /// <summary>
        /// sets all necessary variables to their default/initial values
        /// </summary>
        [Browsable(false)]
        public object Reset
        {
            // Any assigned value triggers the reset; the value itself is ignored. History mode is
            // left first, while the old positions are still valid. Then the window, write
            // position, point count and leading counters return to 0. Sample values stay in the
            // rings but are no longer reached through these counters.
            set
            {
                HistoryMode = false;

                m_displayBuffer = null;
                m_liveLeadingPointCounter = 0;
                m_historyLeadingPointCounter = 0;

                m_pointsInBuffer = 0;
                m_displayFrom = 0;
                m_displayTo = 0;
                m_startIndex = 0;

                // With m_plotCount 0, DrawXAxis draws the default axis and auto-scaling is skipped
                // until new data arrives.
                m_plotCount = 0;

                // Restores the constructor's default x range.
                m_xAxis.MinValue = -m_displaySize;
                m_xAxis.MaxValue = 0;

                // Clearing the start times lets the next write start the clock again.
                m_startTime = DateTime.MinValue;
                m_displayStartTime = DateTime.MinValue;

                Refresh();
            }
        }

        #endregion

        #region Drawing Help Functions
        /// <summary>
        /// Draws a string, with the right side of the string adjacent to the specified rectangle
        /// </summary>
        /// <param name="g">Graphic device to draw on</param>
        /// <param name="brush">Brush containing string color</param>
        /// <param name="rect">Area for string to occupy</param>
        /// <param name="str">Text to print</param>
        /// <param name="font">Font to print string in</param>
        protected void DrawStringRight(Graphics g,  SolidBrush brush, Rectangle rect, string str, Font font)
        {
            SizeF stringSize;
            stringSize = GetLabelSize(g, str, font);

            // Right-aligns by moving the start left by the measured width. A 40-pixel string in a
            // rectangle at x 10 that is 100 wide starts at 70.
            float stringX = rect.X + (rect.Width - stringSize.Width);

            g.DrawString(str, font, brush, stringX, rect.Y);
        }

        /// <summary>
        /// Draws a string, centered on the specified rectangle
        /// </summary>
        /// <param name="g">Graphic device to draw on</param>
        /// <param name="brush">Brush containing string color</param>
        /// <param name="rect">Area for string to occupy</param>
        /// <param name="str">Text to print</param>
        /// <param name="font">Font to print string in</param>
        protected void DrawStringCenter(Graphics g,  SolidBrush brush, Rectangle rect, string str, Font font)
        {
            SizeF stringSize;
            stringSize = GetLabelSize(g, str, font);

            // Centres by splitting the spare width. A 40-pixel string in a 100-pixel rectangle at
            // x 10 starts at 40.
            float stringX = rect.X + (rect.Width - stringSize.Width) / 2.0f;

            g.DrawString(str, font, brush, stringX, rect.Y);
        }
        #endregion

        #region StripChart Overrides...
        /// <summary>
        /// Sets the strip chart mode
        /// </summary>
        protected void TransitionFromLiveModeToHistoryMode()
        {
            // The scroll bar opens at the newest slice. Setting Value can raise ScrollBar_Scroll
            // before the copy below is made, so SetHistoryMode calls ShowHistory again once it is
            // done.
            ScrollBar.Visible = true;
            ScrollBar.Enabled = true;
            ScrollBar.Maximum = m_scrollBarMax;
            ScrollBar.Value = ScrollBar.Maximum;
            // The live leading count at this moment anchors the history labels once the ring is
            // full.
            m_pointCounterSave = m_liveLeadingPointCounter;

            for (int plots = 0; plots < m_plotCount; plots++)
            {
                int index;

                // copy m_pointsInBuffer # of data to history buffer and update index
                if (m_pointsInBuffer < this.m_bufferSize)
                {
                    index = 0;
                }
                else
                {
                    index = m_displayTo;
                }

                for (int i = 0; i < m_pointsInBuffer; i++)
                {
                    if (index >= this.m_bufferSize)
                    {
                        index = 0;
                    }

                    m_historyBuffer[plots, i] = m_liveBuffer[plots][index];
                    index++;
                }
            }

            // Resizes m_displayBuffer and sets the range from m_pointsInBuffer. Value is pushed to
            // the new Maximum again because the earlier Maximum came from the live-mode
            // m_scrollBarMax.
            UpdateScrollBarLimits();
            ScrollBar.Value = ScrollBar.Maximum;
        }

        /// <summary>
        /// Sets the strip chart mode
        /// </summary>
        protected void TransitionFromHistoryModeToLiveMode()
        {
            ScrollBar.Visible = false;
            ScrollBar.Enabled = false;

            // With no samples, the existing display buffer is kept.
            if (m_pointsInBuffer > 0)
            {
                int pointsToDisplay;

                // Window length across the wrap: from 900 to 50 in a 1000-slot ring gives 150
                // points. Equal ends count as a full ring.
                if (m_displayTo > m_displayFrom)
                {
                    pointsToDisplay = m_displayTo - m_displayFrom;
                }
                else
                {
                    pointsToDisplay = this.m_bufferSize - (m_displayFrom - m_displayTo);
                }

                // A new array, because history mode may have left the display buffer at a
                // different size.
                m_displayBuffer = new double[m_plotCount,pointsToDisplay];

                for (int plots = 0; plots < m_plotCount; plots++)
                {
                    int displayIndex = m_displayFrom;

                    for (int j = 0; j < pointsToDisplay; j++)
                    {
                        m_displayBuffer[plots,j] = m_liveBuffer[plots][displayIndex];
                        displayIndex++;
                        if (displayIndex >= this.m_bufferSize)
                        {
                            displayIndex = 0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws the strip chart caption
        /// </summary>
        /// <param name="g">Graphics device to draw on</param>
        protected override void DrawCaption(Graphics g)
        {
            Rectangle r = this.PlotRectangle;
            int height = 0;

            // A visible scroll bar covers the bottom of the control, so its height is taken off
            // the plot area before anything else is laid out.
            if (ScrollBar.Visible == true)
            {
                r.Height -= ScrollBar.Height;
            }

            bool designMode = this.DesignMode;

            // A caption is drawn when caption text is set, or when ShowMode asks for the mode
            // suffix outside the designer.
            if ((m_caption != string.Empty) || (m_bShowMode && !designMode))
            {
                string strCaption = m_caption;

                if (m_bShowMode && !designMode)
                {
                    if (m_bHistoryMode)
                    {
                        strCaption += " (History)";
                    }
                    else
                    {
                        strCaption += " (Live)";
                    }
                }

                SolidBrush brush = new SolidBrush(this.ForeColor);
                height = (int)this.GetLabelSize(g, strCaption, this.Font).Height;
                Rectangle rCaption = new Rectangle(r.X, r.Y, r.Width, height);
                DrawStringCenter(g, brush, rCaption, strCaption, this.Font);
                // The plot area then starts below the caption, one text line lower.
                r.Y += height;
                r.Height -= height;
                brush.Dispose();
            }

            // The reduced rectangle is stored back, and both DrawXAxis and DrawPlots start from
            // PlotRectangle.
            PlotRectangle = r;
        }

        /// <summary>
        /// Draws the strip chart x-axis
        /// </summary>
        /// <param name="g">Graphics device to draw on</param>
        protected override void DrawXAxis(Graphics g)
        {
            Rectangle r = this.PlotRectangle;
            Rectangle yRect = this.YRectangle;

            ScrollableAxis axis = m_xAxis as ScrollableAxis;

            // The axis strip sits directly below the y-axis area and is two label lines tall,
            // measured from the first label's height.
            int height = (int)GetLabelSize(g, m_xAxis.Labels[0].ToString(), m_xAxis.LabelFont).Height;
            Rectangle xAxisRectangle = new Rectangle(r.X, yRect.Bottom, r.Width, 2* height);

            bool designMode = this.DesignMode;

            // In the designer, or with no data, the axis draws its own default labels.
            if (designMode == true)
            {
                m_xAxis.Draw(g, xAxisRectangle);
            }
            else if (m_plotCount == 0)
            {
                m_xAxis.Draw(g, xAxisRectangle);
            }
            else
            {
                // calculate everything in samples
                Hashtable labelHash = new Hashtable();
                Hashtable subTickHash = new Hashtable();

                // Pixel and sample scales. A 500-pixel strip with 101 points gives 5 pixels per
                // sample. MajorTickCount 4 gives 100 pixels between major ticks, so there is a
                // major tick every 20 samples.
                float deltaValue = (float)(xAxisRectangle.Width / (m_displaySize - 1.0));
                float majorTickSpacing = (float)xAxisRectangle.Width / (m_xAxis.MajorTickCount + 1);

                float samplesPerMajorTick = (majorTickSpacing / deltaValue);

                // Columns in the display buffer. backfillPointCount is the empty span at the left
                // while fewer samples than the window exist, for example 101 - 41 = 60.
                int displayDataCount = this.m_displayBuffer.Length / m_plotCount;

                int backfillPointCount = m_displaySize - displayDataCount;

                int pointCounter;
                DateTime startTimeForDisplay;
                // History labels count from the first buffered sample and its time. Live labels
                // use the live offset and the display start time.
                if (m_bHistoryMode == true)
                {
                    pointCounter = m_historyLeadingPointCounter;
                    startTimeForDisplay = m_dataStartTime;
                }
                else
                {
                    pointCounter = m_liveLeadingPointCounter;
                    startTimeForDisplay = m_displayStartTime;
                }

                // Numeric labels use a format such as {0:f2} when LabelPrecision is 2.
                string dataFormat = string.Format("0:f{0}", axis.LabelPrecision);
                string labelFormat = "{" + dataFormat + "}";
                string str;

                double counter = 0;
                float current = 0;

                if (backfillPointCount > 0)
                {
                    // current starts at the x of the first sample: 60 of 100 intervals across 500
                    // pixels is 300 pixels in. It then steps left one major tick at a time until
                    // it passes the left edge, counting the label value down so that the first
                    // sample reads 0. From 300 the steps stop at -100, with counter at -80 (4 x 20
                    // at m_stepSize 1).
                    current = ((float)backfillPointCount) / ((float)(m_displaySize - 1.0)) * xAxisRectangle.Width;
                    current += xAxisRectangle.Left;

                    while (current > xAxisRectangle.Left - 1)
                    {
                        current -= majorTickSpacing;
                        if (m_DateTimeMode == false)
                        {
                            counter -= (((float)m_stepSize) * samplesPerMajorTick);
                        }
                        else
                        {
                            counter -= samplesPerMajorTick / m_stepSize;
                        }
                    }

                    float newCurrent = current;
                    
                    // Labels then run right from one tick past that point. In the example that
                    // gives -60 at the left edge, 0 at the first sample and 40 at the right edge;
                    // negative labels mark positions before any data.
                    while (((newCurrent = newCurrent + majorTickSpacing) < xAxisRectangle.Right + 1))
                    {
                        if (m_DateTimeMode == false)
                        {
                            counter += (((float)m_stepSize) * samplesPerMajorTick);
                            str = string.Format(labelFormat, counter);
                            labelHash.Add(str, newCurrent);
                        }
                        else
                        {
                            // In DateTimeMode the label is the start time plus counter seconds,
                            // where counter is samples divided by m_stepSize. Hashtable.Add throws
                            // on a repeated key, as when two ticks format to the same minute, and
                            // AddSeconds throws outside the DateTime range. In either case the key
                            // becomes "Placeholder" followed by the number.
                            try
                            {
                                counter += samplesPerMajorTick / m_stepSize;
                                DateTime t = startTimeForDisplay.AddSeconds(counter);
                                str = t.ToString(m_strDateTimeFormat);
                                labelHash.Add(str, newCurrent);
                            }
                            catch
                            {
                                str = "Placeholder" + string.Format(labelFormat, counter);
                                labelHash.Add(str, newCurrent);
                            }
                        }
                    }

                }
                else
                {
                    // Once the window is full, labels are laid out from the left edge, shifted by
                    // the number of samples already scrolled off.
                    current = xAxisRectangle.Left;

                    // an typical chart wraps here...
                    // since matlab's chart does not, I use a 2.0 factor in there...
                    if ((m_DateTimeMode == true) && (m_bHistoryMode == false) &&
                        (pointCounter > (2 * this.m_bufferSize) - m_displaySize))
                    {
                        pointCounter = this.m_bufferSize - m_displaySize + (pointCounter + this.m_displaySize) % this.m_bufferSize;
                    }

                    // Label value 0 sits pointCounter samples left of the edge. For example, 30
                    // samples at 5 pixels each put it 150 pixels to the left.
                    if (pointCounter > 0)
                    {
                        current -= pointCounter * deltaValue;
                    }

                    // counter is the label value at newCurrent. Only when nothing has scrolled off
                    // does the left edge itself get a label, either 0 or the start time.
                    counter = 0;
                    float newCurrent = current;

                    // the first time we display an axis at the left of the chart...
                    if (pointCounter == 0)
                    {
                        if (m_DateTimeMode == false)
                        {
                            str = string.Format(labelFormat, counter);
                            labelHash.Add(str, newCurrent);
                        }
                        else
                        {
                            try
                            {
                                DateTime t = startTimeForDisplay;
                                str = t.ToString(m_strDateTimeFormat);
                                labelHash.Add(str, newCurrent);
                            }
                            catch
                            {
                                str = "Placeholder" + string.Format(labelFormat, counter);
                                labelHash.Add(str, newCurrent);
                            }
                        }
                    }

                    // Each major step adds 20 samples' worth to counter. Ticks left of the edge
                    // still advance the value but get no label. Starting 150 pixels left, the tick
                    // at -50 is skipped and the one at 50 is labelled 40, since the edge shows
                    // sample 30.
                    while (((newCurrent = newCurrent + majorTickSpacing) <= xAxisRectangle.Right + 1))
                    {
                        if (m_DateTimeMode == false)
                        {
                            counter += (((float)m_stepSize) * samplesPerMajorTick);

                            if ((int)Math.Round(newCurrent) >= xAxisRectangle.Left)
                            {
                                str = string.Format(labelFormat, counter);
                                labelHash.Add(str, newCurrent);
                            }
                        }
                        else
                        {
                            try
                            {
                                counter += samplesPerMajorTick / m_stepSize;

                                if ((int)Math.Round(newCurrent) >= xAxisRectangle.Left)
                                {
                                    DateTime t = startTimeForDisplay.AddSeconds(counter);
                                    str = t.ToString(m_strDateTimeFormat);
                                    labelHash.Add(str, newCurrent);
                                }
                            }
                            catch
                            {
                                str = "Placeholder" + string.Format(labelFormat, counter);
                                labelHash.Add(str, newCurrent);
                            }
                        }
                    }
                }

                // now the minor axes...
                float counterMinor;
                float deltaValueMinor;
                string strMinor;

                // Minor spacing divides one major spacing, so 100 pixels and MinorTickCount 4 give
                // a tick every 20 pixels.
                deltaValueMinor = majorTickSpacing / (m_xAxis.MinorTickCount + 1);
  
                float minorTickPosition;

                // need to find left most axis position
                minorTickPosition = int.MaxValue;
                // Starts at int.MaxValue so that the smallest label position wins.
                foreach(float val in labelHash.Values)
                {
                    if (val < minorTickPosition)
                    {
                        minorTickPosition = val;
                    }
                }

                counterMinor = 0;
                // Steps back one major spacing from the leftmost label and places the minor ticks
                // of that partial interval that fall inside the strip.
                minorTickPosition -= majorTickSpacing;

                for (int i = 0; i <= m_xAxis.MinorTickCount; i++)
                {
                    strMinor = counterMinor.ToString();
                    if (minorTickPosition >= xAxisRectangle.Left)
                    {
                        // Keys are only running numbers that keep Hashtable keys unique; the float
                        // values hold the positions.
                        subTickHash.Add(strMinor, minorTickPosition);
                        counterMinor++;
                    }
                    minorTickPosition += deltaValueMinor;
                }

                // Then, for each label, places ticks from the label through the following
                // interval, dropping any past the right edge.
                foreach(float val in labelHash.Values)
                {
                    minorTickPosition = val;
                    for (int i=0; i <= m_xAxis.MinorTickCount; i++)
                    {
                        strMinor = counterMinor.ToString();
                        if (minorTickPosition <= xAxisRectangle.Right)
                        {
                            subTickHash.Add(strMinor, minorTickPosition);
                            counterMinor++;
                        }

                        minorTickPosition += deltaValueMinor;
                    }
                }

                // labelHash maps label text to x position, and subTickHash holds the minor tick
                // positions.
                axis.Draw(g, xAxisRectangle, labelHash, subTickHash);
            }

            PlotRectangle = r;
            // Saved for RunBlock, which invalidates this area on each tick.
            this.m_xAxisRectangle = xAxisRectangle;
        }

        /// <summary>
        /// Draws the strip chart plots
        /// </summary>
        /// <param name="g">Graphics device to draw on</param>
        protected override void DrawPlots(Graphics g)
        {
            Rectangle r = this.PlotRectangle;

            // The caller's clip is saved here and restored at the end, so this method's clipping
            // does not affect other drawing.
            Region originalRegion = g.Clip;
            g.SetClip(r);

            Rectangle rangeRect = this.m_plotRectangle;
            // The background fill and the border use the plot rectangle shrunk by 2 pixels on each
            // side.
            rangeRect.Inflate(-2, -2);
            SolidBrush brush = new SolidBrush(this.PlotBackground);
            g.FillRectangle(brush, rangeRect);
            brush.Dispose();

            DrawGrids(g, rangeRect);

            // Need to save space for "cylinder" effect..., shrink plot area by 2 pixels on each side.
            r.Inflate(-2, -2);
            g.SetClip(r);

            // Now Plot the data
            if (m_displayBuffer != null)
            {
                int displayDataCount = this.m_displayBuffer.Length / m_plotCount;
                // A line needs at least two points.
                if (displayDataCount > 1)
                {
                    // deltaX spaces m_displaySize points across the width, so 500 pixels and 101
                    // points give 5. deltaY maps the y range onto the height: 200 pixels for
                    // 0..100 gives 2, so a value of 25 sits 50 pixels above the bottom.
                    double deltaX = (double)(r.Right - r.Left) / (m_displaySize - 1);
                    double deltaY = (r.Bottom - r.Top) / (m_yAxis.MaxValue - m_yAxis.MinValue);

                    for (int plots = 0; plots < m_plotCount; plots++)
                    {
                        // Hidden plots are skipped but keep their row in the display buffer.
                        if (m_liveBuffer[plots].Visible == true)
                        {
                            // Traces are right-aligned. The first of 41 points starts 60 intervals
                            // (300 pixels) in, which puts the newest sample at the right edge.
                            double currentX = r.X + deltaX * (m_displaySize - displayDataCount);
                            double currentY = r.Bottom - deltaY * (m_displayBuffer[plots, 0] - m_yAxis.MinValue);

                            double origX = currentX;
                            double origY = currentY;

                            Color plotColor = m_liveBuffer[plots].Color;

                            Pen pen = new Pen(plotColor);
                            try
                            {
                                for (int i = 1; i < displayDataCount; i++)
                                {
                                    double newX = currentX + deltaX * i;
                                    double newY = r.Bottom - deltaY * (m_displayBuffer[plots, i] - m_yAxis.MinValue);
                                    // Coordinates are truncated to whole pixels, and each segment
                                    // joins a point to the next.
                                    g.DrawLine(pen, (int)origX, (int)origY, (int)newX, (int)newY);

                                    origX = newX;
                                    origY = newY;
                                }
                            }
                            finally
                            {
                                // The pen is released even if drawing throws.
                                if (pen != null)
                                    pen.Dispose();
                            }
                        }
                    }
                }
            }

            // paint a border around the plot box...
            Pen borderPen = new Pen(this.XAxis.TickLabelColor);
            // The border uses the x axis's tick label colour.
            g.DrawRectangle(borderPen, rangeRect);
            borderPen.Dispose();

            g.Clip = originalRegion;
            originalRegion.Dispose();
            // The rectangle shrunk by 2 pixels is stored back as PlotRectangle.
            PlotRectangle = r;
        }

        /// <summary>
        /// Applies auto-scaling to axes (if it is enabled)
        /// </summary>
        protected override void ApplyAutoScaling()
        {
            if ((m_autoScale != AutoScale.None) && (m_plotCount > 0))
            {
                m_bScaling = true;

                // minVal and maxVal end as the smallest and largest visible values, e.g. values
                // 10..20 give range 10, MaxValue 21 and MinValue 9.
                double minVal = double.MaxValue;
                double maxVal = double.MinValue;

                // History mode scales to every sample held, not just the visible slice, so
                // scrolling does not change the y range. Live mode uses only the points on screen.
                if (m_bHistoryMode == true)
                {
                    for (int plot = 0; plot < m_plotCount; plot++)
                    {
                        if (m_liveBuffer[plot].Visible == true)
                        {
                            for (int i = 0; i < m_pointsInBuffer; i++)
                            {
                                minVal = Math.Min(m_historyBuffer[plot, i], minVal);
                                maxVal = Math.Max(m_historyBuffer[plot, i], maxVal);
                            }
                        }
                    }
                }
                else
                {
                    // Only visible plots contribute.
                    int displayDataCount = this.m_displayBuffer.Length / m_plotCount;

                    for (int plot = 0; plot < m_plotCount; plot++)
                    {
                        if (m_liveBuffer[plot].Visible == true)
                        {
                            for (int i = 0; i < displayDataCount; i++)
                            {
                                minVal = Math.Min(m_displayBuffer[plot, i], minVal);
                                maxVal = Math.Max(m_displayBuffer[plot, i], maxVal);
                            }
                        }
                    }
                }

                double range = maxVal - minVal;

                // A flat trace at 0 gets a fixed span of -1..1. Any other flat value gets a margin
                // of 10 % of the value's size, e.g. 50 gives 45..55 and -50 gives -55..-45.
                if (Math.Abs(range) > 0)
                {
                    // Only the bounds selected by m_autoScale move: Max leaves MinValue alone, and
                    // Min leaves MaxValue alone.
                    if ((m_autoScale == AutoScale.Max) || (m_autoScale == AutoScale.Both))
                    {
                        m_yAxis.MaxValue = maxVal + 0.1 * range;
                    }

                    if ((m_autoScale == AutoScale.Min) || (m_autoScale == AutoScale.Both))
                    {
                        m_yAxis.MinValue = minVal - 0.1 * range;
                    }
                }
                else
                {
                    // A flat trace at zero sets both bounds whatever m_autoScale selects.
                    if (Math.Abs(maxVal) == 0)
                    {
                        m_yAxis.MaxValue = 1;
                        m_yAxis.MinValue = -1;
                    }
                    else
                    {
                        if ((m_autoScale == AutoScale.Max) || (m_autoScale == AutoScale.Both))
                        {
                            m_yAxis.MaxValue = maxVal + 0.1 * Math.Abs(maxVal);
                        }

                        if ((m_autoScale == AutoScale.Min) || (m_autoScale == AutoScale.Both))
                        {
                            m_yAxis.MinValue = minVal - 0.1 * Math.Abs(minVal);
                        }
                    }
                }

                m_bScaling = false;
            }
        }
        #endregion

        #region Domain-Specific Protected Internal Members
        /// <summary>
        /// Updates the scroll bar limits and resizes the display buffer
        /// </summary>
        protected void UpdateScrollBarLimits()
        {
            // The display buffer holds one window, or all points if there are fewer. The highest
            // scroll position leaves one full window at the end, so 1000 points with 101 display
            // points give 899.
            if (m_pointsInBuffer > m_displaySize)
            {
                m_displayBuffer = new double[m_plotCount, m_displaySize];
                m_scrollBarMax = m_pointsInBuffer - m_displaySize;
            }
            else
            {
                m_displayBuffer = new double[m_plotCount, m_pointsInBuffer];
                m_scrollBarMax = 0;
            }

            ScrollBar.Maximum = m_scrollBarMax;
            // Value is clamped to the new Maximum. Lowering Value raises ValueChanged and with it
            // ShowHistory.
            ScrollBar.Value = Math.Min(ScrollBar.Value, ScrollBar.Maximum);

            // The live window start is recomputed the same way as in DisplaySize.
            if (m_pointsInBuffer > m_displaySize)
            {
                m_displayFrom = m_displayTo - m_displaySize;
                if (m_displayFrom < 0)
                {
                    m_displayFrom += m_bufferSize;
                }
            }
            else
            {
                m_displayFrom = 0;
            }
        }

        /// <summary>
        /// Updates the display buffer
        /// </summary>
        protected void UpdateDisplayBuffer()
        {
            // When the ring is exactly one window long (BufferSize equal to m_displaySize), the
            // simpler no-history path is used.
            if (m_bufferSize > m_displaySize)
            {
                UpdateDisplayWithHistory();
            }
            else
            {
                UpdateDisplayWithNoHistory();
            }
        }
 
        /// <summary>
        /// Updates the display buffer with history
        /// </summary>
        protected void UpdateDisplayWithHistory()
        {
            // The valid count stops growing once the ring is full.
            if (m_pointsInBuffer < m_bufferSize)
            {
                m_pointsInBuffer += m_sampleCount;

                if (m_pointsInBuffer > m_bufferSize)
                {
                    m_pointsInBuffer = m_bufferSize;
                }
            }

            // Advances by the samples just written and wraps only past m_bufferSize, so it can
            // equal the ring size.
            m_displayTo += m_sampleCount;

            if (m_displayTo > m_bufferSize)
            {
                m_displayTo -= m_bufferSize;
            }

            // The start stays put until the window is full. After that it sits m_displaySize slots
            // back, so m_displayTo 150 with 101 points gives m_displayFrom 49. Once the end has
            // wrapped below the start, the start moves forward by the same count: 899 to 1000 plus
            // 5 samples gives 904 to 5.
            if (m_displayTo - m_displayFrom > m_displaySize)
            {
                m_displayFrom = m_displayTo - m_displaySize;
            }
            else if (m_displayFrom > m_displayTo)
            {
                m_displayFrom += m_sampleCount;
            }

            if (m_displayFrom >= m_bufferSize)
            {
                m_displayFrom -= m_bufferSize;
            }

            int pointsToDisplay;

            // Window length across the wrap: 904 to 5 in 1000 slots is 1000 - 899 = 101.
            if (m_displayTo > m_displayFrom)
            {
                pointsToDisplay = m_displayTo - m_displayFrom;
            }
            else
            {
                pointsToDisplay = this.m_bufferSize - (m_displayFrom - m_displayTo);
            }

            // In history mode the live window still advances, but the display buffer being shown
            // is left alone.
            if (!m_bHistoryMode)
            {
                m_displayBuffer = new double[m_plotCount, pointsToDisplay];

                for (int plots = 0; plots < m_plotCount; plots++)
                {
                    int displayIndex = m_displayFrom;
                    for (int i = 0; i < pointsToDisplay; i++)
                    {
                        m_displayBuffer[plots, i] = m_liveBuffer[plots][displayIndex];
                        displayIndex++;
                        if (displayIndex >= this.m_bufferSize)
                        {
                            displayIndex = 0;
                        }
                    }
                }

                // m_scrollBarMax follows the window start until it reaches the full-ring limit.
                if (m_scrollBarMax < m_scrollBarUpperLimit)
                {
                    m_scrollBarMax = m_displayFrom;
                }
            }

            // Leading counter = samples already scrolled off the left. The first step takes the
            // whole offset, then it grows by each call's sample count, also when the window start
            // wraps to slot 0. With m_displaySize 101 and 150 samples it is 49, and the next
            // sample makes it 50.
            if (m_liveLeadingPointCounter != 0)
            {
                m_liveLeadingPointCounter += m_sampleCount;
            }
            else if (m_displayFrom > 0)
            {
                m_liveLeadingPointCounter += m_displayFrom;
            }
        }

        /// <summary>
        /// Updates the display buffer with no history
        /// </summary>
        protected void UpdateDisplayWithNoHistory()
        {
            if (m_pointsInBuffer < m_bufferSize)
            {
                m_pointsInBuffer += m_sampleCount;

                if (m_pointsInBuffer > m_bufferSize)
                {
                    m_pointsInBuffer = m_bufferSize;
                }
            }

            // Ring and window have the same length here. Once m_displayTo passes the end,
            // m_bRecycle turns on and the start follows the end by the same count.
            m_displayTo += m_sampleCount;

            if (m_displayTo > m_bufferSize)
            {
                m_displayTo -= m_bufferSize;
                m_bRecycle = true;
            }

            if (m_bRecycle)
            {
                m_displayFrom += m_sampleCount;
            }

            if (m_displayFrom >= m_bufferSize)
            {
                m_displayFrom -= m_bufferSize;
            }

            // All valid points are shown, oldest first from m_displayFrom.
            int pointsToDisplay = m_pointsInBuffer;

            if (!m_bHistoryMode)
            {
                m_displayBuffer = new double[m_plotCount, pointsToDisplay];

                for (int plots = 0; plots < m_plotCount; plots++)
                {
                    int displayIndex = m_displayFrom;
                    for (int i = 0; i < pointsToDisplay; i++)
                    {
                        m_displayBuffer[plots, i] = m_liveBuffer[plots][displayIndex];
                        displayIndex++;
                        if (displayIndex >= this.m_bufferSize)
                        {
                            displayIndex = 0;
                        }
                    }
                }

                if (m_scrollBarMax < m_scrollBarUpperLimit)
                {
                    m_scrollBarMax = m_displayFrom;
                }
            }

            // The leading counter starts only once recycling begins. The first step adds the whole
            // start offset, and later steps add each write's count.
            if (m_bRecycle)
            {
                if (m_liveLeadingPointCounter == 0)
                {
                    m_liveLeadingPointCounter += m_displayFrom;
                }
                else
                {
                    m_liveLeadingPointCounter += m_sampleCount;
                }
            }
        }
         
        /// <summary>
        /// Redraws the display buffer with history mode data points
        /// </summary>
        protected void ShowHistory()
        {
            // Nothing happens until a display buffer exists.
            if (m_displayBuffer != null)
            {
                int displaySampleCount = Math.Min(m_pointsInBuffer, this.m_displaySize);

                // Before the ring fills, history column 0 is the first sample, so the scroll
                // position equals the number of samples left of the slice. Once it is full, the
                // count is measured back from the newest slice: a saved count of 2500, Maximum 899
                // and Value 800 give 2401.
                if (m_pointsInBuffer < m_bufferSize)
                {
                    m_historyLeadingPointCounter = ScrollBar.Value;
                }
                else
                {
                    m_historyLeadingPointCounter = m_pointCounterSave - (ScrollBar.Maximum - ScrollBar.Value);
                }

                for (int plots = 0; plots < m_plotCount; plots++)
                {
                    // Each plot copies displaySampleCount columns, starting at the scroll
                    // position.
                    int historyIndex = ScrollBar.Value;

                    for (int i = 0; i < displaySampleCount; i++)
                    {
                        m_displayBuffer[plots, i] = m_historyBuffer[plots, historyIndex];
                        historyIndex++;

                        if (historyIndex >= this.m_bufferSize)
                        {
                            historyIndex = 0;
                        }
                    }
                }

                // Only the plot and x-axis areas are repainted, since the labels move with the
                // slice.
                Rectangle invalidationRect = Rectangle.Union(this.PlotRectangle, this.XRectangle);
                this.Invalidate(invalidationRect);
            }
        }

        /// <summary>
        /// Restores the original ordering of points to the display buffer
        /// </summary>
        protected void RestoreDisplayBuffer()
        {
            int pointsToDisplay;

            // Uses the same window length rule as the live rebuild. This method writes into the
            // existing m_displayBuffer, so the buffer must already be at least pointsToDisplay
            // columns wide.
            if (m_displayTo > m_displayFrom)
            {
                pointsToDisplay = m_displayTo - m_displayFrom;
            }
            else
            {
                pointsToDisplay = this.m_bufferSize - (m_displayFrom - m_displayTo);
            }

            for (int plots = 0; plots < m_plotCount; plots++)
            {
                int displayIndex = m_displayFrom;

                for (int i = 0; i < pointsToDisplay; i++)
                {
                    m_displayBuffer[plots, i] = m_liveBuffer[plots][displayIndex];

                    displayIndex++;
                    if (displayIndex >= this.m_bufferSize)
                    {
                        displayIndex = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Allocates the live and history buffers for the strip chart.  Buffer sizes are computed at runtime.
        /// </summary>
        protected void AllocateBuffers()
        {
            // Each of the eight Plots is resized to the ring size.
            for (int i = 0; i < 8; i++)
            {
                m_liveBuffer[i].Size = this.m_bufferSize;
            }

            // A new zero-filled history buffer for all eight plots, so any earlier history is
            // discarded.
            m_historyBuffer = new double[8, this.m_bufferSize];
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Wired to ValueChanged, so it also runs when code sets ScrollBar.Value, not only when the
        /// user scrolls.
        /// </summary>
        private void ScrollBar_Scroll(object sender, EventArgs e)
        {
            m_scrollBarPosition = ScrollBar.Value;

            ShowHistory();     // this method calls Control.Invalidate(), which will force the chart to redraw
        }

        #endregion
    }
}
