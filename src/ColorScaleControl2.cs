/*
 * Draws a vertical gradient bar for a ColorScale, with one box per color stop that the user can
 * hover, select, drag, add by double-click and delete with the Delete key. Render turns each
 * stop's value into a pixel row and caches a hit rectangle per stop in _stopRectangles, which
 * OnPaint and the mouse handlers then read. The control subscribes to four change events of the
 * scale: map, value and limit changes rebuild the cache, and threshold changes only repaint. The
 * layout fields set in OnResize must hold current sizes before Render places the stops.
 */
#region Using

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

#endregion Using

namespace telmeren.Drawing
{
  /// <summary>
  /// Vertical color scale with editable color stops.
  /// </summary>
  public class ColorScaleControl2 : UserControl
  {
    #region Constructors
    public ColorScaleControl2() : this(ColorScale.Default) {
    }

    /// <summary>
    /// SetColorScale runs before InitializeComponent, so the first Render uses the field
    /// initializer layout (top 10, height 50) until the next OnResize recomputes it.
    /// </summary>
    public ColorScaleControl2(ColorScale colorScale) {
      SetColorScale(colorScale);
      InitializeComponent();
    }
    #endregion Constructors

    #region Events

    public delegate void SelectedIndexChangedEventHandler(object sender, EventArgs e);

    /// <summary>
    /// Raised by SetSelectedPair only when the selected reference changes, and by OnMouseDown on
    /// every focused press.
    /// </summary>
    public event SelectedIndexChangedEventHandler SelectedIndexChanged;

    protected void OnSelectedIndexChanged() {
      if (SelectedIndexChanged != null) {
        SelectedIndexChanged.Invoke(this, EventArgs.Empty);
      }
    }

    #endregion Events

    #region Attributes

    /// <summary>
    /// Replaced only through SetColorScale, so the four event handlers move together with the
    /// reference.
    /// </summary>
    private ColorScale _colorScale;
    private float _controlWidth = 20;
    private float _controlHeight = 50;
    private float _controlLeft = 1;
    private float _controlTop = 10;
    /// <summary>
    /// Gradient bar width, half of _controlWidth; the stop boxes span the full _controlWidth, so
    /// they stick out on both sides of the bar.
    /// </summary>
    private float _barWidth = 20;
    /// <summary>
    /// Fixed height of each stop box; it also sets the top and bottom padding (3 * 10 = 30 pixels)
    /// and the threshold dot size.
    /// </summary>
    private float _rectHeight = 10;
    /// <summary>
    /// Keyed by the ColorValuePair instance, so lookups need the same objects the scale's
    /// ColorValueList holds.
    /// </summary>
    private Dictionary<ColorValuePair, RectangleF> _stopRectangles = new Dictionary<ColorValuePair, RectangleF>();
    private ColorValuePair _hoveredPair;
    private ColorValuePair _selectedPair;
    private PointF _mousePos = PointF.Empty;
    /// <summary>
    /// True from a focused press until release; while it is set and a stop is selected, mouse moves
    /// drag that stop.
    /// </summary>
    private bool _mouseDown;
    private System.ComponentModel.IContainer components;

    #endregion Attributes

    #region Public

    internal ColorScale GetColorScale() {
      return _colorScale;
    }

    /// <summary>
    /// Detaches from the old scale before attaching to the new one, so events from a replaced scale
    /// no longer reach this control. A null value leaves the hover and selection as they were and
    /// skips Render.
    /// </summary>
    internal void SetColorScale(ColorScale value) {
      if (_colorScale != null) {
        _colorScale.ColorMapChanged -= ColorMapChanged;
        _colorScale.ColorMapValuesChanged -= ColorMapValuesChanged;
        _colorScale.MinMaxValuesChanged -= MinMaxValuesChanged;
        _colorScale.ThresholdValuesChanged -= ThresholdValuesChanged;
      }
      _colorScale = value;
      if (_colorScale != null) {
        _colorScale.ColorMapChanged += ColorMapChanged;
        _colorScale.ColorMapValuesChanged += ColorMapValuesChanged;
        _colorScale.MinMaxValuesChanged += MinMaxValuesChanged;
        _colorScale.ThresholdValuesChanged += ThresholdValuesChanged;
        // Clears both selections before Render rebuilds _stopRectangles. OnPaint indexes
        // _stopRectangles by these pairs and would throw for a pair from the old scale.
        SetHoveredPair(null);
        SetSelectedPair(null);
        // Render rebuilds the cache before Invalidate, so the repaint draws the new scale's stops.
        Render();
        Invalidate();
      }
    }

    internal ColorValuePair GetHoveredPair() {
      return _hoveredPair;
    }

    /// <summary>
    /// Raises no event; callers call Invalidate themselves to redraw the hover outline.
    /// </summary>
    private void SetHoveredPair(ColorValuePair value) {
      if (_hoveredPair != value) {
        _hoveredPair = value;
      }
    }

    internal ColorValuePair GetSelectedPair() {
      return _selectedPair;
    }

    /// <summary>
    /// Compares references, so assigning the current pair again raises nothing.
    /// </summary>
    private void SetSelectedPair(ColorValuePair value) {
      if (_selectedPair != value) {
        _selectedPair = value;
        OnSelectedIndexChanged();
      }
    }

    protected override void OnResize(EventArgs e) {
      base.OnResize(e);
      // Example with the designer size 53 x 347: _controlWidth = 25.5, _barWidth = 12.75,
      // _controlTop = 30, _controlHeight = 287, _controlLeft = 1 + 6.375 = 7.375. The bar sits in
      // the left half and the limit labels are centred in the right half.
      _controlWidth = (Width - 2) / 2f;
      _barWidth = _controlWidth / 2f;
      _controlTop = _rectHeight * 3f;
      _controlHeight = Height - 2f * _controlTop;
      _controlLeft = 1f + (_controlWidth - _barWidth) / 2f;
      Render();
    }
    #endregion Public

    #region Private

    /// <summary>
    /// Rebuilds one hit rectangle per stop, centred on its row and _rectHeight tall. Paint and hit
    /// testing read only _stopRectangles, so this must run after any change to the stops, the limits
    /// or the size. The same pair instance listed twice would make Add throw.
    /// </summary>
    private void Render() {
      _stopRectangles.Clear();
      foreach (ColorValuePair cvp in GetColorScale().ColorMap.ColorValueList) {
        // The scale's GetYValue maps the stop value to a scale value, and that value is then
        // mapped to a pixel row.
        float value = ConvertYValueToPositionInPixels(_colorScale.GetYValue(cvp.Value));
        _stopRectangles.Add(cvp, new RectangleF(1, value - _rectHeight / 2, _controlWidth, _rectHeight));
      }
    }

    /// <summary>
    /// Linear inverse of ConvertYValueToPositionInPixels: row _controlTop gives MaxValue and row
    /// _controlTop + _controlHeight gives MinValue. With Max 100, Min 0, top 30 and height 287, row
    /// 173.5 gives (143.5 * -100 / 287) + 100 = 50. The cast to float drops precision before
    /// MaxValue is added.
    /// </summary>
    private double ConvertPositionInPixelsToValue(float position) {
      return (float)((position - _controlTop) * (_colorScale.MinValue - _colorScale.MaxValue) / _controlHeight) + _colorScale.MaxValue;
    }

    /// <summary>
    /// Larger values sit higher. If MinValue equals MaxValue the double division by zero gives an
    /// infinity, or NaN when value also equals MaxValue.
    /// </summary>
    private float ConvertYValueToPositionInPixels(double value) {
      return (float)((value - _colorScale.MaxValue) * _controlHeight / (GetColorScale().MinValue - GetColorScale().MaxValue) + _controlTop);
    }

    /// <summary>
    /// Each layer is painted over the ones before it: the gradient, all stop boxes, the hovered
    /// outline, the selected box, the limit labels and the threshold dots.
    /// </summary>
    protected override void OnPaint(PaintEventArgs e) {
      Graphics g = e.Graphics;

      // Make gradient-backgound
      for (int x = 0; x <= Height; x++) {
        // Draws one line per pixel row from 0 to Height, including the padding rows above
        // _controlTop and below the bar, whose values lie outside Min..Max.
        g.DrawLine(new Pen(GetColorScale().GetColor(ConvertPositionInPixelsToValue(x))), new PointF(_controlLeft, x), new PointF(_controlLeft + _barWidth, x));
      }

      // Draw values
      foreach (KeyValuePair<ColorValuePair, RectangleF> kvp in _stopRectangles) {
        RectangleF rect = kvp.Value;
        g.FillRectangle(new SolidBrush(kvp.Key.Color), rect);
        g.DrawRectangle(new Pen(Color.DarkGray, 1), rect.Left, rect.Top, rect.Width, rect.Height);
      }

      if (GetHoveredPair() != null) {
        // Direct indexing needs the hovered pair to be a key of the current cache, which is why
        // every path that rebuilds for another set of pairs clears it first.
        RectangleF rect = _stopRectangles[_hoveredPair];
        g.DrawRectangle(new Pen(Color.DarkGray, 3), rect.Left, rect.Top, rect.Width, rect.Height);
      }

      if (GetSelectedPair() != null) {
        // The selected box is filled again and outlined last, so it stays visible over the hover
        // outline and any overlapping boxes.
        RectangleF rect = _stopRectangles[GetSelectedPair()];
        g.FillRectangle(new SolidBrush(GetSelectedPair().Color), rect);
        g.DrawRectangle(new Pen(Color.DarkGray, 3), rect.Left, rect.Top, rect.Width, rect.Height);
      }

      // Show limits
      string str = GetColorScale().MaxValue.ToString("0.00");
      var size = g.MeasureString(str, this.Font);
      // The label is centred horizontally in the right half of the control and vertically on the
      // row of its value, which is row 30 for Max in the designer-size example.
      g.DrawString(str, this.Font, new SolidBrush(Color.Black), Width / 2f + (Width / 2f - size.Width) / 2f, ConvertYValueToPositionInPixels(GetColorScale().MaxValue) - size.Height / 2);

      str = GetColorScale().MinValue.ToString("0.00");
      size = g.MeasureString(str, this.Font);
      g.DrawString(str, this.Font, new SolidBrush(Color.Black), Width / 2f + (Width / 2f - size.Width) / 2f, ConvertYValueToPositionInPixels(GetColorScale().MinValue) - size.Height / 2);

      // Each threshold is shown as a dot _rectHeight / 2 = 5 pixels wide, centred on the bar at
      // the threshold's row.
      if (_colorScale.UseThresholds) {
        PointF point = new PointF(_controlLeft + _barWidth / 2, ConvertYValueToPositionInPixels(_colorScale.ThresholdLower));
        g.FillEllipse(new SolidBrush(Color.Black), point.X - _rectHeight / 4, point.Y - _rectHeight / 4, _rectHeight / 2, _rectHeight / 2);
        point = new PointF(_controlLeft + _barWidth / 2, ConvertYValueToPositionInPixels(_colorScale.ThresholdUpper));
        g.FillEllipse(new SolidBrush(Color.Black), point.X - _rectHeight / 4, point.Y - _rectHeight / 4, _rectHeight / 2, _rectHeight / 2);
      }
    }

    protected override void OnMouseMove(MouseEventArgs e) {
      base.OnMouseMove(e);
      if ((_mouseDown) && (GetSelectedPair() != null)) {
        // The first and last entries of ColorValueList are the fixed ends of the map and cannot be
        // dragged.
        if (GetSelectedPair() == _colorScale.ColorMap.ColorValueList[0])
          return;
        if (GetSelectedPair() == _colorScale.ColorMap.ColorValueList[_colorScale.ColorMap.ColorValueList.Count - 1])
          return;
        // The pointer row is turned into a scale value, then into a stop value, and clamped to
        // 0..100. Only the cache is rebuilt here; the stop keeps its place in ColorValueList.
        GetSelectedPair().Value = Math.Min(Math.Max(0, _colorScale.GetColorValueListValueFromYValue(ConvertPositionInPixelsToValue(e.Y))), 100);
        Render();
      } else {
        _mousePos = new PointF(e.X, e.Y);
        SetHoveredPair(null);
        // Hover goes to the first cached rectangle that contains the pointer, or stays null over
        // empty space.
        foreach (KeyValuePair<ColorValuePair, RectangleF> kvp in _stopRectangles) {
          if (kvp.Value.Contains(_mousePos)) {
            SetHoveredPair(kvp.Key);
            break;
          }
        }
      }
      // Repaints after every move, whether dragging or hovering.
      Invalidate();
    }

    /// <summary>
    /// Acts only while focused; the press takes the focus, as a UserControl does on Windows and
    /// Mono's does not. A press over empty space sets the selection to null, and the event is
    /// raised even if the selection did not change.
    /// </summary>
    protected override void OnMouseDown(MouseEventArgs e) {
      base.OnMouseDown(e);
      Focus();
      if (this.Focused) {
        _mousePos = new PointF(e.X, e.Y);
        // The selection comes from the hover state left by the last OnMouseMove, not from a hit
        // test at e.
        _selectedPair = GetHoveredPair();
        _mouseDown = true;
        OnSelectedIndexChanged();
      }
    }

    protected override void OnMouseUp(MouseEventArgs e) {
      base.OnMouseUp(e);
      // Ends any drag, whether or not the press started one.
      _mouseDown = false;
    }

    /// <summary>
    /// Adds a stop at the double-clicked row. The selection is cleared first, so the event also
    /// fires when the click falls outside the limits.
    /// </summary>
    private void ColorScaleControl2_MouseDoubleClick(object sender, MouseEventArgs e) {
      SetSelectedPair(null);
      double value = ConvertPositionInPixelsToValue(e.Y);
      // Rows in the padding map to values beyond MaxValue or MinValue and add nothing.
      if ((value > _colorScale.MaxValue) || (value < _colorScale.MinValue)) {
        return;
      }
      // The new stop takes the color the scale already shows at that row, so adding it leaves the
      // gradient looking the same.
      var color = GetColorScale().GetColor(value);
      var cvp = new ColorValuePair(color, _colorScale.GetColorValueListValueFromYValue(value));
      GetColorScale().ColorMap.Add(cvp);
      // Render must run before SetSelectedPair, because OnPaint looks up the selected pair in the
      // cache.
      Render();
      SetSelectedPair(cvp);
    }

    /// <summary>
    /// KeyDown reaches the control only while it has focus, which OnMouseDown takes.
    /// </summary>
    private void ColorScaleControl2_KeyDown(object sender, KeyEventArgs e) {
      if ((GetSelectedPair() != null) && (e.KeyCode == Keys.Delete)) {
        if (_selectedPair == _colorScale.ColorMap.ColorValueList[0])
          return;
        if (_selectedPair == _colorScale.ColorMap.ColorValueList[_colorScale.ColorMap.ColorValueList.Count - 1])
          return;
        GetColorScale().ColorMap.Remove(GetSelectedPair());
        // The removed pair will not be in the rebuilt cache, so hover and selection are cleared
        // before Render.
        SetHoveredPair(null);
        SetSelectedPair(null);
        Render();
        Invalidate();
      }
    }

    /// <summary>
    /// After a map change the old pairs are no longer keys in _stopRectangles, so the selection is
    /// cleared before Render.
    /// </summary>
    private void ColorMapChanged(object sender, EventArgs e) {
      SetHoveredPair(null);
      SetSelectedPair(null);
      Render();
      Invalidate();
    }

    private void MinMaxValuesChanged(object sender, EventArgs e) {
      // New limits move every stop's row, so all rectangles are rebuilt.
      Render();
      Invalidate();
    }

    private void ColorMapValuesChanged(object sender, EventArgs e) {
      Render();
      Invalidate();
    }

    /// <summary>
    /// The threshold dots are computed in OnPaint and not cached, so a repaint is enough.
    /// </summary>
    private void ThresholdValuesChanged(object sender, EventArgs e) {
      Invalidate();
    }
    #endregion Private

    #region IDisposable
    protected override void Dispose(bool disposing) {
      // The scale may outlive this control, whose handlers would keep it alive.
      if (disposing) {
        SetColorScale(null);
      }
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      this.SuspendLayout();
      // 
      // ColorScaleControl2
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.DoubleBuffered = true;
      this.Margin = new System.Windows.Forms.Padding(10);
      this.Name = "ColorScaleControl2";
      this.Size = new System.Drawing.Size(53, 347);
      this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ColorScaleControl2_KeyDown);
      this.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.ColorScaleControl2_MouseDoubleClick);
      this.ResumeLayout(false);

    }
    #endregion

    #endregion IDisposable
  }
}
