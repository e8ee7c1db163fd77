/*
 * Drives the stop editor, the colour-scale editor and the palette pickers by sending input
 * straight to their protected handlers, then checks the shared ColorScale and its palette. The
 * stop editor and the palettes are built on their own, while the editor test works on the controls
 * inside a shown ColorScaleEditor and edits one scale through them. All of these tests start from
 * ColorScale.Default, whose range 0..100 matches the stop range, so scale values and stop values
 * are the same until a test changes the range. Pixel checks use loose colour bounds so that
 * anti-aliasing does not matter.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using telmeren.Drawing;
using telmeren.Drawing.ColorScaleEditor;
using Xunit;
using NumericUpDown = telmeren.Drawing.NumericUpDown;

public class StopEditorTests
{
    /// <summary>
    /// Presses the left button on whatever lies at height y. The move is sent first, as a real
    /// pointer reaches a stop before pressing, and the first test shows that this move is what
    /// makes a stop hovered.
    /// </summary>
    private static void Press(ColorScaleControl2 stops, int y)
    {
        Ui.Send(stops, "OnMouseMove", Ui.Mouse(MouseButtons.None, 5, y));
        Ui.Send(stops, "OnMouseDown", Ui.Mouse(MouseButtons.Left, 5, y));
    }

    [Fact]
    public void StopsAreHoveredSelectedDraggedAddedAndDeleted()
    {
        ColorScale scale = ColorScale.Default;
        var stops = new ColorScaleControl2(scale) { Size = new Size(60, 300), Left = 100 };
        // The button has the focus first, as a host form's other controls do; the press takes it.
        Ui.Show(new Button(), stops);
        // The Default stops are white at 0, green at 50 and blue at 100, in that order.
        ColorValuePair green = scale.ColorMap.ColorValueList[1], blue = scale.ColorMap.ColorValueList[2];
        int selections = 0;
        stops.SelectedIndexChanged += (s, e) => selections++;

        Ui.Send(stops, "OnMouseMove", Ui.Mouse(MouseButtons.None, 5, Ui.StopY(stops, scale, 50)));
        Assert.Same(green, stops.GetHoveredPair());
        Ui.Send(stops, "OnMouseDown", Ui.Mouse(MouseButtons.Left, 5, Ui.StopY(stops, scale, 50)));
        Assert.Same(green, stops.GetSelectedPair());
        Assert.Equal(1, selections);
        // Dragging from 50 to 75 moves green by the same 25, because the range is 0..100.
        Ui.Send(stops, "OnMouseMove", Ui.Mouse(MouseButtons.Left, 5, Ui.StopY(stops, scale, 75)));
        Ui.Send(stops, "OnMouseUp", Ui.Mouse(MouseButtons.Left, 5, Ui.StopY(stops, scale, 75)));
        Assert.Equal(75, green.Value);

        // The end stops neither move nor go.
        Press(stops, Ui.StopY(stops, scale, 100));
        Ui.Send(stops, "OnMouseMove", Ui.Mouse(MouseButtons.Left, 5, Ui.StopY(stops, scale, 90)));
        Ui.Send(stops, "OnMouseUp", Ui.Mouse(MouseButtons.Left, 5, Ui.StopY(stops, scale, 90)));
        Ui.Send(stops, "OnKeyDown", new KeyEventArgs(Keys.Delete));
        Assert.Equal(100, blue.Value);
        Assert.Equal(3, scale.ColorMap.ColorValueList.Count);

        // Green now sits at 75, so 25 lies a third of the way from white to green: R and B are 255
        // - 255/3 = 170 and G is 255 - 127/3 ≈ 213. The colour is read before the stop is added,
        // so the new stop must take exactly that colour.
        Color shown = scale.GetColor(25);
        Ui.Send(stops, "OnMouseDoubleClick", Ui.Mouse(MouseButtons.Left, 5, Ui.StopY(stops, scale, 25), 2));
        ColorValuePair added = stops.GetSelectedPair();
        Assert.Equal(25, added.Value);
        Assert.Equal(shown, added.Color);
        // Re-sorting places the new stop at 25 between white at 0 and green at 75, which makes it
        // index 1.
        Assert.Same(added, scale.ColorMap.ColorValueList[1]);

        Ui.Send(stops, "OnKeyDown", new KeyEventArgs(Keys.Delete));
        Assert.DoesNotContain(added, scale.ColorMap.ColorValueList);
        Assert.Null(stops.GetSelectedPair());

        // At its own size, after a single resize, the bar also runs from 30 px to Height - 30 px.
        var own = new ColorScaleControl2(scale);
        Ui.Show(own);
        Ui.Send(own, "OnMouseMove", Ui.Mouse(MouseButtons.None, 5, Ui.StopY(own, scale, 0)));
        Assert.Same(scale.ColorMap.ColorValueList[0], own.GetHoveredPair());
    }

    [Fact]
    public void FollowsTheScalesEvents()
    {
        ColorScale scale = ColorScale.Default;
        var stops = new ColorScaleControl2(scale) { Size = new Size(60, 300) };
        Ui.Show(stops);
        Press(stops, Ui.StopY(stops, scale, 50));

        // Replacing the whole palette clears the selection, because the selected stop is not in
        // the new palette.
        scale.ColorMap = ColorPalette.IdoShape;
        Assert.Null(stops.GetSelectedPair());
        // On 100..200, scale value 125 maps to stop value (125 - 100) * 100 / 100 = 25, which is
        // the IdoShape cyan stop.
        scale.MinValue = 100;
        scale.MaxValue = 200;
        ColorValuePair cyan = scale.ColorMap.ColorValueList[1];
        Ui.Send(stops, "OnMouseMove", Ui.Mouse(MouseButtons.None, 5, Ui.StopY(stops, scale, 125)));
        Assert.Same(cyan, stops.GetHoveredPair());

        // Moving cyan to 40 puts it at scale value 140. Hovering there still finds it, so the
        // control follows stop moves as well as range changes.
        cyan.Value = 40;
        Ui.Send(stops, "OnMouseMove", Ui.Mouse(MouseButtons.None, 5, Ui.StopY(stops, scale, 140)));
        Assert.Same(cyan, stops.GetHoveredPair());
    }
}

public class ColorScaleEditorTests
{
    /// <summary>Answers the colour dialog that the next click opens with OK.</summary>
    private static void ClickAndAnswerOk(Control panel)
    {
        // The handler is registered before the click, so it answers the dialog that the click
        // opens. Every answer below is expected to be black, even for the NaN colour that was set
        // to red just before.
        Ui.WhenShown<Form>(dialog => dialog.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick());
        Ui.Send(panel, "OnMouseClick", Ui.Mouse(MouseButtons.Left, 3, 3));
    }

    [Fact]
    public void EditsTheScaleLive()
    {
        ColorScale scale = ColorScale.Default;
        var editor = new ColorScaleEditor(scale);
        editor.Show();
        Application.DoEvents();

        // Each box writes to the scale as soon as its value changes, with no Set button, as the
        // asserts show.
        Ui.Find<NumericUpDown>(editor, "numMax").Value = 200;
        Ui.Find<NumericUpDown>(editor, "numMin").Value = -100;
        Ui.Find<NumericUpDown>(editor, "numThresholdMin").Value = -50;
        Ui.Find<NumericUpDown>(editor, "numThresholdMax").Value = 150;
        Ui.Find<CheckBox>(editor, "checkUseThresholds").Checked = false;
        Assert.Equal(new[] { -100.0, 200, -50, 150 }, new[] { scale.MinValue, scale.MaxValue, scale.ThresholdLower, scale.ThresholdUpper });
        Assert.False(scale.UseThresholds);

        var stops = Ui.Find<ColorScaleControl2>(editor, "colorScaleControl");
        // On -100..200, scale value 50 maps to stop value (50 + 100) * 100 / 300 = 50, which is
        // where green sits.
        ColorValuePair green = scale.ColorMap.ColorValueList[1];
        Ui.Send(stops, "OnMouseMove", Ui.Mouse(MouseButtons.None, 5, Ui.StopY(stops, scale, 50)));
        Ui.Send(stops, "OnMouseDown", Ui.Mouse(MouseButtons.Left, 5, Ui.StopY(stops, scale, 50)));
        Ui.Send(stops, "OnMouseUp", Ui.Mouse(MouseButtons.Left, 5, Ui.StopY(stops, scale, 50)));
        var node = Ui.Find<NumericUpDown>(editor, "valueOfNode");
        Assert.True(node.ShowValue);
        Assert.Equal(50m, node.Value);
        // Scale value 125 maps to stop value (125 + 100) * 100 / 300 = 75.
        node.Value = 125;
        Assert.Equal(75, green.Value);
        // A range change leaves the stop at its place in the range; the box shows its new value.
        Ui.Find<NumericUpDown>(editor, "numMax").Value = 100;
        Assert.Equal(75, green.Value);
        // On -100..100, stop 75 maps to scale value -100 + 200 * 75 / 100 = 50.
        Assert.Equal(50m, node.Value);
        Ui.Find<NumericUpDown>(editor, "numMax").Value = 200;
        // The threshold boxes take the new range's inner bounds too.
        Ui.Find<NumericUpDown>(editor, "numThresholdMin").Value = 150;
        // Reversed thresholds are stored as typed. They are only put back in order by Set.
        Ui.Find<NumericUpDown>(editor, "numThresholdMax").Value = -20;
        Assert.Equal(new[] { 150.0, -20 }, new[] { scale.ThresholdLower, scale.ThresholdUpper });

        ClickAndAnswerOk(Ui.Find<Panel>(editor, "panelNodeColor"));
        Assert.Equal(Color.Black.ToArgb(), green.Color.ToArgb());
        ClickAndAnswerOk(Ui.Find<Panel>(editor, "panelOutSideThreshold"));
        Assert.Equal(Color.Black.ToArgb(), scale.ColorOutSideThreshold.ToArgb());
        scale.ColorIsNan = Color.Red;
        ClickAndAnswerOk(Ui.Find<Panel>(editor, "panelNanColor"));
        Assert.Equal(Color.Black.ToArgb(), scale.ColorIsNan.ToArgb());

        var strip = Ui.Find<ColorPalettePanel>(editor, "colorPalettePanel1");
        var list = Ui.Find<ColorPaletteList>(editor, "colorPaletteList1");
        Ui.Send(strip, "OnClick", EventArgs.Empty);
        Assert.True(list.Visible);
        // Picking a panel in the list hides the list and gives the scale a copy of that palette,
        // not the panel's own instance. The strip then shows the scale's new palette.
        ColorPalettePanel ido = list.Controls.OfType<ColorPalettePanel>().Single(p => p.ColorPalette.Name == "IdoShape");
        Ui.Send(ido, "OnClick", EventArgs.Empty);
        Assert.False(list.Visible);
        Assert.Equal("IdoShape", scale.ColorMap.Name);
        Assert.NotSame(ido.ColorPalette, scale.ColorMap);
        Assert.Same(scale.ColorMap, strip.ColorPalette);
        // Thresholds are off, so the upper threshold of 150 does not apply. Scale value 200 maps
        // to stop 100, the last IdoShape stop, which is red.
        Assert.Equal(Color.Red.ToArgb(), scale.GetColor(200).ToArgb());

        scale.ThresholdLower = 180;
        scale.ThresholdUpper = -80;
        // Set orders and clamps the thresholds. The lower becomes min(max(min(180, -80), -100),
        // 200) = -80 and the upper becomes 180.
        Ui.Find<Button>(editor, "buttonSet").PerformClick();
        Assert.Equal(new[] { -80.0, 180 }, new[] { scale.ThresholdLower, scale.ThresholdUpper });
        editor.Close();
    }
}

public class PaletteTests
{
    [Fact]
    public void ListShowsOneNamedGradientPanelPerPaletteAndAClickSelectsIt()
    {
        var list = new ColorPaletteList();
        Ui.Show(list);
        var panels = list.Controls.OfType<ColorPalettePanel>().ToList();
        // The list holds one panel for each item, compared by name because the panels need not be
        // in item order.
        Assert.Equal(list.Items.OrderBy(p => p.Name), panels.Select(p => p.ColorPalette).OrderBy(p => p.Name));
        object sender = null;
        list.SelectedIndexChanged += (s, e) => sender = s;

        ColorPalettePanel ido = panels.Single(p => p.ColorPalette.Name == "IdoShape");
        Ui.Send(ido, "OnClick", EventArgs.Empty);

        Assert.Same(list, sender);
        Assert.Same(ido.ColorPalette, list.GetSelectedPalette());
        Bitmap bitmap = Ui.Draw(ido);
        Color left = bitmap.GetPixel(2, 2), right = bitmap.GetPixel(ido.Width - 3, 2);
        // IdoShape runs from blue at the left to red at the right.
        Assert.True(left.B > 200 && left.R < 30 && right.R > 200 && right.B < 30, left + " " + right);
        // The name sits in the middle.
        Assert.Contains(Enumerable.Range(ido.Width / 3, ido.Width / 3), x => bitmap.GetPixel(x, ido.Height / 2).GetBrightness() < 0.2);

        // Removing a palette from Items also removes its panel.
        list.Items.Remove(ido.ColorPalette);
        Assert.DoesNotContain(ido, list.Controls.OfType<ColorPalettePanel>());
    }

    [Fact]
    public void ComboDrawsEachRowsOwnGradient()
    {
        var combo = new ColorPaletteCombeBox { Width = 150 };
        combo.Items.AddRange(ColorPalette.Presets);
        Ui.Show(combo);
        // Index 1 is BlueRedYellow, so the closed box shows blue at its left.
        combo.SelectedIndex = 1;
        Application.DoEvents();

        Color closed = Ui.Draw(combo).GetPixel(3, combo.Height - 4);
        Assert.True(closed.B > 200 && closed.R < 40, closed.ToString());

        using (var bitmap = new Bitmap(150, 40))
        using (Graphics g = Graphics.FromImage(bitmap))
        {
            g.Clear(Color.Black);
            // The rows show WhiteGreenBlue in 0..20 and BlueWhiteGreen in 20..40. Index -1, which
            // stands for no item, is drawn last over both rows, and the pixels checked afterwards
            // must still show each row's own gradient.
            Ui.Send(combo, "OnDrawItem", new DrawItemEventArgs(g, combo.Font, new Rectangle(0, 0, 150, 20), 0, DrawItemState.None));
            Ui.Send(combo, "OnDrawItem", new DrawItemEventArgs(g, combo.Font, new Rectangle(0, 20, 150, 20), 2, DrawItemState.None));
            Ui.Send(combo, "OnDrawItem", new DrawItemEventArgs(g, combo.Font, new Rectangle(0, 0, 150, 40), -1, DrawItemState.None));

            Color first = bitmap.GetPixel(1, 18), firstEnd = bitmap.GetPixel(148, 18);
            Color third = bitmap.GetPixel(1, 38), thirdEnd = bitmap.GetPixel(148, 38);
            // The first row runs from white to blue and the third from blue to green, whose G of
            // 128 passes the check for more than 100.
            Assert.True(first.GetBrightness() > 0.9 && firstEnd.B > 200 && firstEnd.G < 30, first + " " + firstEnd);
            Assert.True(third.B > 200 && third.R < 30 && thirdEnd.G > 100 && thirdEnd.B < 30, third + " " + thirdEnd);
        }
    }
}
