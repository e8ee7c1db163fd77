using System.Drawing;
using System.Drawing.Imaging;

namespace telmeren.Drawing
{
    public static class ImageWaterMark
    {
        public static void Overlay(Image img, Image watermark)
        {
            int percent = 75;
            float ws;
            using Graphics g = Graphics.FromImage(img);
            int nh, nw;

            ws = (float)watermark.Width / (float)watermark.Height;

            float ws2 = (float)img.Width / watermark.Width;
            float ws3 = (float)img.Height / watermark.Height;

            // Which one is smaller
            var scatter = 7f;
            // Comparing the per-axis ratios picks the dimension that gets scaled to a seventh of
            // the image; the other follows from the watermark's aspect ratio.
            if (ws2 > ws3)
            {
                nh = (int)(img.Height / scatter);
                nw = (int)(nh * ws);
            }
            else
            {
                nw = (int)(img.Width / scatter);
                nh = (int)(nw / ws);
            }

            Size newSize = new Size(nw, nh);
            float[][] matrixItems = {
               new float[] {1, 0, 0, 0, 0},
               new float[] {0, 1, 0, 0, 0},
               new float[] {0, 0, 1, 0, 0},
               new float[] {0, 0, 0, (float)percent/100, 0},
               new float[] {0, 0, 0, 0, 1}
            };

            ColorMatrix colorMatrix = new ColorMatrix(matrixItems);

            using ImageAttributes imageAttributes = new ImageAttributes();
            imageAttributes.SetColorMatrix(colorMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);

            // The scaled watermark sits 10 pixels in from the right and bottom edges; e.g. a
            // 700x700 image with a square mark gets a 100x100 box at (590, 590).
            g.DrawImage(watermark, new Rectangle(img.Width - newSize.Width - 10, img.Height - newSize.Height - 10, newSize.Width, newSize.Height), 0, 0, watermark.Width, watermark.Height, GraphicsUnit.Pixel, imageAttributes);
        }

        public static void Overlay(Image img)
        {
            Overlay(img, AppEnv.wtrmk);
        }
    }
}
