/*
 * Panel that paints one ColorPalette as a left-to-right gradient, with the palette name in upper
 * case centred on a half-transparent white box. The palette comes from the constructor or the
 * ColorPalette property, whose setter repaints. All drawing happens in the Paint handler that
 * InitializeComponent attaches. _canEdit would switch the label to "EDIT", but each shown path
 * sets it false.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace telmeren.Drawing.ColorScaleEditor
{
  public class ColorPalettePanel : Panel
  {
    #region Constructors

    /// <summary>
    /// Parameterless form, defaulting to the WhiteGreenBlue palette.
    /// </summary>
    public ColorPalettePanel()
      : this(ColorPalette.WhiteGreenBlue) {
    }

    internal ColorPalettePanel(ColorPalette palette) {
      _colorPalette = palette;
      InitializeComponent();
      _canEdit = false;
    }
    #endregion Constructors

    #region Atributes

    private bool _canEdit;
    private ColorPalette _colorPalette;
    private System.ComponentModel.IContainer components;

    #endregion Atributes

    #region Public

    public ColorPalette ColorPalette {
      get {
        return _colorPalette;
      }
      set {
        _colorPalette = value;
        _canEdit = false;
        Invalidate();
      }
    }
    #endregion Public

    #region Private

    private void ColorPalettePanel_Paint(object sender, PaintEventArgs e) {
      // With no palette only the default background shows.
      if (_colorPalette == null) {
        return;
      }
      using var linGrBrush = new LinearGradientBrush(ClientRectangle, Color.Black, Color.Black, -0.0f, false);
      var blend = new ColorBlend();
      float[] posArray;
      posArray = new Single[_colorPalette.ColorValueList.Count];
      var colorArray = new Color[posArray.Length];
      for (int i = 0; i < _colorPalette.ColorValueList.Count; i++) {
        // Same mapping as the combo box: a stop value of 0..100 becomes a blend position of 0..1,
        // which must start at 0 and end at 1.
        posArray[i] = (float)_colorPalette.ColorValueList[i].Value / 100;
        colorArray[i] = _colorPalette.ColorValueList[i].Color;
      }
      blend.Positions = posArray;
      blend.Colors = colorArray;
      linGrBrush.InterpolationColors = blend;

      RectangleF rect = ClientRectangle;
      float offSet = 1F;
      // Insets the gradient by 1 pixel on each side; a 200 x 27 client area is filled as 198 x 25
      // starting at (1, 1).
      rect.Inflate(-offSet, -offSet);
      e.Graphics.FillRectangle(linGrBrush, offSet, offSet, rect.Width, rect.Height);

      string str;
      SizeF sizeStr;
      str = _canEdit ? "EDIT" : _colorPalette.Name.ToUpper();
      sizeStr = e.Graphics.MeasureString(str, this.Font);
      var point = new PointF((Width - sizeStr.Width) / 2, (Height - sizeStr.Height) / 2);
      var backgroundRect = new RectangleF(point, sizeStr);
      backgroundRect.Inflate(1, 1);
      // Inflate grows the box by 1 on every side and Offset then shifts it by -1, so it reaches 2
      // pixels left of and above the text and ends flush with its right and bottom edges.
      backgroundRect.Offset(-1, -1);
      // Alpha 125 out of 255 lets roughly half of the gradient show through behind the label.
      using var backgroundBrush = new SolidBrush(Color.FromArgb(125, Color.White));
      e.Graphics.FillRectangle(backgroundBrush, backgroundRect);
      e.Graphics.DrawString(str, this.Font, Brushes.Black, point.X, point.Y);
    }
    #endregion Private

    #region IDisposable
    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
    #region Component Designer generated code

    private void InitializeComponent() {
      this.SuspendLayout();
      // 
      // ColorPalettePanel
      // 
      this.Font = new System.Drawing.Font("Segoe UI", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.Margin = new System.Windows.Forms.Padding(1);
      this.Size = new System.Drawing.Size(200, 27);
      this.Paint += new System.Windows.Forms.PaintEventHandler(this.ColorPalettePanel_Paint);
      this.ResumeLayout(false);
    }
    #endregion

    #endregion IDisposable
  }
}
