/*
 * UI tests for the controls. Each control is put on a shown form with Ui.Show and fed mouse input
 * through its protected handlers with Ui.Send, so dragging, menus and repainting run as they would
 * under Windows Forms. The last two tests cover the pixel helper, which must edit its own copy of
 * a bitmap, and the watermark drawn near an image's bottom right corner.
 */
using System.Drawing;
using System.Windows.Forms;
using telmeren.Drawing;
using Xunit;
using NumericUpDown = telmeren.Drawing.NumericUpDown;

public class PartsTests
{
    [Fact]
    public void ThresholdClampsConvertsDragsAndItsMenuLocksAndSwitchesType()
    {
        // Value is clamped to 0 to MaxValue, and Percentage is taken of ColorUpperValue, so 40 %
        // of 200 gives 80. Text uses the current culture's F format.
        var marker = new Threshold { Top = 100, MaxValue = 100, ColorUpperValue = 200 };
        Ui.Show(marker);

        marker.Value = 150;
        Assert.Equal(100, marker.Value);
        marker.Value = -5;
        Assert.Equal(0, marker.Value);
        marker.Percentage = 40;
        Assert.Equal(80, marker.Value);
        Assert.Equal(80.0.ToString("F"), marker.Text);

        // A 20 px drag downwards moves the marker from Top 100 to 120.
        Ui.Send(marker, "OnMouseDown", Ui.Mouse(MouseButtons.Left, 10, 10));
        Ui.Send(marker, "OnMouseMove", Ui.Mouse(MouseButtons.Left, 10, 30));
        Ui.Send(marker, "OnMouseUp", Ui.Mouse(MouseButtons.Left, 10, 30));
        Assert.Equal(120, marker.Top);

        ContextMenuStrip menu = marker.ContextMenuStrip;
        // The first menu item locks the marker, after which drags leave Top where it was.
        menu.Items[0].PerformClick();
        Assert.True(marker.Locked);
        Ui.Send(marker, "OnMouseDown", Ui.Mouse(MouseButtons.Left, 10, 10));
        Ui.Send(marker, "OnMouseMove", Ui.Mouse(MouseButtons.Left, 10, 30));
        Assert.Equal(120, marker.Top);

        bool repainted = false;
        marker.Invalidated += (s, e) => repainted = true;
        ((ToolStripComboBox)menu.Items[1]).SelectedItem = "Relative";
        Assert.Equal(ThresholdType.Relative, marker.Type);
        Assert.True(repainted);
        Assert.Equal(40.0.ToString("F") + "%", marker.Text);
        // Relative keeps its percentage when the colour range changes.
        marker.ColorUpperValue = 100;
        // 40 % of the new upper value 100 is 40.
        Assert.Equal(40, marker.Value);
    }

    [Fact]
    public void NumericUpDownBlanksTheNumberUntilShownAgain()
    {
        var box = new NumericUpDown { Value = 5 };
        Ui.Show(box);

        // Hiding blanks the text without losing Value, which comes back when shown again.
        box.ShowValue = false;
        Assert.Equal("", box.Text);
        box.ShowValue = true;
        Assert.Equal("5", box.Text);
    }

    [Fact]
    public void UnsafeBitmapWritesItsOwnCopy()
    {
        var source = new Bitmap(3, 2);
        using (Graphics g = Graphics.FromImage(source))
        {
            g.Clear(Color.Red);
        }
        // The helper works on a copy, so the source stays red throughout.
        var bitmap = new UnsafeBitmap(source);

        bitmap.LockBitmap();
        // The pixel is read before any write. Red in blue, green, red order is 0, 0, 255.
        PixelData pixel = bitmap.GetPixel(2, 1);
        // Fields left unset stay 0, so the pixel becomes red 0, green 10, blue 255.
        bitmap.SetPixel(1, 1, new PixelData { blue = 255, green = 10 });
        bitmap.UnlockBitmap();

        Assert.Equal(new byte[] { 0, 0, 255 }, new[] { pixel.blue, pixel.green, pixel.red });
        Assert.Equal(Color.FromArgb(0, 10, 255).ToArgb(), bitmap.Bitmap.GetPixel(1, 1).ToArgb());
        Assert.Equal(Color.Red.ToArgb(), bitmap.Bitmap.GetPixel(2, 1).ToArgb());
        Assert.Equal(Color.Red.ToArgb(), source.GetPixel(1, 1).ToArgb());
    }

    [Fact]
    public void WatermarkGoesAtThreeQuartersOpacityInTheBottomRightCorner()
    {
        var image = new Bitmap(700, 700);
        using (Graphics g = Graphics.FromImage(image))
        {
            g.Clear(Color.White);
        }

        // Without a mark argument, the default mark is drawn.
        ImageWaterMark.Overlay(image);

        // The library's mark is plain grey 128; 75 % of it over white gives 160.
        Assert.InRange(image.GetPixel(640, 640).R, 158, 162);
        // 585 lies left of the mark and 695 in the corner margin, so both stay white.
        Assert.Equal(Color.White.ToArgb(), image.GetPixel(585, 640).ToArgb());
        Assert.Equal(Color.White.ToArgb(), image.GetPixel(695, 695).ToArgb());

        var wide = new Bitmap(700, 350);
        var mark = new Bitmap(20, 10);
        using (Graphics g = Graphics.FromImage(wide))
        using (Graphics m = Graphics.FromImage(mark))
        {
            g.Clear(Color.White);
            m.Clear(Color.Red);
        }
        ImageWaterMark.Overlay(wide, mark);
        // 100 x 50 at (590, 290), ending 10 px in from the corner.
        Color inside = wide.GetPixel(640, 315);
        // Red at 75 % over white keeps R at 255 and gives G about 0.25 * 255 = 64.
        Assert.True(inside.R > 250 && inside.G > 60 && inside.G < 68, inside.ToString());
        // Rows 285 and 342 lie just above and below the 290 to 340 band.
        Assert.Equal(Color.White.ToArgb(), wide.GetPixel(640, 285).ToArgb());
        Assert.Equal(Color.White.ToArgb(), wide.GetPixel(640, 342).ToArgb());
    }
}
