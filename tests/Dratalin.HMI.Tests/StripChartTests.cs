/*
 * Exercises StripChart on a 400 x 300 control. Values go in through the Value setter one sample or
 * one block at a time, the chart is rendered to bitmaps, and pixel counts in the plot area or its
 * lower band show where the traces lie. The autoscaled Y-axis bounds give exact numbers showing
 * which samples are in the window. DisplaySize, BufferSize, HistoryMode and DateTimeMode are
 * varied to check windowing, wrapping, scrolling and X labels. One test shows a form and pumps
 * messages to catch the repaint after new data.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Dratalin.HMI;
using Xunit;

public class StripChartTests
{
    // Inside the plot area of a 400 x 300 chart, clear of the axes; y 0..10 runs from 275 up to 6.
    static readonly Rectangle PlotArea = new Rectangle(60, 10, 300, 255);
    /// <summary>
    /// On the 0..10 scale, 1 unit is (275 - 6) / 10 = 26.9 px. This band, from y 200 to 265,
    /// therefore holds values from about 0.4 to 2.8, such as 1 and 2.
    /// </summary>
    static readonly Rectangle LowerBand = new Rectangle(60, 200, 300, 65);

    static StripChart NewChart()
    {
        StripChart chart = new StripChart();
        chart.Size = new Size(400, 300);
        return chart;
    }

    [Fact]
    public void PlotsScalarsAndBlocks()
    {
        StripChart chart = NewChart();
        chart.Value = 2.0;
        chart.Value = 2;
        // A double, an int and an array are all taken as samples of 2, which lie at y ≈ 275 - 2 *
        // 26.9 ≈ 221 in the lower band.
        chart.Value = Enumerable.Repeat(2.0, 20).ToArray();
        Bitmap scalars = Pixels.Render(chart);
        Assert.True(Pixels.Count(scalars, BaseGraph.c_DefaultColors[0], LowerBand) > 10);

        // Each of the three rows is a separate plot, drawn in its own default colour at 2, 5 and
        // 8.
        double[,] block = new double[3, 50];
        for (int i = 0; i < 50; i++)
        {
            block[0, i] = 2;
            block[1, i] = 5;
            block[2, i] = 8;
        }
        chart.Value = block;
        Bitmap traces = Pixels.Render(chart);
        for (int plot = 0; plot < 3; plot++)
            Assert.True(Pixels.Count(traces, BaseGraph.c_DefaultColors[plot], PlotArea) > 40);
    }

    [Fact]
    public void DisplaySizeLimitsTheWindow()
    {
        StripChart chart = NewChart();
        chart.DisplaySize = 49;
        chart.AutoScale = AutoScale.Both;
        for (int i = 0; i < 100; i++)
            chart.Value = 1;
        for (int i = 0; i < 50; i++)
            chart.Value = 9;
        Pixels.Render(chart);
        // Only the last 50 samples, all 9, are shown: the axis pads them by 10 %.
        Assert.Equal(8.1, chart.YAxis.MinValue, 6);
        // Flat data at 9 is padded by 10 % of 9, which is 0.9 each way. Any 1 left in the window
        // would pull the minimum lower.
        Assert.Equal(9.9, chart.YAxis.MaxValue, 6);
    }

    [Fact]
    public void HistoryModeScrollsBackAndReturnsToLive()
    {
        StripChart chart = NewChart();
        for (int i = 0; i < 100; i++)
            chart.Value = 1;
        for (int i = 0; i < 200; i++)
            chart.Value = 9;
        Color trace = BaseGraph.c_DefaultColors[0];
        // The ones are outside the live window here, so no trace pixels fall in the lower band
        // where 1 would be drawn.
        Assert.Equal(0, Pixels.Count(Pixels.Render(chart), trace, LowerBand));

        chart.HistoryMode = true;
        // Single throws unless the chart holds exactly one HScrollBar.
        HScrollBar scrollBar = chart.Controls.OfType<HScrollBar>().Single();
        Assert.True(scrollBar.Enabled);
        // Scrolling to the start brings the early ones back into view.
        scrollBar.Value = 0;
        Assert.True(Pixels.Count(Pixels.Render(chart), trace, LowerBand) > 50);

        chart.HistoryMode = false;
        Assert.False(scrollBar.Enabled);
        Assert.Equal(0, Pixels.Count(Pixels.Render(chart), trace, LowerBand));
    }

    [Fact]
    public void DateTimeModeLabelsTheXAxisWithTimes()
    {
        // The band below the plot area, y 276 to 300, where the X labels are drawn.
        Rectangle xAxisBand = new Rectangle(0, 276, 400, 24);
        Bitmap numbers = RenderBlock(false, DateLabelFormat.Time_HHMMSS);
        Bitmap times = RenderBlock(true, DateLabelFormat.Time_HHMMSS);
        Bitmap dates = RenderBlock(true, DateLabelFormat.Date_mmdd);
        Assert.False(Pixels.Same(numbers, times, xAxisBand));
        // Plain numbers, times and dates each draw different X labels over the same 150 zeros.
        Assert.False(Pixels.Same(times, dates, xAxisBand));

        // One value in a one-dimensional array takes the next slot, like a scalar, and so does a
        // value after the tick counter has wrapped (here: a start read 3 s before the wrap).
        StripChart chart = NewChart();
        chart.DateTimeMode = true;
        chart.AutoScale = AutoScale.Both;
        chart.Value = new double[] { 5 };
        chart.Value = new double[] { 7 };
        // 4294967296 is 2^32, the span of the 32-bit tick count, so the start is 3000 ms behind
        // the current tick only once the difference wraps.
        chart.m_startTicks = System.Environment.TickCount + 4294967296L - 3000;
        chart.Value = 9;
        Pixels.Render(chart);
        Assert.Equal(4.6, chart.YAxis.MinValue, 6);
        // Samples 5, 7 and 9 span 4, which is padded by 10 % of 4 = 0.4. This shows all three are
        // on the trace, the 9 after the wrap included.
        Assert.Equal(9.4, chart.YAxis.MaxValue, 6);
    }

    static Bitmap RenderBlock(bool dateTimeMode, DateLabelFormat format)
    {
        StripChart chart = NewChart();
        chart.DateTimeMode = dateTimeMode;
        chart.DateTimeFormat = format;
        chart.Value = new double[150];
        return Pixels.Render(chart);
    }

    [Fact]
    public void RefusedInputLeavesTheTracesAlone()
    {
        StripChart chart = NewChart();
        chart.Value = "abc";
        // A string on a fresh chart leaves it pixel for pixel like an untouched one.
        Assert.True(Pixels.Same(Pixels.Render(NewChart()), Pixels.Render(chart), new Rectangle(0, 0, 400, 300)));
        chart.Value = new double[3, 50];
        Bitmap before = Pixels.Render(chart);
        // These shapes and the string below are all refused, so the picture afterwards matches the
        // one taken after the 3 x 50 block.
        chart.Value = new double[9, 10];
        chart.Value = new double[2, 1001];
        chart.Value = new double[1001];
        chart.Value = "abc";
        Assert.True(Pixels.Same(before, Pixels.Render(chart), new Rectangle(0, 0, 400, 300)));
        chart.HistoryMode = true;
        // Toggling history mode after the refusals must run without throwing.
        chart.HistoryMode = false;
    }

    [Fact]
    public void RefusedValueDoesNotMoveTheWritePosition()
    {
        StripChart chart = NewChart();
        chart.AutoScale = AutoScale.Both;
        for (int i = 0; i < 10; i++)
            chart.Value = 5;
        chart.Value = "abc";
        chart.Value = 7;
        Pixels.Render(chart);
        // The trace ends 5 5 7, with no 0 left in a skipped slot: 5..7 padded by 10 %.
        Assert.Equal(4.8, chart.YAxis.MinValue, 6);
        Assert.Equal(7.2, chart.YAxis.MaxValue, 6);
    }

    [Fact]
    public void FlatNegativeTraceIsPaddedAroundItself()
    {
        StripChart chart = NewChart();
        chart.AutoScale = AutoScale.Both;
        for (int i = 0; i < 10; i++)
            chart.Value = -50;
        Pixels.Render(chart);
        Pixels.Render(chart);
        Assert.Equal(-55.0, chart.YAxis.MinValue, 6);
        // The flat -50 is padded by 10 % of its size, 5, instead of collapsing to no range. The
        // second render must leave the bounds where they are.
        Assert.Equal(-45.0, chart.YAxis.MaxValue, 6);
    }

    [Fact]
    public void XLabelsKeepCountingWhenTheWindowWraps()
    {
        // A buffer that the window wraps around 5 times, and one it never wraps: the same
        // samples give the same picture, x labels included.
        StripChart wrapping = NewChart();
        StripChart straight = NewChart();
        wrapping.DisplaySize = 50;
        straight.DisplaySize = 50;
        // 1000 samples wrap the 200-sample buffer 1000 / 200 = 5 times, while the 2000-sample
        // buffer is never filled.
        wrapping.BufferSize = 200;
        straight.BufferSize = 2000;
        for (int i = 0; i < 1000; i++)
        {
            wrapping.Value = i % 10;
            straight.Value = i % 10;
        }
        Assert.True(Pixels.Same(Pixels.Render(straight), Pixels.Render(wrapping), new Rectangle(0, 0, 400, 300)));
    }

    [Fact]
    public void NewDataIsRepaintedOnTheTimerTick()
    {
        using (Form form = new Form())
        {
            StripChart chart = NewChart();
            form.Controls.Add(chart);
            form.Show();
            int invalidations = 0;
            chart.Invalidated += delegate { invalidations++; };
            // The first pump lets the repaints from showing the form pass before the count is
            // reset.
            Pump(300);
            invalidations = 0;
            chart.Value = 5;
            Pump(300);
            Assert.True(invalidations > 0);
        }
    }

    /// <summary>
    /// Runs the message loop for about the given time, handling pending messages every 10 ms, so
    /// timers and paints can fire on this thread.
    /// </summary>
    static void Pump(int milliseconds)
    {
        System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
        while (watch.ElapsedMilliseconds < milliseconds)
        {
            Application.DoEvents();
            System.Threading.Thread.Sleep(10);
        }
    }
}
