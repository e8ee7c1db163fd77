using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace telmeren.Drawing
{
    /// <summary>
    /// Threshold icon used in the 1D slicing tool for x and y positions.
    /// </summary>
    public class Threshold : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Event handler for a value change.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        public delegate void ValueChangedEventHandler(object sender, EventArgs e);

        /// <summary>
        /// Determines if the threshold is updating itself and to not call its parent's update function.
        /// </summary>
        public bool IsUpdating;
        /// <summary>
        /// Upper limit of the corresponding color.
        /// </summary>
        private double colorUpperValue;
        /// <summary>
        /// Lower limit of the corresponding color.
        /// </summary>
        private double colorLowerValue;
        /// <summary>
        /// Determines if the threshold can be moved.
        /// </summary>
        private bool locked;
        /// <summary>
        /// Called when the value has been changed.
        /// </summary>
        private ValueChangedEventHandler ValueChangedEvent;
        /// <summary>
        /// Current threshold value.
        /// </summary>
        private double value;
        /// <summary>
        /// Minimum value the threshold value can be.
        /// </summary>
        private double minValue;
        /// <summary>
        /// Maximum value the threshold value can be.
        /// </summary>
        private double maxValue;
        /// <summary>
        /// Determine how the slicing threshold value should behave.
        /// </summary>
        private ThresholdType type;
        /// <summary>
        /// Determines if the threshold is currently move using the mouse.
        /// </summary>
        public bool isMouseDown;
        /// <summary>
        /// Last mouse location.
        /// </summary>
        private System.Drawing.Point lastLocation;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Ccontext menu strip.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        /// <summary>
        /// Menu item to toggle the lock.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem lockToolStripMenuItem;
        /// <summary>
        /// Toolstrip combo box used to select the slicing type.
        /// </summary>
        private ToolStripComboBox typeToolStripComboBox;

        /// <summary>
        /// Instantiates a new threshold icon.
        /// </summary>
        public Threshold()
        {
            // Must come first, because the combo box used below is created here.
            InitializeComponent();

            // MinValue and MaxValue are both 0 at this point, so this clamps to 0. It raises
            // ValueChanged before anyone can subscribe.
            Value = 0;
            Locked = false;
            typeToolStripComboBox.Items.AddRange(Enum.GetNames(typeof(ThresholdType)));
            // Type is still its default, the enum's zero member.
            typeToolStripComboBox.Text = Type.ToString();
        }

        #region Upper and Lower Value
        /// <summary>
        /// Gets or sets the upper color limit.
        /// </summary>
        public double ColorUpperValue
        {
            get { return colorUpperValue; }
            set
            {
                // The percentage is read before the limit changes. In Relative mode the value then
                // keeps its position in the new range. E.g. lower 0, upper 100, value 25 is 25%;
                // raising upper to 200 moves the value to 50.
                double percentage = Percentage;
                colorUpperValue = value;
                
                if (Type == ThresholdType.Relative)
                    Percentage = percentage;
            }
        }

        /// <summary>
        /// Gets or sets the lower color limit.
        /// </summary>
        public double ColorLowerValue
        {
            get { return colorLowerValue; }
            set
            {
                // Same as the upper limit: in Relative mode the old percentage is reapplied
                // against the new range.
                double percentage = Percentage;
                colorLowerValue = value;

                if (Type == ThresholdType.Relative)
                    Percentage = percentage;
            }
        }
        #endregion

        /// <summary>
        /// Gets or sets the lock mode.
        /// </summary>
        public bool Locked
        {
            get { return locked; }
            // Only checked when a drag starts. A drag already under way continues, and Value can
            // still be set from code.
            set { locked = value; }
        }

        #region Events

        /// <summary>
        /// Event that is fired when the value is changed.
        /// </summary>
        public event ValueChangedEventHandler ValueChanged
        {
            add { ValueChangedEvent = (ValueChangedEventHandler)System.Delegate.Combine(ValueChangedEvent, value); }
            remove { ValueChangedEvent = (ValueChangedEventHandler)System.Delegate.Remove(ValueChangedEvent, value); }
        }

        /// <summary>
        /// Calls the value changed event.
        /// </summary>
        protected void OnValueChanged()
        {
            if (ValueChangedEvent != null)
                ValueChangedEvent(this, new EventArgs());
        }
        #endregion

        #region Values
        /// <summary>
        /// Gets or sets the threshold value.
        /// </summary>
        public double Value
        {
            get { return value; }
            set
            {
                // The value is stored first and then clamped, minimum before maximum. If MinValue
                // is above MaxValue the result is MaxValue, e.g. min 5, max 3, value 4 gives 3.
                this.value = value;
                
                if (Value < MinValue)
                    this.value = MinValue;
                if (Value > MaxValue)
                    this.value = MaxValue;

                // IsUpdating silences the event but the value still changes. The event also fires
                // when the value is unchanged.
                if (!IsUpdating) OnValueChanged();
            }
        }

        /// <summary>
        /// Gets or sets the minimum value the threshold can be.
        /// </summary>
        public double MinValue
        {
            get { return minValue; }
            set
            {
                minValue = value;  
                // Only acts when the value now falls below the new minimum. Relative mode
                // reassigns the current percentage, which goes back through Value and its clamp.
                // Any other mode clamps directly.
                if (Value < minValue)
                    if (Type == ThresholdType.Relative)
                        Percentage = Percentage;
                    else
                        Value = MinValue;
            }
        }

        /// <summary>
        /// Gets or sets the maximum value the threshold can be.
        /// </summary>
        public double MaxValue
        {
            get { return maxValue; }
            set
            {
                maxValue = value;
                // Mirrors MinValue for a value now above the new maximum.
                if (Value > maxValue)
                    if (Type == ThresholdType.Relative)
                        Percentage = Percentage;
                    else
                        Value = maxValue;
            }
        }

        /// <summary>
        /// Gets or sets the threshold type.
        /// </summary>
        public ThresholdType Type
        {
            get { return type; }
            // Changing the type leaves Value as it is. It affects Text, so the icon is repainted,
            // and how later limit changes are applied.
            set { type = value; Invalidate(); }
        }
        #endregion

        #region Percentage
        /// <summary>
        /// Gets or sets the threshold value as a percentage of its real value between its color values.
        /// </summary>
        public double Percentage
        {
            // E.g. lower 10, upper 20, value 15 gives 50. With equal limits this is a double
            // division by zero, giving infinity or NaN rather than an exception.
            get { return ((Value - ColorLowerValue) / (ColorUpperValue - ColorLowerValue)) * 100; }
            set
            {
                // The percentage is clamped to 0–100 before converting. E.g. lower 10, upper 20:
                // 150 becomes 100, giving 20. Value then clamps to MinValue/MaxValue as well.
                if (value > 100)
                    value = 100;
                if (value < 0)
                    value = 0;
                
                Value = ((ColorUpperValue - ColorLowerValue) * value) / 100 + ColorLowerValue;
            }
        }
        #endregion

        /// <summary>
        /// Value to be shown on the icon.
        /// </summary>
        public string Text
        {
            get
            {
                // "F" gives two decimals in the current culture, e.g. 3.14159 shows "3.14" and
                // 12.5 percent shows "12.50%". Types other than these two show nothing.
                if (Type == default(ThresholdType))
                    return Value.ToString("F");
                if (Type == ThresholdType.Relative)
                    return Percentage.ToString("F") + "%";
                return string.Empty;
            }
        }

        /// <summary>
        /// Performs the paint call. Draws the icon.
        /// </summary>
        /// <param name="e">Paint event arguments.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            var g = e.Graphics;
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            // Define the arrows
            g.FillPolygon(Brushes.Black, new System.Drawing.Point[] { 
                        new Point(0, 0),
                        new Point(10, Height / 2),
                        new Point(0, Height)
                    });

            // Each arrow is 10 pixels wide at opposite edges; the ellipse fills the space between
            // them.
            g.FillPolygon(Brushes.Black, new Point[] {
                        new Point(Width - 10, Height / 2),
                        new Point(Width, 0),
                        new Point(Width, Height)
                    });

            // Define the text and font
            using var font =  new Font(Parent.Font.FontFamily, Parent.Font.Size * 0.8F);
            // The font is 80% of the parent's size, so a Parent is needed whenever this paints.
            // The measured size centres the text, raised 1 pixel and never above the top.
            System.Drawing.SizeF textSize = g.MeasureString(Text, font);

            // Draw the icon elipse
            g.FillEllipse(
                Brushes.LightGray, new RectangleF(10, 0, Width - 20, Height));

            // Draw the icon value
            g.DrawString(
                Text, font, Brushes.Black, new PointF((Width - textSize.Width) / 2, Math.Max(0, (Height - textSize.Height) / 2 - 1)));
        }
        #region Events

        /// <summary>
        /// Called when a mouse button is pressed over the icon. Used to move the icon around.
        /// </summary>
        /// <param name="sender">Continue this event.</param>
        /// <param name="e">Mouse event arguments.</param>
        void Threshold_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (Locked)
                return;

            isMouseDown = true;
            // Only the vertical position changes while dragging. The control moves with the
            // pointer, so the pointer stays at the same client point and lastLocation is not
            // refreshed.
            lastLocation = e.Location;
        }

        /// <summary>
        /// Called when the mouse is moved while the icon is being clicked. Used to move the icon around.
        /// </summary>
        /// <param name="sender">Continue the event.</param>
        /// <param name="e">Mouse event arguments.</param>
        void Threshold_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (!isMouseDown)
                return;

            int y = this.lastLocation.Y;
            int tempY = e.Location.Y;

            // Positive when the pointer moved up, since screen y grows downward.
            int changeRY = y - tempY;

            // Within 0.01 of MaxValue upward moves are ignored, and within 0.01 of MinValue
            // downward ones. Moving the control does not change Value here.
            if (Value > MaxValue - 0.01 && changeRY > 0)
                return;

            if (Value < MinValue + 0.01 && changeRY < 0)
                return;

            int x = Location.X;
            y = Location.Y - changeRY;

            this.Location = new System.Drawing.Point(x, y);
        }

        /// <summary>
        /// Called when a mouse button is released during a mouse down event. Used to move the icon around.
        /// </summary>
        /// <param name="sender">Continue the event.</param>
        /// <param name="e">Mouse event arguments.</param>
        void Threshold_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Ends the drag whether or not the control is locked.
            isMouseDown = false;

            Invalidate();
        }

        /// <summary>
        /// Lock context menu, check lock menu options.
        /// </summary>
        /// <param name="sender">Object calling this event.</param>
        /// <param name="e">Event arguments.</param>
        private void LockToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            Locked = lockToolStripMenuItem.Checked;
        }

        /// <summary>
        /// Lock context menu, click (inverse of check changed).
        /// </summary>
        /// <param name="sender">Object calling this event.</param>
        /// <param name="e">Event arguments.</param>
        private void LockToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Toggling Checked raises CheckedChanged, which updates Locked.
            lockToolStripMenuItem.Checked = !lockToolStripMenuItem.Checked;
        }

        /// <summary>
        /// Called when a new type is selected from the combo box context menu.
        /// </summary>
        /// <param name="sender">Object calling this event.</param>
        /// <param name="e">Event arguments.</param>
        private void TypeToolStripComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Enum.Parse throws on text that is not a member name. The items come from
            // Enum.GetNames, so a listed selection always parses.
            Type = (ThresholdType)Enum.Parse(typeof(ThresholdType), typeToolStripComboBox.Text);
        }

        /// <summary>
        /// Called when the mouse is clicked on the icon.
        /// </summary>
        /// <param name="sender">Object calling this event.</param>
        /// <param name="e">Event arguments.</param>
        void Threshold_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip();
            this.lockToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.typeToolStripComboBox = new System.Windows.Forms.ToolStripComboBox();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lockToolStripMenuItem,
            this.typeToolStripComboBox});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(182, 53);
            // 
            // lockToolStripMenuItem
            // 
            this.lockToolStripMenuItem.Name = "lockToolStripMenuItem";
            this.lockToolStripMenuItem.Size = new System.Drawing.Size(181, 22);
            this.lockToolStripMenuItem.Text = "Lock";
            this.lockToolStripMenuItem.CheckedChanged += new System.EventHandler(this.LockToolStripMenuItem_CheckedChanged);
            this.lockToolStripMenuItem.Click += new System.EventHandler(this.LockToolStripMenuItem_Click);
            // 
            // typeToolStripComboBox
            // 
            this.typeToolStripComboBox.Name = "typeToolStripComboBox";
            this.typeToolStripComboBox.Size = new System.Drawing.Size(121, 23);
            this.typeToolStripComboBox.SelectedIndexChanged += new System.EventHandler(this.TypeToolStripComboBox_SelectedIndexChanged);
            // 
            // Threshold
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.DoubleBuffered = true;
            this.ContextMenuStrip = this.contextMenuStrip1;
            this.Name = "Threshold";
            this.Size = new System.Drawing.Size(138, 29);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.Threshold_MouseClick);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Threshold_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Threshold_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Threshold_MouseUp);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
