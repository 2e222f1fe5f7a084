/*
 * Tests the scale helpers directly. CircularScale and AlarmedCircularScale are drawn onto a 200 x
 * 200 bitmap through the Draw helper and judged by pixel counts. PaintBuffer is checked to hold
 * back its drawing until Flush. Axis and LinearScale are checked through the label texts they
 * generate for a range, a tick count and a precision. Inverted ranges are set on purpose to show
 * what each type does with them.
 */
using System.Collections;
using System.Drawing;
using System.Reflection;
using Dratalin.HMI;
using Xunit;

public class ScaleTests
{
    static readonly Rectangle Whole = new Rectangle(0, 0, 200, 200);

    /// <summary>
    /// Draws on a white bitmap inside the 160 x 160 rectangle at 20,20 and asserts that Draw
    /// returns true only when the radius exceeds 20.
    /// </summary>
    static Bitmap Draw(CircularScale scale, int radius)
    {
        Bitmap bitmap = new Bitmap(200, 200);
        using (Graphics g = Graphics.FromImage(bitmap))
        {
            g.Clear(Color.White);
            Assert.Equal(radius > 20, scale.Draw(g, radius, new Rectangle(20, 20, 160, 160), Color.White));
        }
        return bitmap;
    }

    [Fact]
    public void CircularScaleDrawsTicksAndLabels()
    {
        Bitmap bitmap = Draw(new CircularScale(), 40);
        Assert.True(Pixels.Count(bitmap, Color.FromArgb(155, 155, 155), Whole) > 50);
        Assert.True(Pixels.Count(bitmap, Color.Black, Whole) > 10);
        // Radius 20 exercises the false return; the resulting bitmap is not inspected.
        Draw(new CircularScale(), 20);

        // The other constructors lay out and label the scale the same way.
        Font font = new Font("Arial", 8f);
        foreach (CircularScale other in new[] { new CircularScale(0, 100, 9, 4, font, 0),
            new CircularScale(0, 100, 9, font, 0), new CircularScale(0, 100, 9, 4, font, 0, LabelFormat.Default) })
        {
            bitmap = Draw(other, 40);
            Assert.True(Pixels.Count(bitmap, Color.FromArgb(155, 155, 155), Whole) > 50);
            Assert.True(Pixels.Count(bitmap, Color.Black, Whole) > 10);
        }

        // While the range is inverted the labels can't follow a new tick count, and are left out.
        CircularScale inverted = new CircularScale();
        inverted.MinValue = 200;
        inverted.MajorTickCount = 15;
        // With the range still inverted, the grey (155,155,155) marks are drawn all the same.
        Assert.True(Pixels.Count(Draw(inverted, 40), Color.FromArgb(155, 155, 155), Whole) > 50);
    }

    [Fact]
    public void AlarmedCircularScaleDrawsEnabledAlarmBands()
    {
        // As built, the red band is drawn and the blue one is not.
        AlarmedCircularScale scale = new AlarmedCircularScale(0, 100, 9, 4, new Font("Arial", 8f), 0, 8, 4,
            Color.Green, Color.Gray, false, true, 25, 75, Color.Blue, Color.Red);
        Bitmap bitmap = Draw(scale, 80);
        Assert.True(Pixels.Count(bitmap, Color.Green, Whole) > 50);
        Assert.True(Pixels.Count(bitmap, Color.Red, Whole) > 50);
        Assert.Equal(0, Pixels.Count(bitmap, Color.Blue, Whole));

        // A low band above the high alarm value is not drawn.
        scale.LowAlarmEnable = true;
        scale.LowAlarmValue = 80;
        // 80 lies above the high alarm value of 75. Putting it back at 25, below 75, makes the
        // blue band appear.
        Assert.Equal(0, Pixels.Count(Draw(scale, 80), Color.Blue, Whole));
        scale.LowAlarmValue = 25;
        Assert.True(Pixels.Count(Draw(scale, 80), Color.Blue, Whole) > 50);
    }

    [Fact]
    public void PaintBufferReachesTheTargetOnlyAtFlush()
    {
        Bitmap target = new Bitmap(50, 50);
        using (Graphics g = Graphics.FromImage(target))
        {
            g.Clear(Color.White);
            PaintBuffer buffer = new PaintBuffer(g, new Rectangle(10, 10, 20, 20));
            buffer.Graphics.Clear(Color.Red);
            Assert.Equal(0, Pixels.Count(target, Color.Red, new Rectangle(0, 0, 50, 50)));
            // Flush runs inside the using block, before g is disposed, so the buffer's drawing
            // reaches the target through a live Graphics.
            buffer.Flush();
        }
        // 20 x 20 = 400 red pixels, the same count over the whole bitmap as inside the buffer's
        // rectangle, so none land outside it.
        Assert.Equal(400, Pixels.Count(target, Color.Red, new Rectangle(0, 0, 50, 50)));
        Assert.Equal(400, Pixels.Count(target, Color.Red, new Rectangle(10, 10, 20, 20)));
    }

    /// <summary>
    /// Collects the Label text of each entry. Every entry must be a TickLabel, or the cast throws.
    /// </summary>
    static string[] Texts(ArrayList labels)
    {
        string[] texts = new string[labels.Count];
        for (int i = 0; i < labels.Count; i++)
            texts[i] = ((TickLabel)labels[i]).Label;
        return texts;
    }

    [Fact]
    public void AxisLabelsFollowRangeTicksAndPrecision()
    {
        Axis axis = new Axis();
        // The default 0..10 range gives six labels, 2 apart, each with one decimal.
        Assert.Equal(new[] { "0.0", "2.0", "4.0", "6.0", "8.0", "10.0" }, Texts(axis.Labels));
        axis.MajorTickCount = 1;
        axis.LabelPrecision = 2;
        axis.MinValue = -10;
        // One major tick on -10..10 splits it into two steps of (10 - -10) / 2 = 10, giving three
        // labels, now with two decimals.
        Assert.Equal(new[] { "-10.00", "0.00", "10.00" }, Texts(axis.Labels));

        // An inverted range is refused, and the labels stay.
        axis.MinValue = 20;
        axis.MaxValue = -20;
        // 20 lies above the maximum of 10 and -20 below the minimum of -10, so both sets are
        // refused.
        Assert.Equal(-10.0, axis.MinValue);
        Assert.Equal(10.0, axis.MaxValue);
        Assert.Equal(new[] { "-10.00", "0.00", "10.00" }, Texts(axis.Labels));
    }

    [Fact]
    public void LinearScaleLabelsFollowRangeAndKeepThemWhenInverted()
    {
        LinearScale scale = new LinearScale(0, 10, 4, 1, Color.Black, Color.Black, Color.Black, new Font("Arial", 8f), 1);
        // Built over 0..10 with 4, the scale gives the same six labels as the default Axis.
        Assert.Equal(new[] { "0.0", "2.0", "4.0", "6.0", "8.0", "10.0" }, Texts(scale.Labels));
        scale.MaxValue = 5;
        Assert.Equal(new[] { "0.0", "1.0", "2.0", "3.0", "4.0", "5.0" }, Texts(scale.Labels));
        scale.MinValue = 8;
        // A minimum of 8, above the maximum of 5, leaves the 0..5 labels unchanged.
        Assert.Equal(new[] { "0.0", "1.0", "2.0", "3.0", "4.0", "5.0" }, Texts(scale.Labels));

        // A new scale is placed at the bottom, and is drawn there.
        Bitmap bitmap = new Bitmap(200, 50);
        using (Graphics g = Graphics.FromImage(bitmap))
        {
            g.Clear(Color.White);
            // Draw is non-public, so it is found by reflection and called with a Graphics and a
            // bounding rectangle. If no such method exists, GetMethod returns null and the call
            // throws.
            typeof(LinearScale).GetMethod("Draw", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(new LinearScale(), new object[] { g, new Rectangle(10, 5, 180, 40) });
        }
        Assert.True(Pixels.Count(bitmap, Color.Red, new Rectangle(0, 0, 200, 50)) > 20);
        Assert.True(Pixels.Count(bitmap, Color.Black, new Rectangle(0, 0, 200, 50)) > 20);
    }
}
