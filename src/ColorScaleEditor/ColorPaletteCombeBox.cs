/*
 * Drop-down list whose items are ColorPalette objects, each drawn as a horizontal gradient with
 * the palette name on top. InitializeComponent switches to owner drawing, so the DrawItem handler
 * hooked in the constructor paints every item.
 */
#region Using

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

#endregion Using

namespace telmeren.Drawing.ColorScaleEditor
{
  public class ColorPaletteCombeBox : ComboBox
  {
    #region Constructors
    public ColorPaletteCombeBox()
      : base() {
      InitializeComponent();
      this.DrawItem += comboColorPalettes_DrawItem;
    }
    #endregion Constructors

    #region Atributes

    private System.ComponentModel.IContainer components;

    #endregion Atributes

    #region Private
    private void comboColorPalettes_DrawItem(object sender, DrawItemEventArgs e) {
      Graphics g = e.Graphics;
      Rectangle r = e.Bounds;
      // Index -1 happens when there is no item to draw; nothing is painted then, not even a
      // background.
      if (e.Index >= 0) {
        var palette = (ColorPalette)Items[e.Index];

        // The brush spans the whole ClientRectangle rather than the item bounds, so each item
        // shows its slice of a gradient laid left to right across the control. The black end
        // colors are replaced by the blend set below.
        using var linGrBrush = new LinearGradientBrush(ClientRectangle, Color.Black, Color.Black, 0f, false);
        var blend = new ColorBlend();
        float[] posArray;
        posArray = new Single[palette.ColorValueList.Count];
        var colorArray = new Color[posArray.Length];
        for (int i = 0; i < palette.ColorValueList.Count; i++) {
          // Stop values on 0..100 become blend positions on 0..1, for example 50 becomes 0.5. GDI+
          // throws ArgumentException when the positions do not start at 0 and end at 1, so the
          // palette must run from 0 to 100.
          posArray[i] = (float)palette.ColorValueList[i].Value / 100;
          colorArray[i] = palette.ColorValueList[i].Color;
        }
        blend.Positions = posArray;
        blend.Colors = colorArray;
        linGrBrush.InterpolationColors = blend;

        g.FillRectangle(linGrBrush, r);
        // Print text

        g.DrawString(palette.Name, this.Font, Brushes.Black, r.X, r.Top);
      }
    }
    #endregion Private

    #region IDisposable
    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region  Component Designer generated code

    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      this.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
      this.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
    }

    #endregion

    #endregion IDisposable
  }
}
