/*
 * Checks the designer support of the library's components with xUnit. The theory passes each
 * component from Components through its TypeConverter into an InstanceDescriptor, invokes the
 * descriptor and compares the listed properties of the result with the original. Two facts check
 * the order in which an axis lists its properties and how the text converters turn strings into
 * values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Globalization;
using System.Threading;
using Dratalin.HMI;
using Xunit;

public class DesignerTests
{
    /// <summary>
    /// Bold Arial 9 differs from the regular Arial 8 that TextDisplay starts with, so a caption or
    /// readout rebuilt without its font fails the comparison.
    /// </summary>
    static readonly Font LabelFont = new Font("Arial", 9f, FontStyle.Bold);

    static AlarmedAxis NewAlarmedAxis()
    {
        // Arguments of the same type differ from one another, such as -5 and 50 or the two alarm
        // colours, so any argument placed in the wrong slot changes a compared property.
        return new AlarmedAxis(-5, 50, 3, 2, Color.Green, Color.Blue, Color.Brown, LabelFont, 2, "bar",
            AxisPlacement.Left, true, true, 1, 40, Color.Cyan, Color.Orange);
    }

    static AlarmedCircularScale NewAlarmedCircularScale()
    {
        AlarmedCircularScale scale = new AlarmedCircularScale(10, 90, 4, 3, LabelFont, 1, 9, 3,
            Color.Green, Color.Blue, true, true, 20, 70, Color.Cyan, Color.Orange);
        // The position is set after construction and is among the compared properties, so the
        // descriptor must carry it as well.
        scale.StartPosition = Position.EightOClock;
        return scale;
    }

    public static IEnumerable<object[]> Components()
    {
        yield return new object[] { new Axis(-5, 50, 3, 2, Color.Green, Color.Blue, Color.Brown, LabelFont, 2, "mm", AxisPlacement.Left),
            "MinValue MaxValue MajorTickCount MinorTickCount MajorTickColor MinorTickColor TickLabelColor LabelFont LabelPrecision Units Placement" };
        yield return new object[] { NewAlarmedAxis(),
            "MinValue MaxValue MajorTickCount LabelPrecision Units Placement LowAlarmEnable HighAlarmEnable LowAlarmValue HighAlarmValue LowAlarmColor HighAlarmColor" };
        yield return new object[] { new ScrollableAxis(3, 2, Color.Green, Color.Blue, Color.Brown, LabelFont, 2, "s", AxisPlacement.Bottom),
            "MajorTickCount MinorTickCount MajorTickColor MinorTickColor TickLabelColor LabelFont LabelPrecision Units Placement" };
        yield return new object[] { new Caption(true, CaptionPlacement.Bottom, "Pump", LabelFont, Color.Red),
            "Visible Placement Text Font Color" };
        yield return new object[] { new ReadOnlyDisplay(false, LabelFont, Color.Blue, 2),
            "Visible Font Color Precision" };
        yield return new object[] { new CircularScale(10, 90, 4, LabelFont, 1),
            "MinValue MaxValue MajorTickCount LabelFont LabelPrecision" };
        yield return new object[] { NewAlarmedCircularScale(),
            "MinValue MaxValue MajorTickCount MinorTickCount LabelFont LabelPrecision StartPosition StopPosition MajorTickColor MinorTickColor LowAlarmEnable HighAlarmEnable LowAlarmValue HighAlarmValue LowAlarmColor HighAlarmColor" };
        yield return new object[] { new Grid(true, Color.Red), "Visible Color" };
        yield return new object[] { new LinearScale(5, 25, 3, 2, Color.Green, Color.Blue, Color.Brown, LabelFont, 2),
            "MinValue MaxValue MajorTickCount MinorTickCount MajorTickColor MinorTickColor TickLabelColor LabelFont LabelPrecision" };
        yield return new object[] { new Plot(Color.Red, false), "Color Visible" };
        yield return new object[] { new Graph(Color.Green, false), "Color Visible" };
        yield return new object[] { new Pointer(PointerStyle.Line, false, 12, Color.Green, 3, Color.Blue),
            "PointerStyle Visible Size Color LineWidth LineColor" };
        yield return new object[] { new RotaryScale(Color.Yellow, 2.5, 7, Color.Green, 2, Color.Blue, Color.Brown, false, LabelFont, 3),
            "BackColor MajorTickIncrement MajorTickCount MajorTickColor MinorTickCount MinorTickColor TickLabelColor TickLabelsVisible TickLabelFont LabelPrecision" };
    }

    [Theory]
    [MemberData(nameof(Components))]
    public void InstanceDescriptorRebuildsTheComponent(object component, string properties)
    {
        // The converter comes from the TypeConverter attribute on the component's class, as Plot
        // names PlotTypeConverter.
        TypeConverter converter = TypeDescriptor.GetConverter(component);
        Assert.True(converter.CanConvertTo(typeof(InstanceDescriptor)));
        InstanceDescriptor descriptor = (InstanceDescriptor)converter.ConvertTo(component, typeof(InstanceDescriptor));
        // Invoking calls the constructor the converter chose, with its recorded arguments; for an
        // axis, that constructor is looked up by the types of eleven values, the last being the
        // placement's runtime type.
        object rebuilt = descriptor.Invoke();
        Assert.IsType(component.GetType(), rebuilt);
        foreach (string name in properties.Split(' '))
        {
            object expected = component.GetType().GetProperty(name).GetValue(component, null);
            // Equality goes through Equals, so colours and fonts are compared by value rather than
            // by reference.
            Assert.Equal(expected, component.GetType().GetProperty(name).GetValue(rebuilt, null));
        }
    }

    [Fact]
    public void AxisPropertiesAreListedInTheirConverterOrder()
    {
        Axis axis = new Axis();
        PropertyDescriptorCollection properties = TypeDescriptor.GetConverter(axis).GetProperties(axis);
        string[] names = new string[6];
        for (int i = 0; i < 6; i++)
            names[i] = properties[i].Name;
        // The order comes from Axis.GetNames through AxisTypeConverter.GetProperties and puts
        // LabelPrecision before LabelFont, unlike the constructor's argument order.
        Assert.Equal(new[] { "MinValue", "MaxValue", "MajorTickCount", "MinorTickCount", "LabelPrecision", "LabelFont" }, names);
    }

    [Fact]
    public void TextInputBecomesTheNarrowestValue()
    {
        CultureInfo culture = Thread.CurrentThread.CurrentCulture;
        // The invariant culture makes "5.5" parse with a dot; the finally block restores the
        // thread's culture for later tests on the same thread.
        Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        try
        {
            SimpleObjectConverter simple = new SimpleObjectConverter();
            // The expected values are boxed, so their types count too: "5" must come back as an
            // int, "5.5" as a double, either case of true as a bool, and other text unchanged.
            Assert.Equal(5, simple.ConvertFrom("5"));
            Assert.Equal(5.5, simple.ConvertFrom("5.5"));
            Assert.Equal(true, simple.ConvertFrom("TRUE"));
            Assert.Equal(false, simple.ConvertFrom("false"));
            Assert.Equal("abc", simple.ConvertFrom("abc"));

            NumericInputConverter numeric = new NumericInputConverter();
            // Numeric text becomes a double even without a decimal point, while text that is not a
            // number passes through as a string.
            Assert.Equal(3.0, numeric.ConvertFrom("3"));
            Assert.Equal("abc", numeric.ConvertFrom("abc"));
        }
        finally
        {
            Thread.CurrentThread.CurrentCulture = culture;
        }
    }
}
