/*
 * Renders a CircularMeter into bitmaps and counts pixels of given colours in chosen rectangles to
 * show where the needle, readout, caption and low alarm band land. It also checks how the Value
 * setter treats out-of-range, non-numeric and array input.
 */
using System.Drawing;
using Dratalin.HMI;
using Xunit;

public class CircularMeterTests
{
    static readonly Color Needle = Color.DarkRed;

    [Fact]
    public void NeedleAndReadoutFollowValue()
    {
        CircularMeter meter = new CircularMeter();
        meter.Value = 50;
        Bitmap bitmap = Pixels.Render(meter);
        // Straight up from the centre, nowhere below it.
        Assert.True(Pixels.Count(bitmap, Needle, new Rectangle(70, 20, 10, 50)) > 20);
        // The needle colour is absent from the lower band, y 80 to 150, so the needle at 50 points
        // upward only.
        Assert.Equal(0, Pixels.Count(bitmap, Needle, new Rectangle(0, 80, 150, 70)));
        // The readout "50" in the bottom middle cell.
        Assert.True(Pixels.Count(bitmap, Color.Black, new Rectangle(50, 100, 50, 49)) > 0);

        meter.Value = 250;
        // 250 comes back as 100, and the unparseable string then leaves that 100 in place.
        Assert.Equal(100.0, meter.Value);
        meter.Value = "abc";
        Assert.Equal(100.0, meter.Value);
        meter.Value = new double[] { 10, 20, 30 };
        // The array yields 20, which for 10, 20, 30 is both the mean and the middle element.
        Assert.Equal(20.0, meter.Value);

        // A new value redraws only the needle. On a tall meter the aperture stays on the centre
        // of the scale, the square at the top, 74,75.
        meter = new CircularMeter();
        meter.Size = new Size(150, 200);
        // This first render paints the whole meter, so the render after the value change goes
        // through the path that updates only the needle.
        Pixels.Render(meter);
        meter.Value = 50;
        bitmap = Pixels.Render(meter);
        Assert.True(Pixels.Count(bitmap, meter.ForeColor, new Rectangle(69, 70, 11, 11)) > 50);
        // This band surrounds the control's own centre, 75,100, and no fore colour may be drawn
        // there.
        Assert.Equal(0, Pixels.Count(bitmap, meter.ForeColor, new Rectangle(60, 90, 30, 20)));
    }

    [Fact]
    public void CaptionAndAlarmBandAreDrawn()
    {
        CircularMeter meter = new CircularMeter();
        meter.CaptionVisible = true;
        meter.CaptionText = "Pump";
        meter.CaptionColor = Color.Blue;
        Bitmap top = Pixels.Render(meter);
        Assert.True(Pixels.Count(top, Color.Blue, new Rectangle(0, 0, 150, 20)) > 0);

        meter.CaptionPlacement = CaptionPlacement.Bottom;
        Bitmap bottom = Pixels.Render(meter);
        Assert.Equal(0, Pixels.Count(bottom, Color.Blue, new Rectangle(0, 0, 150, 20)));
        Assert.True(Pixels.Count(bottom, Color.Blue, new Rectangle(0, 130, 150, 20)) > 0);

        meter.LowAlarmValue = 25;
        meter.HighAlarmValue = 75;
        meter.LowAlarmColor = Color.Lime;
        // Setting the low alarm value and colour alone draws no lime; only LowAlarmEnable brings
        // the band in.
        Assert.Equal(0, Pixels.Count(Pixels.Render(meter), Color.Lime, new Rectangle(0, 0, 150, 150)));
        meter.LowAlarmEnable = true;
        Assert.True(Pixels.Count(Pixels.Render(meter), Color.Lime, new Rectangle(0, 0, 150, 150)) > 20);
    }
}
