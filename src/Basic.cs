/*
 * Declares a blue-green-red byte pixel and a two-value threshold mode.
 */
namespace telmeren.Drawing
{
    public struct PixelData
    {
        public byte blue;
        public byte green;
        public byte red;
    }

    public enum ThresholdType
    {
        Absolute = 0,
        Relative = 1
    }
}
