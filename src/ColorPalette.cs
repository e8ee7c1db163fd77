using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace telmeren.Drawing
{
    /// <summary>
    /// Named list of colour stops. Stop values are positions 0..100, in percent of a scale's range.
    /// </summary>
    public class ColorPalette
    {
        /// <summary>
        /// Event handler for a change of the stops.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Event arguments.</param>
        public delegate void ValuesChangedEventHandler(object sender, EventArgs e);

        /// <summary>
        /// Event called when a stop is added, removed, moved or recoloured.
        /// </summary>
        public event ValuesChangedEventHandler ValuesChanged;

        /// <summary>
        /// Instantiate a palette from its stops.
        /// </summary>
        /// <param name="name">Palette name.</param>
        /// <param name="stops">Colour stops, in any order.</param>
        public ColorPalette(string name, params ColorValuePair[] stops)
        {
            Name = name;
            foreach (ColorValuePair stop in stops)
            {
                Add(stop);
            }
        }

        /// <summary>
        /// Instantiate a copy of a palette with new stops, so editing the copy leaves the original.
        /// </summary>
        /// <param name="other">Palette to copy.</param>
        public ColorPalette(ColorPalette other)
            : this(other.Name, other.ColorValueList.Select(p => new ColorValuePair(p.Color, p.Value)).ToArray())
        {
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Gets the stops in ascending value order.
        /// </summary>
        public List<ColorValuePair> ColorValueList { get; } = new List<ColorValuePair>();

        /// <summary>
        /// Adds a stop at its place in the order.
        /// </summary>
        /// <param name="pair">Stop to add.</param>
        public void Add(ColorValuePair pair)
        {
            pair.ValueChanged += Pair_ValueChanged;
            pair.ColorChanged += Pair_ColorChanged;
            ColorValueList.Add(pair);
            Pair_ValueChanged(pair, EventArgs.Empty);
        }

        /// <summary>
        /// Removes a stop.
        /// </summary>
        /// <param name="pair">Stop to remove.</param>
        public void Remove(ColorValuePair pair)
        {
            if (ColorValueList.Remove(pair))
            {
                pair.ValueChanged -= Pair_ValueChanged;
                pair.ColorChanged -= Pair_ColorChanged;
                OnValuesChanged();
            }
        }

        /// <summary>
        /// Calls the values changed events.
        /// </summary>
        protected void OnValuesChanged()
        {
            if (ValuesChanged != null)
                ValuesChanged(this, new EventArgs());
        }

        /// <summary>
        /// Sorts the stops again. OrderBy is stable, so a stop moved onto another's value stays on
        /// its side of it.
        /// </summary>
        private void Pair_ValueChanged(object sender, EventArgs e)
        {
            List<ColorValuePair> sorted = ColorValueList.OrderBy(p => p).ToList();
            ColorValueList.Clear();
            ColorValueList.AddRange(sorted);
            OnValuesChanged();
        }

        private void Pair_ColorChanged(object sender, EventArgs e)
        {
            OnValuesChanged();
        }

        #region Presets
        /// <summary>
        /// White, green, blue.
        /// </summary>
        public static ColorPalette WhiteGreenBlue
        {
            get { return new ColorPalette("WhiteGreenBlue", new ColorValuePair(Color.White, 0), new ColorValuePair(Color.Green, 50), new ColorValuePair(Color.Blue, 100)); }
        }

        /// <summary>
        /// Blue, red, yellow.
        /// </summary>
        public static ColorPalette BlueRedYellow
        {
            get { return new ColorPalette("BlueRedYellow", new ColorValuePair(Color.Blue, 0), new ColorValuePair(Color.Red, 50), new ColorValuePair(Color.Yellow, 100)); }
        }

        /// <summary>
        /// Blue, white, green.
        /// </summary>
        public static ColorPalette BlueWhiteGreen
        {
            get { return new ColorPalette("BlueWhiteGreen", new ColorValuePair(Color.Blue, 0), new ColorValuePair(Color.White, 50), new ColorValuePair(Color.Green, 100)); }
        }

        /// <summary>
        /// Blue through cyan, lime and yellow to red.
        /// </summary>
        public static ColorPalette IdoShape
        {
            get { return new ColorPalette("IdoShape", new ColorValuePair(Color.Blue, 0), new ColorValuePair(Color.Cyan, 25), new ColorValuePair(Color.Lime, 50), new ColorValuePair(Color.Yellow, 75), new ColorValuePair(Color.Red, 100)); }
        }

        /// <summary>
        /// All four presets, new instances.
        /// </summary>
        public static ColorPalette[] Presets
        {
            get { return new[] { WhiteGreenBlue, BlueRedYellow, BlueWhiteGreen, IdoShape }; }
        }
        #endregion
    }
}
