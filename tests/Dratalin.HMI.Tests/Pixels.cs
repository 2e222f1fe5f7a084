using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

// Windows Forms keeps its windows, timers and message loop per thread: one test at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Renders controls as a form would paint them, and reads the result.
/// </summary>
internal static class Pixels
{
    public static Bitmap Render(Control control)
    {
        Bitmap bitmap = new Bitmap(control.Width, control.Height);
        control.DrawToBitmap(bitmap, new Rectangle(0, 0, control.Width, control.Height));
        return bitmap;
    }

    /// <summary>
    /// Pixels of the colour in the area, near enough to count the cores of smoothed text too.
    /// </summary>
    public static int Count(Bitmap bitmap, Color color, Rectangle area)
    {
        int count = 0;
        for (int x = area.Left; x < area.Right; x++)
            for (int y = area.Top; y < area.Bottom; y++)
            {
                Color pixel = bitmap.GetPixel(x, y);
                if (System.Math.Abs(pixel.R - color.R) + System.Math.Abs(pixel.G - color.G) + System.Math.Abs(pixel.B - color.B) < 90)
                    count++;
            }
        return count;
    }

    public static bool Same(Bitmap a, Bitmap b, Rectangle area)
    {
        for (int x = area.Left; x < area.Right; x++)
            for (int y = area.Top; y < area.Bottom; y++)
                if (a.GetPixel(x, y) != b.GetPixel(x, y))
                    return false;
        return true;
    }

    /// <summary>
    /// A mouse click, as Windows Forms delivers it to the control.
    /// </summary>
    public static void Click(Control control)
    {
        typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(control, new object[] { System.EventArgs.Empty });
    }
}
