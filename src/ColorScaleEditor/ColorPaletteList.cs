/*
 * Shows a vertical stack of ColorPalettePanel controls that follows a BindingList of palettes. The
 * list's ListChanged handler adds, removes or rebuilds panels so that Controls tracks Items.
 * Clicking a panel records its palette as selected and raises SelectedIndexChanged. The
 * constructor hooks ListChanged before adding four built-in palettes, so each of them gets a
 * panel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;

namespace telmeren.Drawing.ColorScaleEditor
{
  public partial class ColorPaletteList : UserControl
  {
    #region Constructors

    public ColorPaletteList() {
      InitializeComponent();

      // Must be attached before the Adds below, or the four palettes would have no panels.
      _colorPalettes.ListChanged += ColorPalettes_ListChanged;
      Items.Add(ColorPalette.WhiteGreenBlue);
      Items.Add(ColorPalette.BlueRedYellow);
      Items.Add(ColorPalette.BlueWhiteGreen);
      Items.Add(ColorPalette.IdoShape);
    }
    #endregion Constructors

    #region Events

    /// <summary>
    /// Raised on every panel click, including a second click on the same palette.
    /// </summary>
    public event SelectedIndexChangedDelegate SelectedIndexChanged;

    public delegate void SelectedIndexChangedDelegate(object sender, EventArgs e);

    private void OnSelectedIndexChanged() {
      if (SelectedIndexChanged != null) {
        SelectedIndexChanged.Invoke(this, EventArgs.Empty);
      }
    }

    #endregion Events

    #region Atributes

    /// <summary>
    /// Null until a panel is clicked; set only by Panel_Click.
    /// </summary>
    private ColorPalette _selectedPalette;
    private BindingList<ColorPalette> _colorPalettes = new BindingList<ColorPalette>();
    private System.ComponentModel.IContainer components;

    #endregion Atributes

    #region Public

    internal ColorPalette GetSelectedPalette() {
      return _selectedPalette;
    }

    private void SetSelectedPalette(ColorPalette value) {
      _selectedPalette = value;
    }

    /// <summary>
    /// The live list; adding to it or removing from it changes the panels through ListChanged.
    /// </summary>
    public BindingList<ColorPalette> Items {
      get {
        return _colorPalettes;
      }
      private set {
        _colorPalettes = value;
      }
    }
    #endregion Public

    #region Private

    private void ColorPalettes_ListChanged(object sender, ListChangedEventArgs e) {
      BindingList<ColorPalette> list = sender as BindingList<ColorPalette>;
      ColorPalette colorPalette = null;
      // Other change types, such as ItemChanged or ItemMoved, leave the panels as they are.
      switch (e.ListChangedType) {
        case ListChangedType.ItemAdded:
          colorPalette = list[e.NewIndex];
          var panel = new ColorPalettePanel(colorPalette);
          panel.Dock = DockStyle.Top;
          Controls.Add(panel);
          // Setting the child index to the list index keeps the order of Controls the same as
          // Items, and that order decides how the top-docked panels stack.
          Controls.SetChildIndex(panel, e.NewIndex);
          panel.Click += Panel_Click; 
          break;
        case ListChangedType.ItemDeleted:
          // After a removal the item is no longer in the list, so panels are matched by whether
          // their palette is still present. The copy made by ToList keeps the loop off Controls
          // while it changes. If the same palette is listed twice, removing one entry removes no
          // panel.
          foreach (ColorPalettePanel p in Controls.OfType<ColorPalettePanel>().ToList()) {
            if (!list.Contains(p.ColorPalette)) {
              Controls.Remove(p);
              p.Dispose();
            }
          }
          break;
        case ListChangedType.Reset:
          // Removes and disposes every child control, panels included, then makes a panel for
          // each palette the list still holds.
          foreach (Control c in Controls.Cast<Control>().ToList()) {
            c.Dispose();
          }
          Controls.Clear();
          for (int i = 0; i < list.Count; i++) {
            // Replays ItemAdded for each index, so rebuilt panels are set up the same way as added
            // ones.
            ColorPalettes_ListChanged(sender, new ListChangedEventArgs(ListChangedType.ItemAdded, i));
          }
          break;
      }
    }

    /// <summary>
    /// The clicked panel's palette becomes the selected one.
    /// </summary>
    private void Panel_Click(object sender, EventArgs e) {
      // The cast holds because Panel_Click is attached only to ColorPalettePanel instances.
      SetSelectedPalette(((ColorPalettePanel)sender).ColorPalette);
      OnSelectedIndexChanged();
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

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      this.SuspendLayout();
      // 
      // ColorPaletteList
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.AutoScroll = true;
      this.Name = "ColorPaletteList";
      this.Size = new System.Drawing.Size(188, 226);
      this.ResumeLayout(false);

    }

    #endregion

    #endregion IDisposable
  }
}
