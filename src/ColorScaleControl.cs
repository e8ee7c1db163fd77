/*
 * Draws a ColorScale as a vertical gradient between a solid block in the maximum's color at the
 * top and one in the minimum's color at the bottom, with both limits printed in a contrasting
 * gray, and lets the user edit it. Two Threshold child markers sit on the gradient at heights
 * proportional to their values. Dragging a marker turns its position back into a value, and the
 * markers' ValueChanged handlers copy their values into the scale. Double-clicking the strip or a
 * marker opens one shared NumericUpDown, and Enter, a click or losing focus commits it. Change
 * events from the scale are posted with BeginInvoke to applyColorScaleValues, which sets
 * updateLock so that events caused by its own writes are dropped.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using telmeren.Drawing.ColorScaleEditor;

namespace telmeren.Drawing;

public class ColorScaleControl : UserControl
{
    /// <summary>
    /// The scale being shown; the ColorScale setter subscribes to its four change events and
    /// unsubscribes from any scale it replaces.
    /// </summary>
    private ColorScale mColorScale;

    /// <summary>
    /// True only while applyColorScaleValues runs: ColorScale_Changed ignores scale events then,
    /// and the MinValue and MaxValue setters flag the markers IsUpdating while changing their
    /// ranges.
    /// </summary>
    private bool updateLock;

    /// <summary>
    /// Sizes of the limit labels in "R" format; OnPaint centers the labels by their widths, and
    /// maxValueSize's height sets colorScaleBlockHeight.
    /// </summary>
    private SizeF minValueSize;

    private SizeF maxValueSize;

    private int colorWidth;

    /// <summary>
    /// Height of each solid block, the label height plus 3, so a label fits on its block.
    /// </summary>
    private int colorScaleBlockHeight;

    /// <summary>
    /// Gradient rows between the blocks: Height minus both blocks and two gaps. With the default
    /// Height of 177 and a 13-pixel label, the blocks are 16 high and this is 177 - 32 - 10 = 135.
    /// </summary>
    private int colorScaleHeight;

    private int colorScaleTop;

    private IContainer? components;

    /// <summary>
    /// One editor for all four values: a null Tag means a limit edit, with Top 0 for MaxValue;
    /// otherwise Tag holds the Threshold being edited.
    /// </summary>
    private NumericUpDown ValueEditor;

    private Threshold mThresholdUpper;

    private Threshold mThresholdLower;

    private ContextMenuStrip ColorScaleEditMenu;

    private ToolStripMenuItem UseThresholdsMenuItem;

    private ToolStripMenuItem ColorModesMenuItem;

    public delegate void ValuesChangedEventHandler(object sender, EventArgs e);

    /// <summary>
    /// The getter reads only the lower marker; the setter, like InitializeComponent, gives both
    /// markers the same type.
    /// </summary>
    public ThresholdType ThresholdType
    {
        get
        {
            return mThresholdLower.Type;
        }
        set
        {
            mThresholdLower.Type = value;
            mThresholdUpper.Type = value;

            Invalidate();
        }
    }

    /// <summary>
    /// The parameterless constructor runs first, so the markers exist before the setter copies the
    /// scale into them.
    /// </summary>
    public ColorScaleControl(ColorScale colors) : this()
    {
        this.ColorScale = colors;
        reloadColorScaleValues();
    }

    public ColorScaleControl()
    {
        InitializeComponent();

        // ValueEditor
        ValueEditor.Left = 5;
        // The editor spans the painted column, 5 pixels in from each side, in a font 90% of the
        // control's.
        ValueEditor.Width = Width - 10;
        ValueEditor.Font = new Font(
            Font.FontFamily,
            Font.Size * 0.9f);

        mThresholdLower.ValueChanged += MThresholdLower_ValueChanged;
        mThresholdUpper.ValueChanged += MThresholdUpper_ValueChanged;
    }

    public ColorScale ColorScale
    {
        get
        {
            return mColorScale;
        }
        set
        {
            // Dropping the old scale's events first stops its later changes from reaching this
            // control; a null value only does this part.
            if (mColorScale != null)
            {
                mColorScale.MinMaxValuesChanged -= ColorScale_Changed;
                mColorScale.UseThresholdChekcedChanged -= ColorScale_Changed;
                mColorScale.ThresholdValuesChanged -= ColorScale_Changed;
                mColorScale.ColorMapValuesChanged -= ColorScale_Changed;
            }

            mColorScale = value;

            if (mColorScale != null)
            {
                // Layout is measured and the range and thresholds are copied into the markers
                // before the events are hooked.
                setColorScaleValues();

                ColorScale_Changed(mColorScale);

                mColorScale.MinMaxValuesChanged += ColorScale_Changed;
                mColorScale.UseThresholdChekcedChanged += ColorScale_Changed;
                mColorScale.ThresholdValuesChanged += ColorScale_Changed;
                mColorScale.ColorMapValuesChanged += ColorScale_Changed;
            }
        }
    }

    /// <summary>
    /// Handles all four scale events. The work is posted with BeginInvoke and runs later on the
    /// control's thread; events raised by applyColorScaleValues' own writes find updateLock set and
    /// are dropped.
    /// </summary>
    private void ColorScale_Changed(object? c, EventArgs e)
    {
        if (ColorScale == null)
        {
            return;
        }

        if (updateLock)
        {
            return;
        }

        BeginInvoke(new MethodInvoker(applyColorScaleValues));
    }

    public event ValuesChangedEventHandler? ValuesChanged;

    /// <summary>
    /// Raised after a limit is committed from the editor and by the handler-shaped
    /// reloadColorScaleValues overload, not by threshold edits or scale events.
    /// </summary>
    protected void OnValuesChanged()
    {
        if (ValuesChanged != null)
        {
            ValuesChanged(this, EventArgs.Empty);
        }
    }

    public double MaxValue
    {
        get
        {
            if (ColorScale == null)
            {
                return 0;
            }

            return ColorScale.MaxValue;
        }
        set
        {
            // Without a scale, setting is ignored and the getter returns 0.
            if (ColorScale == null)
            {
                return;
            }

            ColorScale.MaxValue = value;

            Invalidate();

            if (updateLock)
            {
                mThresholdUpper.IsUpdating = true;
                mThresholdLower.IsUpdating = true;
            }
            // The markers read MaxValue back through the getter, so they get the value the scale
            // stored.
            mThresholdUpper.MaxValue = MaxValue;
            mThresholdLower.MaxValue = MaxValue;
            mThresholdUpper.ColorUpperValue = MaxValue;
            mThresholdLower.ColorUpperValue = MaxValue;
            if (updateLock)
            {
                mThresholdUpper.IsUpdating = false;
                mThresholdLower.IsUpdating = false;
            }

            reloadColorScaleValues();
        }
    }

    public double MinValue
    {
        get
        {
            if (ColorScale == null)
            {
                return 0;
            }

            return ColorScale.MinValue;
        }
        set
        {
            if (ColorScale == null)
            {
                return;
            }

            // Mirrors the MaxValue setter for the lower end: the markers' MinValue and
            // ColorLowerValue follow the stored minimum.
            ColorScale.MinValue = value;

            Invalidate();

            if (updateLock)
            {
                mThresholdUpper.IsUpdating = true;
                mThresholdLower.IsUpdating = true;
            }
            mThresholdLower.MinValue = MinValue;
            mThresholdUpper.MinValue = MinValue;
            mThresholdLower.ColorLowerValue = MinValue;
            mThresholdUpper.ColorLowerValue = MinValue;
            if (updateLock)
            {
                mThresholdUpper.IsUpdating = false;
                mThresholdLower.IsUpdating = false;
            }

            reloadColorScaleValues();
        }
    }

    /// <summary>
    /// Copies the scale's range and both threshold values into the markers, each marker flagged
    /// IsUpdating meanwhile; the ColorScale setter calls this for a newly assigned scale.
    /// </summary>
    private void ColorScale_Changed(ColorScale c)
    {
        mThresholdUpper.IsUpdating = true;
        mThresholdUpper.MaxValue = c.MaxValue;
        mThresholdUpper.MinValue = c.MinValue;
        mThresholdUpper.ColorUpperValue = c.MaxValue;
        mThresholdUpper.ColorLowerValue = c.MinValue;
        mThresholdUpper.Value = c.ThresholdUpper;
        mThresholdUpper.IsUpdating = false;

        mThresholdLower.IsUpdating = true;
        mThresholdLower.MaxValue = c.MaxValue;
        mThresholdLower.MinValue = c.MinValue;
        mThresholdLower.ColorUpperValue = c.MaxValue;
        mThresholdLower.ColorLowerValue = c.MinValue;
        mThresholdLower.Value = c.ThresholdLower;
        mThresholdLower.IsUpdating = false;
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);

        if (ColorScale == null)
        {
            return;
        }

        // Markers are repositioned on every paint, so they follow any change to range, value or
        // layout.
        reloadColorScaleValues();

        Graphics g = e.Graphics;

        g.FillRectangle(
            new SolidBrush(ColorScale.GetColor(ColorScale.MaxValue)),
            new Rectangle(
                5,
                0,
                Width - 10,
                colorScaleBlockHeight));

        g.FillRectangle(
            new SolidBrush(ColorScale.GetColor(ColorScale.MinValue)),
            new Rectangle(
                5,
                Height - colorScaleBlockHeight,
                Width - 10,
                colorScaleBlockHeight));

        // Row i maps linearly from MaxValue at i = 0 to MinValue at the last row. With a range of
        // 0 to 10 and 100 rows, row 25 gives (100 - 25) / (100 / 10) + 0 = 7.5; the divisor is a
        // double, so nothing is truncated.
        for (int i = 0; i <= colorScaleHeight; i++)
        {
            double value =
                (colorScaleHeight - i)
                / (colorScaleHeight
                    / (ColorScale.MaxValue - ColorScale.MinValue))
                + ColorScale.MinValue;

            // Each row is a one-pixel line over the same columns as the blocks, x = 5 to Width -
            // 6, starting below the top block and gap.
            g.DrawLine(
                new Pen(ColorScale.GetColor(value)),
                new Point(
                    5,
                    i + colorScaleBlockHeight + colorScaleTop),
                new Point(
                    Width - 6,
                    i + colorScaleBlockHeight + colorScaleTop));
        }

        // Labels are centered horizontally, each on its own block, in a gray chosen against that
        // block's color.
        g.DrawString(
            ColorScale.MinValue.ToString("R"),
            Font,
            new SolidBrush(
                addContrast(ColorScale.GetColor(ColorScale.MinValue))),
            new PointF(
                (Width - minValueSize.Width) / 2,
                Height - minValueSize.Height));

        g.DrawString(
            ColorScale.MaxValue.ToString("R"),
            Font,
            new SolidBrush(
                addContrast(ColorScale.GetColor(ColorScale.MaxValue))),
            new PointF(
                (Width - maxValueSize.Width) / 2,
                0));
    }

    /// <summary>
    /// Returns the gray opposite the color's brightness, with luma weights 0.3, 0.59 and 0.11.
    /// White gives d = 255 and so black; pure red gives d = 76 and so the gray 179.
    /// </summary>
    private Color addContrast(Color color)
    {
        int
            d = (int)(color.R * 0.3 + color.G * 0.59 + color.B * 0.11);
        d = 255 - d;

        return Color.FromArgb(d, d, d);
    }

    /// <summary>
    /// Outlines the text path with a 2-pixel pen and fills it afterwards, so only the outer half of
    /// the outline shows around each glyph.
    /// </summary>
    private void DrawStringAndBorder(
        string _string,
        System.Drawing.Font font,
        Color fill,
        Color border,
        PointF point,
        Graphics graphics)
    {
        GraphicsPath gr = new GraphicsPath();

        gr.AddString(
            _string,
            font.FontFamily, 0, font.Size, point, StringFormat.GenericDefault);

        graphics.DrawPath(new Pen(new SolidBrush(border), 2), gr);
        graphics.FillPath(new SolidBrush(fill), gr);
    }

    protected override void OnMouseClick(MouseEventArgs e)
    {
        base.OnMouseClick(e);

        // A click on the control while the editor is open commits the edit, the same way Enter or
        // losing focus does. Hiding a focused editor can raise Leave, which must not commit too.
        if (ValueEditor.Visible)
        {
            ValueEditor.Leave -= ValueEditor_Leave;
            ValueEditor.Hide();
            ValueEditor.Leave += ValueEditor_Leave;

            // Top 0 marks the maximum because OnMouseDoubleClick puts the editor there only for
            // it; relative thresholds take the value as Percentage, others as Value.
            if (ValueEditor.Tag == null)
            {
                if (ValueEditor.Top == 0)
                {
                    MaxValue =
                        (double)ValueEditor.Value;
                }
                else
                {
                    MinValue =
                        (double)ValueEditor.Value;
                }

                OnValuesChanged();
            }
            else
            {
                Threshold t =
                    ValueEditor.Tag as Threshold;

                switch (t.Type)
                {
                    case ThresholdType.Relative:
                        t.Percentage =
                            (double)ValueEditor.Value;
                        break;
                    default:
                        t.Value =
                            (double)ValueEditor.Value;
                        break;
                }
            }
        }

        // Runs for every click, with or without an open editor, so the markers follow any
        // committed value.
        reloadColorScaleValues();
    }

    protected override void OnMouseDoubleClick(MouseEventArgs e)
    {
        base.OnMouseDoubleClick(e);

        if (ColorScale == null)
        {
            return;
        }

        ValueEditor.Show();
        // Focus lets ValueEditor_Leave commit when the user moves elsewhere.
        ValueEditor.Focus();

        // A double-click in the lower half edits MinValue, in the upper half MaxValue. Each edit
        // is kept at least 0.1 away from the other end, and its outer bound is -1000 or 1000,
        // widened to the current value. Minimum and Maximum are set before Value, because
        // NumericUpDown throws ArgumentOutOfRangeException for a Value outside them.
        if (e.Y > Height / 2)
        {
            ValueEditor.Top =
                Height - ValueEditor.Height;

            // With a scale from 0 to 10, the lower edit allows -1000 to 9.9 and starts at 0; the
            // upper edit allows 0.1 to 1000 and starts at 10.
            ValueEditor.Minimum =
                (decimal)Math.Min(-1000, ColorScale.MinValue);
            ValueEditor.Maximum =
                (decimal)(ColorScale.MaxValue - 0.1);

            ValueEditor.Value =
                (decimal)ColorScale.MinValue;

            ValueEditor.Tag = null;
        }
        else
        {
            ValueEditor.Top = 0;

            ValueEditor.Minimum =
                (decimal)(ColorScale.MinValue + 0.1);
            ValueEditor.Maximum = (decimal)Math.Max(1000, ColorScale.MaxValue);

            ValueEditor.Value =
                (decimal)ColorScale.MaxValue;
            ValueEditor.Tag = null;
        }
    }

    /// <summary>
    /// Inverts reloadColorScaleValues for the dragged marker's center. With a range of 0 to 10, 100
    /// rows, blocks of 16, gap 5 and a 16-high marker at Top 38, the center row is 38 + 8 - 16 - 5
    /// = 25, giving 0 + 10 * (100 - 25) / 100 = 7.5.
    /// </summary>
    private void mThresholdUpper_MouseMove(object c, MouseEventArgs e)
    {
        if (mThresholdUpper.isMouseDown)
        {
            mThresholdUpper.Value =
                ColorScale.MinValue
                    + (ColorScale.MaxValue
                        - ColorScale.MinValue)
                        * (((double)colorScaleHeight
                            - (double)(mThresholdUpper.Top
                                        + mThresholdUpper.Height / 2
                                        - colorScaleBlockHeight
                                        - colorScaleTop))
                            / colorScaleHeight);

            // The upper marker's value becomes the lower marker's MaxValue, and the lower handler
            // sets the upper marker's MinValue the same way, so each marker's range ends at the
            // other.
            mThresholdLower.MaxValue = mThresholdUpper.Value;
        }
    }

    private void mThresholdLower_MouseMove(object c, MouseEventArgs e)
    {
        if (mThresholdLower.isMouseDown)
        {
            mThresholdLower.Value =
                ColorScale.MinValue
                    + (ColorScale.MaxValue
                        - ColorScale.MinValue)
                        * (((double)colorScaleHeight
                            - (double)(mThresholdLower.Top
                                        + mThresholdLower.Height / 2
                                        - colorScaleBlockHeight
                                        - colorScaleTop))
                            / colorScaleHeight);

            mThresholdUpper.MinValue = mThresholdLower.Value;
        }
    }

    /// <summary>
    /// Re-measures the labels, recomputes the block and gradient heights, stretches both markers
    /// across the full width and repaints; without a scale nothing changes.
    /// </summary>
    private void ColorScaleControl_Resize(object sender, EventArgs e)
    {
        if (ColorScale == null)
        {
            return;
        }

        using Graphics g = CreateGraphics();
        minValueSize = g.MeasureString(ColorScale.MinValue.ToString("R"), Font);
        maxValueSize = g.MeasureString(ColorScale.MaxValue.ToString("R"), Font);

        colorScaleTop = 5;
        colorWidth = Width - 10;
        colorScaleBlockHeight = (int)(maxValueSize.Height + 3);
        colorScaleHeight = Height
                - 2 * colorScaleBlockHeight
                - 2 * colorScaleTop;

        mThresholdLower.Left = 0;
        mThresholdUpper.Left = 0;
        mThresholdLower.Width = Width;
        mThresholdUpper.Width = Width;

        reloadColorScaleValues();

        Invalidate();
    }

    private void ColorScaleControl_Load(object sender, EventArgs e)
    {
        _ = ColorScale;
    }

    private void Threshold_DoubleClick(object sender, EventArgs e)
    {
        Threshold t =
            sender as Threshold;

        ValueEditor.Show();
        // Threshold edits allow -1000..1000, widened to the marker's own range so that its Value
        // fits. Relative markers are edited as Percentage, others as Value.
        ValueEditor.Minimum = (decimal)Math.Min(-1000, t.MinValue);
        ValueEditor.Maximum = (decimal)Math.Max(1000, t.MaxValue);

        switch (t.Type)
        {
            case ThresholdType.Relative:
                ValueEditor.Value =
                    (decimal)t.Percentage;
                break;
            default:
                ValueEditor.Value =
                    (decimal)t.Value;
                break;
        }

        // The editor opens at the marker's height, and a Tag holding the marker sends the commit
        // to the threshold branch.
        ValueEditor.Top = t.Top;

        ValueEditor.Tag = t;
    }

    /// <summary>
    /// Handler-shaped overload: repositions the markers, repaints and raises ValuesChanged.
    /// </summary>
    private void reloadColorScaleValues(object? c, EventArgs e)
    {
        reloadColorScaleValues();
        Invalidate();
        OnValuesChanged();
    }

    /// <summary>
    /// Puts each marker's center on its value's row, counted down from MaxValue and truncated to
    /// int. With a range of 0 to 10, 100 rows, blocks of 16, gap 5 and a marker 16 high, the value
    /// 7.5 gives 2.5 / 10 * 100 + 16 + 5 - 8 = 38.
    /// </summary>
    private void reloadColorScaleValues()
    {
        if (ColorScale == null)
        {
            return;
        }

        mThresholdUpper.Top =
            (int)(Math.Abs(ColorScale.MaxValue - mThresholdUpper.Value)
                    / Math.Abs(ColorScale.MaxValue - ColorScale.MinValue)
                    * colorScaleHeight
                    + colorScaleBlockHeight
                    + colorScaleTop
                    - mThresholdUpper.Height / 2);

        mThresholdLower.Top =
            (int)(Math.Abs(ColorScale.MaxValue - mThresholdLower.Value)
                    / Math.Abs(ColorScale.MaxValue - ColorScale.MinValue)
                    * colorScaleHeight
                    + colorScaleBlockHeight
                    + colorScaleTop
                    - mThresholdLower.Height / 2);

        // Marker visibility and the menu tick always follow the scale's UseThresholds.
        mThresholdLower.Visible = mColorScale.UseThresholds;
        mThresholdUpper.Visible = mColorScale.UseThresholds;
        UseThresholdsMenuItem.Checked = mColorScale.UseThresholds;
    }

    /// <summary>
    /// Same layout as ColorScaleControl_Resize, without marker widths or a repaint; it is only
    /// called once a scale is set.
    /// </summary>
    private void setColorScaleValues()
    {
        using Graphics g = CreateGraphics();
        minValueSize = g.MeasureString(ColorScale.MinValue.ToString("R"), Font);
        maxValueSize = g.MeasureString(ColorScale.MaxValue.ToString("R"), Font);

        colorScaleTop = 5;
        colorWidth = Width - 10;
        colorScaleBlockHeight = (int)(maxValueSize.Height + 3);
        colorScaleHeight = Height
                - 2 * colorScaleBlockHeight
                - 2 * colorScaleTop;

        reloadColorScaleValues();
    }

    private void ValueEditor_Leave(object sender, EventArgs e)
    {
        // A hidden editor was committed already; it can still hold the focus and leave it later.
        if (!ValueEditor.Visible)
        {
            return;
        }

        ValueEditor.Hide();

        // Commits as OnMouseClick and Enter do; the editor is hidden first, so the Visible check
        // stops a second commit.
        if (ValueEditor.Tag == null)
        {
            if (ValueEditor.Top == 0)
            {
                MaxValue =
                    (double)ValueEditor.Value;
            }
            else
            {
                MinValue =
                    (double)ValueEditor.Value;
            }

            OnValuesChanged();
        }
        else
        {
            Threshold threshold =
                ValueEditor.Tag as Threshold;

            switch (threshold.Type)
            {
                case ThresholdType.Relative:
                    threshold.Percentage =
                        (double)ValueEditor.Value;
                    break;
                default:
                    threshold.Value =
                        (double)ValueEditor.Value;
                    break;
            }
        }
    }

    private void ValueEditor_KeyDown(object sender, KeyEventArgs e)
    {
        // A hidden editor was committed already, though under Mono it keeps the keyboard focus.
        if (e.KeyCode == Keys.Enter && ValueEditor.Visible)
        {
            // Hiding the focused editor can raise Leave, which must not commit too.
            ValueEditor.Leave -= ValueEditor_Leave;
            ValueEditor.Hide();
            ValueEditor.Leave += ValueEditor_Leave;

            // Same commit as ValueEditor_Leave; keys other than Enter are left to the editor.
            if (ValueEditor.Tag == null)
            {
                if (ValueEditor.Top == 0)
                {
                    MaxValue =
                        (double)ValueEditor.Value;
                }
                else
                {
                    MinValue =
                        (double)ValueEditor.Value;
                }

                OnValuesChanged();
            }
            else
            {
                Threshold threshold =
                    ValueEditor.Tag as Threshold;

                switch (threshold.Type)
                {
                    case ThresholdType.Relative:
                        threshold.Percentage =
                            (double)ValueEditor.Value;
                        break;
                    default:
                        threshold.Value =
                            (double)ValueEditor.Value;
                        break;
                }
            }
        }
    }

    private void MThresholdLower_ValueChanged(object sender, EventArgs e)
    {
        // If the scale raises ThresholdValuesChanged for this write, ColorScale_Changed queues
        // applyColorScaleValues, which writes the scale's value back into the marker under
        // IsUpdating.
        ColorScale.ThresholdLower = ((Threshold)sender).Value;
    }

    private void MThresholdUpper_ValueChanged(object sender, EventArgs e)
    {
        ColorScale.ThresholdUpper = ((Threshold)sender).Value;
    }

    private void UseThresholdsMenuItem_Click(object sender, EventArgs e)
    {
        UseThresholdsMenuItem.Checked = !UseThresholdsMenuItem.Checked;
        // The tick follows the scale's UseThresholds, so flipping it flips the scale's value.
        mColorScale.UseThresholds = UseThresholdsMenuItem.Checked;
        // Refresh repaints at once, and OnPaint's reloadColorScaleValues shows or hides the
        // markers to match.
        Refresh();
    }

    private void ColorModesMenuItem_Click(object sender, EventArgs e)
    {
        // The editor works on mColorScale in place. It is disposed as soon as it closes, so it
        // stops following the scale. On Cancel the snapshot is copied back and OnChanged tells
        // listeners.
        ColorScale back = new ColorScale(mColorScale);
        DialogResult result;
        using (ColorScaleEditor.ColorScaleEditor editor = new ColorScaleEditor.ColorScaleEditor(mColorScale))
        {
            result = editor.ShowDialog(this);
        }

        if (result == DialogResult.Cancel)
        {
            mColorScale.CopyFrom(back);
            mColorScale.OnChanged();
        }
        // Repaints after OK as well as Cancel, so changes made in the dialog appear.
        Refresh();
    }

    private void ColorScaleControl_MouseClick(object sender, MouseEventArgs e)
    {
        // Opens the menu at the click point, converted to screen coordinates. OnMouseClick runs
        // for this click too, so an open editor is also committed.
        if (e.Button == MouseButtons.Right)
        {
            ColorScaleEditMenu.Show(PointToScreen(new Point(e.X, e.Y)));
        }
    }

    /// <summary>
    /// Copies the scale into the control after a scale event. The limits go back through the
    /// MaxValue and MinValue setters, which also update the markers' ranges and positions, while
    /// updateLock drops the events these writes may raise.
    /// </summary>
    private void applyColorScaleValues()
    {
        updateLock = true;
        MaxValue = mColorScale.MaxValue;
        MinValue = mColorScale.MinValue;

        mThresholdLower.IsUpdating = true;
        mThresholdLower.Value = mColorScale.ThresholdLower;
        mThresholdLower.IsUpdating = false;

        mThresholdUpper.IsUpdating = true;
        mThresholdUpper.Value = mColorScale.ThresholdUpper;
        mThresholdUpper.IsUpdating = false;
        updateLock = false;

        reloadColorScaleValues();
    }

    protected override void Dispose(bool disposing)
    {
        // The scale may outlive this control: detach from it, so its later changes neither keep
        // this control alive nor call BeginInvoke on it.
        if (disposing)
        {
            // Assigning null runs only the setter's unsubscribe branch.
            ColorScale = null;
        }
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the children with layout suspended: a hidden one-decimal NumericUpDown wired to
    /// KeyDown and Leave, a two-item context menu, and two Absolute markers with zero ranges and
    /// NaN percentages wired to double-click and mouse move. The control is 60 by 177,
    /// double-buffered, with Load, MouseClick and Resize handlers.
    /// </summary>
    private void InitializeComponent()
    {
        components = new Container();
        ValueEditor = new NumericUpDown();
        ColorScaleEditMenu = new ContextMenuStrip(components);
        UseThresholdsMenuItem = new ToolStripMenuItem();
        ColorModesMenuItem = new ToolStripMenuItem();
        mThresholdLower = new Threshold();
        mThresholdUpper = new Threshold();
        ((ISupportInitialize)ValueEditor).BeginInit();
        ColorScaleEditMenu.SuspendLayout();
        SuspendLayout();

        // ValueEditor
        ValueEditor.DecimalPlaces = 1;
        ValueEditor.Location = new Point(0, 16);
        ValueEditor.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
        ValueEditor.Name = ResourceStrings.Get(1191458671);
        ValueEditor.Size = new Size(41, 20);
        ValueEditor.TabIndex = 0;
        ValueEditor.TextAlign = HorizontalAlignment.Center;
        ValueEditor.Value = new decimal(new int[] { 205, 0, 0, 65536 });
        ValueEditor.Visible = false;
        ValueEditor.KeyDown += ValueEditor_KeyDown;
        ValueEditor.Leave += ValueEditor_Leave;

        // ColorScaleEditMenu
        ColorScaleEditMenu.Items.AddRange(new ToolStripItem[] { UseThresholdsMenuItem, ColorModesMenuItem });
        ColorScaleEditMenu.Name = ResourceStrings.Get(1191458591);
        ColorScaleEditMenu.Size = new Size(157, 70);

        // UseThresholdsMenuItem
        UseThresholdsMenuItem.Checked = true;
        UseThresholdsMenuItem.CheckState = CheckState.Checked;
        UseThresholdsMenuItem.Name = ResourceStrings.Get(1191458567);
        UseThresholdsMenuItem.Size = new Size(156, 22);
        UseThresholdsMenuItem.Text = ResourceStrings.Get(1191458776);
        UseThresholdsMenuItem.Click += UseThresholdsMenuItem_Click;

        // ColorModesMenuItem
        ColorModesMenuItem.Name = ResourceStrings.Get(1191458765);
        ColorModesMenuItem.Size = new Size(156, 22);
        ColorModesMenuItem.Text = ResourceStrings.Get(1191458791);
        ColorModesMenuItem.Click += ColorModesMenuItem_Click;

        // mThresholdLower
        mThresholdLower.BackColor = Color.Transparent;
        mThresholdLower.ColorLowerValue = 0;
        mThresholdLower.ColorUpperValue = 0;
        mThresholdLower.Location = new Point(0, 116);
        mThresholdLower.MaxValue = 0;
        mThresholdLower.MinValue = 0;
        mThresholdLower.Name = ResourceStrings.Get(1191458702);
        mThresholdLower.Percentage = double.NaN;
        mThresholdLower.Size = new Size(60, 16);
        mThresholdLower.TabIndex = 2;
        mThresholdLower.Type = ThresholdType.Absolute;
        mThresholdLower.Value = 0;
        mThresholdLower.DoubleClick += Threshold_DoubleClick;
        mThresholdLower.MouseMove += mThresholdLower_MouseMove;

        // mThresholdUpper
        mThresholdUpper.BackColor = Color.Transparent;
        mThresholdUpper.ColorLowerValue = 0;
        mThresholdUpper.ColorUpperValue = 0;
        mThresholdUpper.Location = new Point(0, 61);
        mThresholdUpper.MaxValue = 0;
        mThresholdUpper.MinValue = 0;
        mThresholdUpper.Name = ResourceStrings.Get(1191458739);
        mThresholdUpper.Percentage = double.NaN;
        mThresholdUpper.Size = new Size(60, 16);
        mThresholdUpper.TabIndex = 1;
        mThresholdUpper.Type = ThresholdType.Absolute;
        mThresholdUpper.Value = 0;
        mThresholdUpper.DoubleClick += Threshold_DoubleClick;
        mThresholdUpper.MouseMove += mThresholdUpper_MouseMove;

        // ColorScaleControl
        AutoScaleMode = AutoScaleMode.None;
        Controls.Add(ValueEditor);
        Controls.Add(mThresholdLower);
        Controls.Add(mThresholdUpper);
        DoubleBuffered = true;
        MinimumSize = new Size(42, 0);
        Name = ResourceStrings.Get(1191458724);
        Size = new Size(60, 177);
        Load += ColorScaleControl_Load;
        MouseClick += ColorScaleControl_MouseClick;
        Resize += ColorScaleControl_Resize;
        ((ISupportInitialize)ValueEditor).EndInit();
        ColorScaleEditMenu.ResumeLayout(false);
        ResumeLayout(false);
    }
}
