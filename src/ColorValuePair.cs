using System;

namespace telmeren.Drawing
{
    /// <summary>
    /// Value and color pair.
    /// </summary>
    public class ColorValuePair : IComparable<ColorValuePair>
    {
        /// <summary>
        /// Event handler for the changing of a color pair color.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Event arguments.</param>
        public delegate void ColorChangedEventHandler(object sender, EventArgs e);

        /// <summary>
        /// Event handler for the changing of a color pair value.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Event arguments.</param>
        public delegate void ValueChangedEventHandler(object sender, EventArgs e);


        /// <summary>
        /// Event called when the color is changed.
        /// </summary>
        private ColorChangedEventHandler ColorChangedEvent;
        /// <summary>
        /// Event called when the value is changed.
        /// </summary>
        private ValueChangedEventHandler ValueChangedEvent;

        /// <summary>
        /// Value color.
        /// </summary>
        private System.Drawing.Color color = System.Drawing.Color.Red;
        /// <summary>
        /// Value.
        /// </summary>
        private double value;

        /// <summary>
        /// Instantiate a color value pair using default settings.
        /// </summary>
        public ColorValuePair()
        {
        }

        /// <summary>
        /// Instantiate a color value pair.
        /// </summary>
        /// <param name="color">Pair color.</param>
        /// <param name="value">Pair value.</param>
        public ColorValuePair(System.Drawing.Color color, double value)
        {
            // Assigning through the properties raises the change events, but no handler can be
            // attached yet. Color starts as Red and value as 0, so passing those leaves them
            // unchanged.
            Color = color;
            Value = value;
        }

        #region Colors

        /// <summary>
        /// Add or remove a handler for changing colors.
        /// </summary>
        public event ColorChangedEventHandler ColorChanged
        {
            // Delegate.Combine with a null field returns the new handler alone. Removing the last
            // handler sets the field back to null.
            add { ColorChangedEvent = (ColorChangedEventHandler)System.Delegate.Combine(ColorChangedEvent, value); }
            remove { ColorChangedEvent = (ColorChangedEventHandler)System.Delegate.Remove(ColorChangedEvent, value); }
        }

        /// <summary>
        /// Calls the color changed events.
        /// </summary>
        protected void OnColorChanged()
        {
            // A null field means no handler is attached.
            if (ColorChangedEvent != null)
                ColorChangedEvent(this, new EventArgs());
        }

        /// <summary>
        /// Gets or sets the color.
        /// </summary>
        public System.Drawing.Color Color
        {
            get { return color; }
            set
            {
                // The event fires only on a real change. Color equality also compares the name, so
                // Color.Red and an unnamed colour with the same ARGB count as different.
                if (color != value)
                {
                    color = value;
                    OnColorChanged();
                }
            }
        }
        #endregion
        #region Value

        /// <summary>
        /// Add or remove a handler for changing values.
        /// </summary>
        public event ValueChangedEventHandler ValueChanged
        {
            add { ValueChangedEvent = (ValueChangedEventHandler)System.Delegate.Combine(ValueChangedEvent, value); }
            remove { ValueChangedEvent = (ValueChangedEventHandler)System.Delegate.Remove(ValueChangedEvent, value); }
        }

        /// <summary>
        /// Calls the value changed events.
        /// </summary>
        protected void OnValueChanged()
        {
            if (ValueChangedEvent != null)
                ValueChangedEvent(this, new EventArgs());
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public double Value
        {
            get { return value; }
            set
            {
                // NaN never equals itself, so assigning NaN raises ValueChanged every time, even
                // when the value is already NaN.
                if (this.value != value)
                {
                    this.value = value;
                    OnValueChanged();
                }
            }
        }
        #endregion

        #region System Methods
        /// <summary>
        /// Compares this color value pair with another color value pair.
        /// </summary>
        /// <param name="other">Other color value pair to compare to.</param>
        /// <returns>Returns 1 if the other is greater, 0 if they're the same and -1 if this is greater.</returns>
        public int CompareTo(ColorValuePair other)
        {
            // Only Value is compared and the colour is ignored, so a sorted list is ordered by
            // ascending value and equal values compare as 0. A null other throws.
            return Value.CompareTo(other.Value);
        }

        /// <summary>
        /// Converts the color value pair to a string.
        /// </summary>
        /// <returns>Returns a string.</returns>
        public override string ToString()
        {
            // The number uses the current culture, e.g. 0.5 with Red gives "0.5:Red" where the
            // decimal separator is a dot.
            return value + ":" + color.Name;
        }
        #endregion
    }
}
