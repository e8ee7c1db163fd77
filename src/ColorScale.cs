using System;
using System.Collections.Generic;
using System.Drawing;

namespace telmeren.Drawing
{
    /// <summary>
    /// Value range MinValue..MaxValue mapped onto a palette, with optional thresholds.
    /// </summary>
    public class ColorScale
    {
        /// <summary>
        /// Event handler for a change of the scale.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Event arguments.</param>
        public delegate void ChangedEventHandler(object sender, EventArgs e);

        /// <summary>
        /// Event called when MinValue or MaxValue is changed.
        /// </summary>
        public event ChangedEventHandler MinMaxValuesChanged;
        /// <summary>
        /// Event called when ThresholdLower or ThresholdUpper is changed.
        /// </summary>
        public event ChangedEventHandler ThresholdValuesChanged;
        /// <summary>
        /// Event called when UseThresholds is changed.
        /// </summary>
        public event ChangedEventHandler UseThresholdChekcedChanged;
        /// <summary>
        /// Event called when a stop of ColorMap is added, removed, moved or recoloured.
        /// </summary>
        public event ChangedEventHandler ColorMapValuesChanged;
        /// <summary>
        /// Event called when ColorMap is replaced.
        /// </summary>
        public event ChangedEventHandler ColorMapChanged;

        private double minValue;
        private double maxValue = 100;
        private double thresholdLower;
        private double thresholdUpper = 100;
        private bool useThresholds = true;
        private ColorPalette colorMap;

        /// <summary>
        /// Instantiate a scale over 0..100 with thresholds at both ends.
        /// </summary>
        /// <param name="name">Scale name.</param>
        /// <param name="colorMap">Palette of the scale.</param>
        public ColorScale(string name, ColorPalette colorMap)
        {
            Name = name;
            SetColorMap(colorMap);
        }

        /// <summary>
        /// Instantiate a copy of a scale, with a copy of its ColorMap.
        /// </summary>
        /// <param name="other">Scale to copy.</param>
        public ColorScale(ColorScale other)
        {
            CopyFrom(other);
        }

        public string Name { get; set; }

        public bool UserDefined { get; set; }

        public Color ColorIsNan { get; set; } = Color.Black;

        public Color ColorOutSideThreshold { get; set; } = Color.LightGray;

        public double MinValue
        {
            get { return minValue; }
            set { Set(ref minValue, value, MinMaxValuesChanged); }
        }

        public double MaxValue
        {
            get { return maxValue; }
            set { Set(ref maxValue, value, MinMaxValuesChanged); }
        }

        public double ThresholdLower
        {
            get { return thresholdLower; }
            set { Set(ref thresholdLower, value, ThresholdValuesChanged); }
        }

        public double ThresholdUpper
        {
            get { return thresholdUpper; }
            set { Set(ref thresholdUpper, value, ThresholdValuesChanged); }
        }

        public bool UseThresholds
        {
            get { return useThresholds; }
            set { Set(ref useThresholds, value, UseThresholdChekcedChanged); }
        }

        public ColorPalette ColorMap
        {
            get { return colorMap; }
            set
            {
                if (colorMap != value)
                {
                    SetColorMap(value);
                    Raise(ColorMapChanged);
                }
            }
        }

        /// <summary>
        /// Follows the stops of the new palette only, so edits to a replaced one are not reported.
        /// </summary>
        private void SetColorMap(ColorPalette value)
        {
            if (colorMap != null)
                colorMap.ValuesChanged -= ColorMap_ValuesChanged;
            colorMap = value;
            if (colorMap != null)
                colorMap.ValuesChanged += ColorMap_ValuesChanged;
        }

        private void ColorMap_ValuesChanged(object sender, EventArgs e)
        {
            Raise(ColorMapValuesChanged);
        }

        /// <summary>
        /// Stores a setting and raises its event on a real change only.
        /// </summary>
        private void Set<T>(ref T field, T value, ChangedEventHandler handler)
        {
            if (!EqualityComparer<T>.Default.Equals(field, value))
            {
                field = value;
                Raise(handler);
            }
        }

        private void Raise(ChangedEventHandler handler)
        {
            if (handler != null)
                handler(this, new EventArgs());
        }

        /// <summary>
        /// Raises every change event, so listeners show the scale again, e.g. after CopyFrom.
        /// </summary>
        public void OnChanged()
        {
            Raise(ColorMapChanged);
            Raise(ColorMapValuesChanged);
            Raise(MinMaxValuesChanged);
            Raise(ThresholdValuesChanged);
            Raise(UseThresholdChekcedChanged);
        }

        /// <summary>
        /// Takes every setting of another scale, with a copy of its ColorMap. Raises no event; call
        /// OnChanged afterwards.
        /// </summary>
        /// <param name="other">Scale to copy.</param>
        public void CopyFrom(ColorScale other)
        {
            Name = other.Name;
            UserDefined = other.UserDefined;
            ColorIsNan = other.ColorIsNan;
            ColorOutSideThreshold = other.ColorOutSideThreshold;
            minValue = other.MinValue;
            maxValue = other.MaxValue;
            thresholdLower = other.ThresholdLower;
            thresholdUpper = other.ThresholdUpper;
            useThresholds = other.UseThresholds;
            SetColorMap(new ColorPalette(other.ColorMap));
        }

        /// <summary>
        /// Gets the colour of a value: ColorIsNan for NaN, ColorOutSideThreshold outside the
        /// thresholds when they are used, else the palette colour at the value's place in
        /// MinValue..MaxValue, interpolated between its two neighbouring stops.
        /// </summary>
        /// <param name="value">Scale value.</param>
        /// <returns>Returns the colour.</returns>
        public Color GetColor(double value)
        {
            if (double.IsNaN(value))
                return ColorIsNan;
            if (UseThresholds && (value < ThresholdLower || value > ThresholdUpper))
                return ColorOutSideThreshold;

            double position = GetColorValueListValueFromYValue(value);
            List<ColorValuePair> stops = ColorMap.ColorValueList;
            if (position <= stops[0].Value)
                return stops[0].Color;
            for (int i = 1; i < stops.Count; i++)
            {
                if (position <= stops[i].Value)
                {
                    Color a = stops[i - 1].Color;
                    Color b = stops[i].Color;
                    double f = (position - stops[i - 1].Value) / (stops[i].Value - stops[i - 1].Value);
                    return Color.FromArgb(
                        (int)Math.Round(a.A + (b.A - a.A) * f),
                        (int)Math.Round(a.R + (b.R - a.R) * f),
                        (int)Math.Round(a.G + (b.G - a.G) * f),
                        (int)Math.Round(a.B + (b.B - a.B) * f));
                }
            }
            return stops[stops.Count - 1].Color;
        }

        /// <summary>
        /// Converts a stop value (0..100) to a scale value.
        /// </summary>
        public double GetYValue(double value)
        {
            return MinValue + (MaxValue - MinValue) * value / 100;
        }

        /// <summary>
        /// Converts a scale value to a stop value (0..100).
        /// </summary>
        public double GetColorValueListValueFromYValue(double value)
        {
            return (value - MinValue) * 100 / (MaxValue - MinValue);
        }

        /// <summary>
        /// Same as GetYValue.
        /// </summary>
        public double GetUserValue(double value)
        {
            return GetYValue(value);
        }

        /// <summary>
        /// Same as GetColorValueListValueFromYValue.
        /// </summary>
        public double GetColorScaleValueFromUserValue(double value)
        {
            return GetColorValueListValueFromYValue(value);
        }

        /// <summary>
        /// Makes the settings consistent: MinValue below MaxValue (swapped when reversed), and
        /// ThresholdLower ≤ ThresholdUpper, both inside MinValue..MaxValue.
        /// </summary>
        public void ValidateValues()
        {
            if (minValue > maxValue)
            {
                double min = maxValue;
                maxValue = minValue;
                minValue = min;
                Raise(MinMaxValuesChanged);
            }

            double lower = Math.Min(Math.Max(Math.Min(thresholdLower, thresholdUpper), minValue), maxValue);
            double upper = Math.Min(Math.Max(Math.Max(thresholdLower, thresholdUpper), minValue), maxValue);
            if (lower != thresholdLower || upper != thresholdUpper)
            {
                thresholdLower = lower;
                thresholdUpper = upper;
                Raise(ThresholdValuesChanged);
            }
        }

        #region Presets
        /// <summary>
        /// WhiteGreenBlue over 0..100, thresholds used at both ends.
        /// </summary>
        public static ColorScale Default
        {
            get { return new ColorScale("Default", ColorPalette.WhiteGreenBlue); }
        }

        /// <summary>
        /// IdoShape over 0..100, thresholds used at both ends.
        /// </summary>
        public static ColorScale Ido
        {
            get { return new ColorScale("Ido", ColorPalette.IdoShape); }
        }

        /// <summary>
        /// Both presets, new instances.
        /// </summary>
        public static ColorScale[] Presets
        {
            get { return new[] { Default, Ido }; }
        }
        #endregion
    }
}
