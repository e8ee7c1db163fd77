/*
 * Tests the legend control, which draws a ColorScale as a max block, a gradient and a min block.
 * It edits the range ends and thresholds through one hidden NumericUpDown and two draggable
 * Threshold markers. Input goes straight to protected handlers. The tests check both directions:
 * edits made in the legend write back to the scale, and changes made to the scale elsewhere move
 * or repaint the legend. The context menu is read through reflection from a private field. Its
 * first item toggles the thresholds, and its second item opens a ColorScaleEditor on the same
 * scale.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using telmeren.Drawing;
using telmeren.Drawing.ColorScaleEditor;
using Xunit;
using NumericUpDown = telmeren.Drawing.NumericUpDown;

public class LegendTests
{
    private static ColorScaleControl Shown(ColorScale scale)
    {
        var legend = new ColorScaleControl(scale);
        Ui.Show(legend);
        return legend;
    }

    private static NumericUpDown Box(ColorScaleControl legend)
    {
        // The legend has exactly one NumericUpDown, shared by the max, min and marker edits.
        return legend.Controls.OfType<NumericUpDown>().Single();
    }

    /// <summary>Upper marker first.</summary>
    private static Threshold[] Markers(ColorScaleControl legend)
    {
        // Higher values sit higher on the legend, so sorting by Top puts the upper marker first.
        return legend.Controls.OfType<Threshold>().OrderBy(t => t.Top).ToArray();
    }

    private static ContextMenuStrip Menu(ColorScaleControl legend)
    {
        return (ContextMenuStrip)typeof(ColorScaleControl).GetField("ColorScaleEditMenu", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(legend);
    }

    [Fact]
    public void DrawsMaxBlockGradientAndMinBlockWithContrastingLabels()
    {
        ColorScaleControl legend = Shown(ColorScale.Default);

        Bitmap bitmap = Ui.Draw(legend);

        // The top block shows the colour of the last stop (blue) and the bottom block the colour
        // of the first stop (white). The middle of the gradient is the green stop at 50.
        Assert.Equal(Color.Blue.ToArgb(), bitmap.GetPixel(7, 2).ToArgb());
        Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(7, legend.Height - 2).ToArgb());
        Color middle = bitmap.GetPixel(legend.Width / 2, legend.Height / 2);
        Assert.True(middle.G > 100 && middle.R < 20 && middle.B < 20, middle.ToString());
        // The max label is light on blue, the min label dark on white.
        Assert.Contains(Enumerable.Range(15, 30), x => Enumerable.Range(0, 14).Any(y => bitmap.GetPixel(x, y).R > 150));
        Assert.Contains(Enumerable.Range(15, 30), x => Enumerable.Range(legend.Height - 14, 14).Any(y => bitmap.GetPixel(x, y).R < 100));
    }

    [Fact]
    public void DoubleClickEditsMaxAboveAndMinBelow()
    {
        ColorScale scale = ColorScale.Default;
        ColorScaleControl legend = Shown(scale);
        NumericUpDown box = Box(legend);
        int changes = 0;
        legend.ValuesChanged += (s, e) => changes++;

        // y = 40 lies in the upper part of the legend, so this edits MaxValue. y = 150 lies in the
        // lower part and edits MinValue.
        Ui.Send(legend, "OnMouseDoubleClick", Ui.Mouse(MouseButtons.Left, 30, 40, 2));
        Assert.True(box.Visible);
        Assert.Equal(100m, box.Value);
        box.Value = 80;
        Ui.Send(box, "OnKeyDown", new KeyEventArgs(Keys.Enter));
        Assert.False(box.Visible);
        Assert.Equal(80, scale.MaxValue);
        Assert.Equal(1, changes);
        // The committed box, hidden, neither commits again on Enter nor when it loses the focus.
        scale.MaxValue = 90;
        Ui.Send(box, "OnKeyDown", new KeyEventArgs(Keys.Enter));
        var other = new Button();
        legend.Parent.Controls.Add(other);
        other.Focus();
        Application.DoEvents();
        Assert.Equal(90, scale.MaxValue);
        Assert.Equal(1, changes);

        Ui.Send(legend, "OnMouseDoubleClick", Ui.Mouse(MouseButtons.Left, 30, 150, 2));
        Assert.Equal(0m, box.Value);
        box.Value = 10;
        // A click on the legend commits the open edit, just as Enter and leaving the box do.
        Ui.Send(legend, "OnMouseClick", Ui.Mouse(MouseButtons.Left, 30, 90));
        Assert.Equal(10, scale.MinValue);

        Ui.Send(legend, "OnMouseDoubleClick", Ui.Mouse(MouseButtons.Left, 30, 150, 2));
        box.Value = 20;
        Ui.Send(box, "OnLeave", EventArgs.Empty);
        Assert.Equal(20, scale.MinValue);
        Assert.Equal(90, scale.MaxValue);

        // Range ends beyond the box's usual -1000..1000 still open in it.
        scale.MaxValue = 2000;
        scale.MinValue = -1500;
        Ui.Send(legend, "OnMouseDoubleClick", Ui.Mouse(MouseButtons.Left, 30, 40, 2));
        Assert.Equal(2000m, box.Value);
        Ui.Send(box, "OnKeyDown", new KeyEventArgs(Keys.Enter));
        Ui.Send(legend, "OnMouseDoubleClick", Ui.Mouse(MouseButtons.Left, 30, 150, 2));
        Assert.Equal(-1500m, box.Value);

        // A legend that has no scale yet takes clicks.
        var empty = new ColorScaleControl();
        Ui.Show(empty);
        Ui.Send(empty, "OnMouseClick", Ui.Mouse(MouseButtons.Left, 30, 40));
        Ui.Send(empty, "OnMouseDoubleClick", Ui.Mouse(MouseButtons.Left, 30, 40, 2));
    }

    [Fact]
    public void MarkersAreDraggedOrTypedAndWriteBackToTheScale()
    {
        ColorScale scale = ColorScale.Default;
        scale.MaxValue = 200;
        ColorScaleControl legend = Shown(scale);
        Threshold upper = Markers(legend)[0], lower = Markers(legend)[1];
        int top = upper.Top;

        // Moving the pointer 20 px down drags the marker by about the same distance and lowers
        // ThresholdUpper from 100 to within 50..90 of the 0..200 range. The marker's Value and the
        // scale must agree afterwards.
        Ui.Send(upper, "OnMouseDown", Ui.Mouse(MouseButtons.Left, 30, 8));
        Ui.Send(upper, "OnMouseMove", Ui.Mouse(MouseButtons.Left, 30, 28));
        Ui.Send(upper, "OnMouseUp", Ui.Mouse(MouseButtons.Left, 30, 28));
        Assert.InRange(upper.Top, top + 19, top + 21);
        Assert.InRange(scale.ThresholdUpper, 50, 90);
        Assert.Equal(upper.Value, scale.ThresholdUpper);

        NumericUpDown box = Box(legend);
        Ui.Send(lower, "OnDoubleClick", EventArgs.Empty);
        Assert.Equal(0m, box.Value);
        box.Value = 20;
        Ui.Send(box, "OnKeyDown", new KeyEventArgs(Keys.Enter));
        Assert.Equal(20, scale.ThresholdLower);

        // In Relative mode the box shows thresholds as a percentage of the range. 20 of 0..200 is
        // 10, and entering 25 stores 25% of 200 = 50.
        legend.ThresholdType = ThresholdType.Relative;
        Ui.Send(lower, "OnDoubleClick", EventArgs.Empty);
        Assert.Equal(10m, box.Value);
        box.Value = 25;
        Ui.Send(box, "OnKeyDown", new KeyEventArgs(Keys.Enter));
        Assert.Equal(50, scale.ThresholdLower);

        legend.ThresholdType = ThresholdType.Absolute;
        // 2500 lies above the box's usual upper limit of 1000, yet it opens unchanged.
        scale.MaxValue = 3000;
        scale.ThresholdUpper = 2500;
        Application.DoEvents();
        Ui.Send(upper, "OnDoubleClick", EventArgs.Empty);
        Assert.Equal(2500m, box.Value);
    }

    [Fact]
    public void MenuTogglesThresholdsAndOpensTheEditorWhoseCancelRestoresTheScale()
    {
        ColorScale scale = ColorScale.Default;
        ColorScaleControl legend = Shown(scale);
        ContextMenuStrip menu = Menu(legend);

        Ui.Send(legend, "OnMouseClick", Ui.Mouse(MouseButtons.Right, 30, 90));
        // A right click opens the menu. Item 0 toggles UseThresholds, and the markers hide and
        // show with it.
        Assert.True(menu.Visible);
        menu.Items[0].PerformClick();
        Application.DoEvents();
        Assert.False(scale.UseThresholds);
        Assert.All(Markers(legend), t => Assert.False(t.Visible));
        menu.Items[0].PerformClick();
        Application.DoEvents();
        Assert.True(scale.UseThresholds);
        Assert.All(Markers(legend), t => Assert.True(t.Visible));
        // The tick follows the scale, so one click turns thresholds back on.
        scale.UseThresholds = false;
        Application.DoEvents();
        Assert.False(((ToolStripMenuItem)menu.Items[0]).Checked);
        menu.Items[0].PerformClick();
        Application.DoEvents();
        Assert.True(scale.UseThresholds);

        ColorScale edited = null;
        double during = 0;
        // The handler runs while the editor is shown. Before Cancel, the editor has already
        // written MaxValue 50 to the very scale the legend holds. Cancel then puts back 100.
        Ui.WhenShown<ColorScaleEditor>(editor =>
        {
            edited = editor.ColorScale;
            Ui.Find<NumericUpDown>(editor, "numMax").Value = 50;
            during = scale.MaxValue;
            Ui.Find<Button>(editor, "buttonCancel").PerformClick();
        });
        menu.Items[1].PerformClick();

        Assert.Same(scale, edited);
        Assert.Equal(50, during);
        Assert.Equal(100, scale.MaxValue);
    }

    [Fact]
    public void AClosedEditorNoLongerChangesTheScale()
    {
        ColorScale scale = ColorScale.Default;
        ColorScaleControl legend = Shown(scale);
        NumericUpDown box = Box(legend);
        Threshold lower = Markers(legend)[1];
        ColorValuePair green = scale.ColorMap.ColorValueList[1];
        void Enter(decimal value)
        {
            box.Value = value;
            Ui.Send(box, "OnKeyDown", new KeyEventArgs(Keys.Enter));
        }

        // Selects green in the editor and closes it with Set, so any link from that editor to the
        // scale would still be in place afterwards.
        Ui.WhenShown<ColorScaleEditor>(editor =>
        {
            var stops = Ui.Find<ColorScaleControl2>(editor, "colorScaleControl");
            Ui.Send(stops, "OnMouseMove", Ui.Mouse(MouseButtons.None, 5, Ui.StopY(stops, scale, 50)));
            Ui.Send(stops, "OnMouseDown", Ui.Mouse(MouseButtons.Left, 5, Ui.StopY(stops, scale, 50)));
            Ui.Find<Button>(editor, "buttonSet").PerformClick();
        });
        Ui.Send(legend, "OnMouseClick", Ui.Mouse(MouseButtons.Right, 30, 90));
        Menu(legend).Items[1].PerformClick();

        // MaxValue 30 would move a selected stop if something rescaled it. Green keeps stop value
        // 50.
        Ui.Send(legend, "OnMouseDoubleClick", Ui.Mouse(MouseButtons.Left, 30, 40, 2));
        Enter(30);
        Assert.Equal(50, green.Value);
        Ui.Send(legend, "OnMouseDoubleClick", Ui.Mouse(MouseButtons.Left, 30, 40, 2));
        Enter(250);
        Ui.Send(lower, "OnDoubleClick", EventArgs.Empty);
        Enter(150);
        Ui.Send(legend, "OnMouseDoubleClick", Ui.Mouse(MouseButtons.Left, 30, 150, 2));
        Enter(10);
        // Each value typed into the legend arrives unchanged, including a lower threshold of 150
        // that lies above the old range.
        Assert.Equal(new[] { 10.0, 250, 150 }, new[] { scale.MinValue, scale.MaxValue, scale.ThresholdLower });
    }

    [Fact]
    public void FollowsChangesMadeElsewhere()
    {
        ColorScale scale = ColorScale.Default;
        ColorScaleControl legend = Shown(scale);
        Threshold upper = Markers(legend)[0];
        int top = upper.Top;
        int paints = 0;
        legend.Paint += (s, e) => paints++;

        // Lowering ThresholdUpper from 100 to 50 moves the marker down by half the bar height,
        // which is more than 20 px.
        scale.ThresholdUpper = 50;
        Application.DoEvents();
        Assert.Equal(50, upper.Value);
        Assert.True(upper.Top > top + 20);

        top = upper.Top;
        // On 0..200 the threshold of 50 sits at a quarter of the bar instead of half, so the
        // marker drops again.
        scale.MaxValue = 200;
        Application.DoEvents();
        Assert.Equal(200, upper.MaxValue);
        Assert.True(upper.Top > top + 20);

        paints = 0;
        // Recolouring one stop, without moving it, is enough to repaint the legend.
        scale.ColorMap.ColorValueList[1].Color = Color.Red;
        Application.DoEvents();
        Assert.NotEqual(0, paints);

        // A disposed legend no longer follows the scale that outlives it.
        legend.Dispose();
        // The test passes only if this change, with events pumped, does not reach the disposed
        // control.
        scale.MaxValue = 300;
        Application.DoEvents();
    }
}
