/*
 * Unit tests for the colour model. ColorScale maps a number to a colour through a min/max range,
 * optional thresholds and a ColorPalette of colour stops on a 0 to 100 scale, each stop being a
 * ColorValuePair. Each test checks both the computed result and exactly which change events an
 * action raises. Presets are read again in each test because reads of the Default scale and of
 * palette presets are expected to give new objects that can be changed freely.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using telmeren.Drawing;
using Xunit;

public class ColorScaleTests
{
    [Fact]
    public void GetColorFollowsNanThresholdsAndStops()
    {
        // The no-event assignments in EventsFireOnRealChangesOnly show that Default starts at 0 to
        // 100 with thresholds 0 to 100, so the settings below move both the range and the
        // thresholds.
        ColorScale scale = ColorScale.Default;
        scale.MinValue = 100;
        scale.MaxValue = 300;
        scale.ThresholdLower = 150;
        scale.ThresholdUpper = 250;

        Assert.Equal(scale.ColorIsNan, scale.GetColor(double.NaN));
        // 149 and 251 lie just outside the 150 to 250 threshold window but inside the 100 to 300
        // range, so the threshold colour wins over the palette.
        Assert.Equal(scale.ColorOutSideThreshold, scale.GetColor(149));
        Assert.Equal(scale.ColorOutSideThreshold, scale.GetColor(251));
        // 175 is a quarter of the range: half way from white (stop 0) to green (stop 50).
        Assert.Equal(Color.FromArgb(255, 128, 192, 128).ToArgb(), scale.GetColor(150).ToArgb());
        // 200 is the middle of the 100 to 300 range, which lands exactly on the green stop at 50.
        Assert.Equal(Color.Green.ToArgb(), scale.GetColor(200).ToArgb());

        scale.UseThresholds = false;
        // With thresholds off, values outside the range are expected to take the colour of the
        // nearest end stop rather than the threshold colour.
        Assert.Equal(Color.White.ToArgb(), scale.GetColor(-1000).ToArgb());
        Assert.Equal(Color.Blue.ToArgb(), scale.GetColor(1000).ToArgb());
        // 250 is 75 % of the 100 to 300 range, half way from green (0, 128, 0) at stop 50 to blue
        // (0, 0, 255) at stop 100, which gives (0, 64, 128) once 127.5 rounds up.
        Assert.Equal(Color.FromArgb(0, 64, 128).ToArgb(), scale.GetColor(250).ToArgb());
    }

    [Fact]
    public void StopAndScaleValuesConvertBothWays()
    {
        ColorScale scale = ColorScale.Default;
        scale.MinValue = -50;
        scale.MaxValue = 150;

        // GetYValue maps a stop value on the 0 to 100 scale into the user range: -50 + 25 / 100 *
        // 200 = 0. The next line inverts it: (0 + 50) / 200 * 100 = 25.
        Assert.Equal(0, scale.GetYValue(25));
        Assert.Equal(25, scale.GetColorValueListValueFromYValue(0));
        // GetUserValue is expected to agree with GetYValue, here -50 + 0.8 * 200 = 110, and the
        // round trip back must return 80 to ten decimal places.
        Assert.Equal(scale.GetYValue(80), scale.GetUserValue(80));
        Assert.Equal(80, scale.GetColorScaleValueFromUserValue(scale.GetUserValue(80)), 10);
    }

    [Fact]
    public void ValidateValuesMakesTheSettingsConsistent()
    {
        ColorScale scale = ColorScale.Default;
        scale.MinValue = 50;
        scale.MaxValue = 10;
        scale.ThresholdLower = 40;
        scale.ThresholdUpper = 5;
        var events = new List<string>();
        scale.MinMaxValuesChanged += (s, e) => events.Add("range");
        scale.ThresholdValuesChanged += (s, e) => events.Add("thresholds");

        // The range is expected to end up ordered as 10 to 50 and the thresholds as 10 to 40, with
        // each group raising its event once, range first.
        scale.ValidateValues();

        Assert.Equal(new[] { 10.0, 50.0, 10.0, 40.0 }, new[] { scale.MinValue, scale.MaxValue, scale.ThresholdLower, scale.ThresholdUpper });
        Assert.Equal(new[] { "range", "thresholds" }, events);

        // An upper threshold above MaxValue is clamped to it, so 90 becomes 50.
        scale.ThresholdUpper = 90;
        scale.ValidateValues();
        Assert.Equal(50, scale.ThresholdUpper);
        // Once the settings are consistent, validating again must not raise any event.
        events.Clear();
        scale.ValidateValues();
        Assert.Empty(events);
    }

    [Fact]
    public void CopiesAreIndependentAndOnChangedTellsListeners()
    {
        ColorScale original = ColorScale.Ido;
        original.MaxValue = 40;
        original.UseThresholds = false;
        original.ColorIsNan = Color.Pink;
        // The copy constructor must copy the stops themselves, so recolouring the copy's second
        // stop leaves the original's cyan.
        ColorScale copy = new ColorScale(original);
        copy.ColorMap.ColorValueList[1].Color = Color.Black;
        Assert.Equal(Color.Cyan, original.ColorMap.ColorValueList[1].Color);
        Assert.Equal(new object[] { "Ido", 40.0, false, Color.Pink }, new object[] { copy.Name, copy.MaxValue, copy.UseThresholds, copy.ColorIsNan });

        ColorScale target = ColorScale.Default;
        var events = new List<string>();
        target.MinMaxValuesChanged += (s, e) => events.Add("range");
        target.ThresholdValuesChanged += (s, e) => events.Add("thresholds");
        target.UseThresholdChekcedChanged += (s, e) => events.Add("use");
        target.ColorMapChanged += (s, e) => events.Add("map");
        target.ColorMapValuesChanged += (s, e) => events.Add("stops");
        // CopyFrom takes the settings and a copy of the palette without raising anything.
        // OnChanged is the separate step that tells listeners.
        target.CopyFrom(original);
        Assert.Empty(events);
        Assert.NotSame(original.ColorMap, target.ColorMap);
        // MaxValue is now 40 and thresholds are off, so 40 falls on Ido's top stop, which the test
        // expects to be red.
        Assert.Equal(Color.Red.ToArgb(), target.GetColor(40).ToArgb());

        target.OnChanged();
        // Each of the five events fires once. The list is sorted so that only the set is checked,
        // not the order.
        Assert.Equal(new[] { "map", "range", "stops", "thresholds", "use" }, events.OrderBy(x => x));
        events.Clear();
        // After CopyFrom the target listens only to its own palette, so a change to the original's
        // stops reports nothing.
        target.ColorMap.ColorValueList[0].Color = Color.Black;
        original.ColorMap.ColorValueList[0].Color = Color.White;
        Assert.Equal(new[] { "stops" }, events);
    }

    [Fact]
    public void EventsFireOnRealChangesOnly()
    {
        ColorScale scale = ColorScale.Default;
        var events = new List<string>();
        scale.MinMaxValuesChanged += (s, e) => events.Add("range");
        scale.ThresholdValuesChanged += (s, e) => events.Add("thresholds");
        scale.UseThresholdChekcedChanged += (s, e) => events.Add("use");
        scale.ColorMapChanged += (s, e) => events.Add("map");
        scale.ColorMapValuesChanged += (s, e) => events.Add("stops");

        // Each assignment repeats Default's current value, including the palette itself, so no
        // event may fire.
        scale.MinValue = 0;
        scale.MaxValue = 100;
        scale.ThresholdLower = 0;
        scale.ThresholdUpper = 100;
        scale.UseThresholds = true;
        scale.ColorMap = scale.ColorMap;
        Assert.Empty(events);

        ColorPalette old = scale.ColorMap;
        scale.MaxValue = 10;
        scale.ThresholdUpper = 5;
        scale.UseThresholds = false;
        scale.ColorMap = ColorPalette.BlueRedYellow;
        // The replaced palette must no longer be listened to, so only the change to the new
        // palette's stops is reported.
        old.Add(new ColorValuePair(Color.Red, 20));
        scale.ColorMap.Add(new ColorValuePair(Color.Red, 20));
        Assert.Equal(new[] { "range", "thresholds", "use", "map", "stops" }, events);
    }

    [Fact]
    public void PresetsAreNewInstances()
    {
        Assert.Equal(new[] { "Default", "Ido" }, ColorScale.Presets.Select(s => s.Name));
        // Every read of Default builds a new palette.
        Assert.NotSame(ColorScale.Default.ColorMap, ColorScale.Default.ColorMap);
        ColorScale ido = ColorScale.Ido;
        Assert.Equal(new object[] { 0.0, 100.0, 0.0, 100.0, true, "IdoShape" },
            new object[] { ido.MinValue, ido.MaxValue, ido.ThresholdLower, ido.ThresholdUpper, ido.UseThresholds, ido.ColorMap.Name });
    }
}

public class ColorPaletteTests
{
    [Fact]
    public void StopsStayInOrderAndChangesAreTold()
    {
        // Palettes keep their stops sorted by value and report every change, including changes
        // made directly on a stop after it was added.
        ColorPalette palette = ColorPalette.WhiteGreenBlue;
        int changes = 0;
        palette.ValuesChanged += (s, e) => changes++;
        var red = new ColorValuePair(Color.Red, 75);
        var yellow = new ColorValuePair(Color.Yellow, 25);

        palette.Add(red);
        palette.Add(yellow);
        Assert.Equal(new[] { 0.0, 25, 50, 75, 100 }, palette.ColorValueList.Select(p => p.Value));

        // Moving red from 75 to 10 re-sorts the list and keeps the same object.
        red.Value = 10;
        Assert.Same(red, palette.ColorValueList[1]);
        // A stop moved onto another's value stays on its own side of it.
        yellow.Value = 50;
        Assert.Equal(new[] { Color.White, Color.Red, Color.Yellow, Color.Green, Color.Blue }, palette.ColorValueList.Select(p => p.Color));

        red.Color = Color.Pink;
        palette.Remove(red);
        palette.Remove(red);
        // There are six changes: two adds, two value moves, one colour change and one removal.
        // Removing a stop that is already gone is not counted.
        Assert.Equal(6, changes);
        // A removed stop is no longer watched, so changing it afterwards is silent.
        red.Value = 60;
        Assert.Equal(6, changes);
        Assert.Equal(4, palette.ColorValueList.Count);
    }

    [Fact]
    public void CopyHasItsOwnStops()
    {
        ColorPalette original = ColorPalette.BlueRedYellow;
        ColorPalette copy = new ColorPalette(original);
        int changes = 0;
        original.ValuesChanged += (s, e) => changes++;

        // Edits to the copy's stops and list must neither raise the original's event nor alter its
        // values 0, 50 and 100.
        copy.ColorValueList[1].Value = 20;
        copy.Remove(copy.ColorValueList[2]);

        Assert.Equal("BlueRedYellow", copy.Name);
        Assert.Equal(0, changes);
        Assert.Equal(new[] { 0.0, 50, 100 }, original.ColorValueList.Select(p => p.Value));
    }

    [Fact]
    public void PresetsRunFromZeroToHundred()
    {
        Assert.Equal(new[] { "WhiteGreenBlue", "BlueRedYellow", "BlueWhiteGreen", "IdoShape" }, ColorPalette.Presets.Select(p => p.Name));
        Assert.All(ColorPalette.Presets, p =>
        {
            Assert.Equal(0, p.ColorValueList.First().Value);
            Assert.Equal(100, p.ColorValueList.Last().Value);
        });
        // Each read of a preset builds new stops.
        Assert.NotSame(ColorPalette.IdoShape.ColorValueList[0], ColorPalette.IdoShape.ColorValueList[0]);
    }
}

public class ColorValuePairTests
{
    [Fact]
    public void ChangesAreToldAndPairsOrderByValue()
    {
        var pair = new ColorValuePair(Color.Blue, 5);
        var events = new List<string>();
        pair.ColorChanged += (s, e) => events.Add("color");
        pair.ValueChanged += (s, e) => events.Add("value");

        // Assigning the current colour or value raises nothing.
        pair.Color = Color.Blue;
        pair.Value = 5;
        pair.Color = Color.Green;
        pair.Value = 6;

        Assert.Equal(new[] { "color", "value" }, events);
        // Pairs compare by value alone: 6 is below 7 and equal to 6 whatever the colour.
        Assert.True(pair.CompareTo(new ColorValuePair(Color.Red, 7)) < 0);
        Assert.Equal(0, pair.CompareTo(new ColorValuePair(Color.Red, 6)));
    }
}
