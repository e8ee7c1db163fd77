using System.Drawing;

namespace telmeren.Drawing
{
    /// <summary>
    /// Application resources.
    /// </summary>
    public static class AppEnv
    {
        /// <summary>
        /// Watermark image, embedded in the library as wtrmk.png.
        /// </summary>
        public static Image wtrmk = Image.FromStream(typeof(AppEnv).Assembly.GetManifestResourceStream("telmeren.Drawing.wtrmk.png"));
    }
}
