/*
 * Feeds XYGraph data through XYValues, or through XValues with YValues, renders a 400 x 300 graph
 * to bitmaps, and checks the default-coloured traces in the plot area. It also checks the axis
 * bounds that autoscaling picks. Refused input, flat negative data, AutoScale.None, the caption
 * and the major grid are each checked the same way.
 */
using System.Drawing;
using Dratalin.HMI;
using Xunit;

public class XYGraphTests
{
    static readonly Rectangle PlotArea = new Rectangle(60, 10, 300, 255);

    static XYGraph NewGraph(AutoScale autoScale)
    {
        XYGraph graph = new XYGraph();
        graph.Size = new Size(400, 300);
        graph.AutoScale = autoScale;
        return graph;
    }

    /// <summary>
    /// Row 0 holds x = 0..9 and row 1 holds y = x², 0..81.
    /// </summary>
    static double[,] Squares()
    {
        double[,] values = new double[2, 10];
        for (int i = 0; i < 10; i++)
        {
            values[0, i] = i;
            values[1, i] = i * i;
        }
        return values;
    }

    [Fact]
    public void XYValuesAreDrawnOnAxesFittedToTheData()
    {
        XYGraph graph = NewGraph(AutoScale.Both);
        graph.XYValues = Squares();
        Bitmap bitmap = Pixels.Render(graph);
        Assert.True(Pixels.Count(bitmap, BaseGraph.c_DefaultColors[0], PlotArea) > 100);
        Assert.Equal(0.0, graph.XAxis.MinValue, 6);
        // The X axis fits 0..9 exactly, while the Y axis below gets padding.
        Assert.Equal(9.0, graph.XAxis.MaxValue, 6);
        // 0..81 padded by 10 % of the range.
        Assert.Equal(-8.1, graph.YAxis.MinValue, 6);
        Assert.Equal(89.1, graph.YAxis.MaxValue, 6);
    }

    [Fact]
    public void XValuesAndYValuesDrawEachSeries()
    {
        XYGraph graph = NewGraph(AutoScale.None);
        // One row of int X values serves both Y rows, and each row is drawn as its own series in
        // the next default colour.
        graph.XValues = new int[] { 0, 5, 10 };
        graph.YValues = new double[,] { { 1, 5, 9 }, { 9, 5, 1 } };
        Bitmap bitmap = Pixels.Render(graph);
        Assert.True(Pixels.Count(bitmap, BaseGraph.c_DefaultColors[0], PlotArea) > 100);
        Assert.True(Pixels.Count(bitmap, BaseGraph.c_DefaultColors[1], PlotArea) > 100);
    }

    [Fact]
    public void RefusedInputChangesNothing()
    {
        XYGraph graph = NewGraph(AutoScale.Both);
        graph.XYValues = Squares();
        Bitmap before = Pixels.Render(graph);
        // Each of these is refused and leaves the picture as before: null, a scalar, a
        // three-dimensional array, two-dimensional X values and one-dimensional XY values.
        graph.YValues = null;
        graph.YValues = 5;
        graph.YValues = new double[2, 2, 2];
        graph.XValues = null;
        graph.XValues = new double[2, 2];
        graph.XYValues = null;
        graph.XYValues = new double[10];
        Assert.True(Pixels.Same(before, Pixels.Render(graph), new Rectangle(0, 0, 400, 300)));
    }

    [Fact]
    public void FlatNegativeDataIsPaddedAroundItself()
    {
        XYGraph graph = NewGraph(AutoScale.Both);
        graph.XYValues = new double[,] { { -20, -20, -20 }, { -5, -5, -5 } };
        Pixels.Render(graph);
        // Flat data has no range, so each axis is padded by 10 % of its value: 2 around -20 and
        // 0.5 around -5.
        Assert.Equal(-22.0, graph.XAxis.MinValue, 6);
        Assert.Equal(-18.0, graph.XAxis.MaxValue, 6);
        Assert.Equal(-5.5, graph.YAxis.MinValue, 6);
        Assert.Equal(-4.5, graph.YAxis.MaxValue, 6);
    }

    [Fact]
    public void AutoScaleNoneLeavesTheAxesAlone()
    {
        XYGraph graph = NewGraph(AutoScale.None);
        graph.XYValues = new double[,] { { 0, 100 }, { 0, 1000 } };
        Pixels.Render(graph);
        // With no autoscaling, both axes keep their maximum of 10, though the data reach 100 and
        // 1000.
        Assert.Equal(10.0, graph.XAxis.MaxValue, 6);
        Assert.Equal(10.0, graph.YAxis.MaxValue, 6);
    }

    [Fact]
    public void CaptionAndGridAreDrawn()
    {
        XYGraph graph = NewGraph(AutoScale.None);
        graph.ForeColor = Color.Lime;
        graph.MajorGrid.Color = Color.Magenta;
        // Units of null are drawn as none.
        graph.XAxis.Units = null;
        graph.YAxis.Units = null;
        // A band across the top middle of the graph, where the caption appears.
        Rectangle top = new Rectangle(150, 0, 100, 12);
        Bitmap plain = Pixels.Render(graph);
        Assert.Equal(0, Pixels.Count(plain, Color.Lime, top));
        Assert.Equal(0, Pixels.Count(plain, Color.Magenta, PlotArea));

        graph.Caption = "Flow";
        graph.MajorGrid.Visible = true;
        Bitmap bitmap = Pixels.Render(graph);
        Assert.True(Pixels.Count(bitmap, Color.Lime, top) > 0);
        // Magenta pixels in the plot area come only from the major grid, and only once it is
        // visible.
        Assert.True(Pixels.Count(bitmap, Color.Magenta, PlotArea) > 500);
    }
}
