/*
 * Drives MwCheckBox and MwRadioButton through clicks, property sets and Check calls, then asserts
 * on their Checked and CheckState values and on how often CheckedChanged and CheckStateChanged
 * fire. Radio buttons become siblings because AddButtons puts them into one parent's Controls.
 * Exclusivity is then tested across a plain Panel and a MwRadioGroup nested inside it.
 */
using System.Windows.Forms;
using Dratalin.HMI;
using Xunit;

public class MwCheckBoxTests
{
    [Fact]
    public void ClickTogglesAndRaisesBothEvents()
    {
        MwCheckBox box = new MwCheckBox();
        // Each of the two clicks flips the state once and raises each event once, so both counters
        // end at 2.
        int checkedChanged = 0, checkStateChanged = 0;
        box.CheckedChanged += delegate { checkedChanged++; };
        box.CheckStateChanged += delegate { checkStateChanged++; };
        Pixels.Click(box);
        Assert.True(box.Checked);
        Assert.Equal(CheckState.Checked, box.CheckState);
        Pixels.Click(box);
        Assert.False(box.Checked);
        Assert.Equal(2, checkedChanged);
        Assert.Equal(2, checkStateChanged);
    }

    [Fact]
    public void ThreeStateCyclesThroughIndeterminate()
    {
        MwCheckBox box = new MwCheckBox();
        box.ThreeState = true;
        Pixels.Click(box);
        Assert.Equal(CheckState.Checked, box.CheckState);
        Pixels.Click(box);
        Assert.Equal(CheckState.Indeterminate, box.CheckState);
        Pixels.Click(box);
        Assert.Equal(CheckState.Unchecked, box.CheckState);
    }

    [Fact]
    public void AutoCheckOffIgnoresClicks()
    {
        MwCheckBox box = new MwCheckBox();
        box.AutoCheck = false;
        Pixels.Click(box);
        Assert.False(box.Checked);
    }
}

public class MwRadioButtonTests
{
    /// <summary>
    /// Adds count new buttons to parent in order, so they become siblings under it, and the array
    /// keeps that order for indexing.
    /// </summary>
    static MwRadioButton[] AddButtons(Control parent, int count)
    {
        MwRadioButton[] buttons = new MwRadioButton[count];
        for (int i = 0; i < count; i++)
        {
            buttons[i] = new MwRadioButton();
            parent.Controls.Add(buttons[i]);
        }
        return buttons;
    }

    [Fact]
    public void CheckingOneUnchecksItsSiblings()
    {
        MwRadioButton[] buttons = AddButtons(new Panel(), 3);
        int[] changes = new int[3];
        for (int i = 0; i < 3; i++)
        {
            // The for variable is one variable shared by all iterations, so without this copy
            // every handler would see its final value 3 and index past the array.
            int index = i;
            buttons[i].CheckedChanged += delegate { changes[index]++; };
        }
        buttons[0].Checked = true;
        buttons[1].Checked = true;
        Pixels.Click(buttons[2]);
        Assert.Equal(new[] { false, false, true }, new[] { buttons[0].Checked, buttons[1].Checked, buttons[2].Checked });
        // Button 0 is checked, then unchecked when button 1 is checked, giving 2 changes. Button 1
        // does the same when button 2 is clicked, giving 2. Button 2 changes only once.
        Assert.Equal(new[] { 2, 2, 1 }, changes);

        // Check checks the button, and its siblings are unchecked.
        buttons[0].Check(System.EventArgs.Empty);
        Assert.True(buttons[0].Checked);
        Assert.False(buttons[2].Checked);
    }

    [Fact]
    public void GroupKeepsOnlyItsOwnButtonsExclusive()
    {
        Panel panel = new Panel();
        MwRadioButton outside = AddButtons(panel, 1)[0];
        MwRadioGroup group = new MwRadioGroup();
        panel.Controls.Add(group);
        // These three are children of the group, while outside is a child of the panel that holds
        // the group.
        MwRadioButton[] inside = AddButtons(group, 3);
        int changes = 0;
        inside[0].CheckedChanged += delegate { changes++; };

        outside.Checked = true;
        inside[0].Checked = true;
        inside[1].Checked = true;
        Assert.True(outside.Checked);
        Assert.False(inside[0].Checked);
        Assert.True(inside[1].Checked);
        // inside[0] changes twice, once on its own check and once when inside[1] takes over.
        // Checking the inside buttons never touches outside.
        Assert.Equal(2, changes);

        inside[2].Checked = true;
        Assert.False(inside[1].Checked);
        Assert.True(outside.Checked);
    }
}
