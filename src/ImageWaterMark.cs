/*
 * Draws a watermark onto an image in place: the watermark keeps its aspect ratio, is scaled to one
 * seventh of the image's height or width, faded to 75 percent opacity and placed 10 pixels in from
 * the bottom-right corner. The one-argument overload uses AppEnv.wtrmk as the watermark.
 */
using System.Drawing;
using System.Drawing.Imaging;

namespace telmeren.Drawing
{
    public static class ImageWaterMark
    {
        public static void Overlay(Image img, Image watermark)
        {
            int percent = 75;
            float aspectRatio;
            using Graphics g = Graphics.FromImage(img);
            int newHeight, newWidth;

            aspectRatio = (float)watermark.Width / watermark.Height;

            float widthRatio = (float)img.Width / watermark.Width;
            float heightRatio = (float)img.Height / watermark.Height;

            // Which one is smaller
            var divisor = 7f;
            // The image is relatively wider than the watermark, so height sets the size: a
            // 1400x700 image and a 200x200 watermark give ratios 7 and 3.5, so newHeight is 100
            // and newWidth 100.
            if (widthRatio > heightRatio)
            {
                newHeight = (int)(img.Height / divisor);
                newWidth = (int)(newHeight * aspectRatio);
            }
            else
            {
                newWidth = (int)(img.Width / divisor);
                newHeight = (int)(newWidth / aspectRatio);
            }

            Size newSize = new Size(newWidth, newHeight);
            // An identity matrix except the fourth row, which multiplies alpha by percent/100
            // (0.75) to fade the watermark.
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

            g.DrawImage(watermark, new Rectangle(img.Width - newSize.Width - 10, img.Height - newSize.Height - 10, newSize.Width, newSize.Height), 0, 0, watermark.Width, watermark.Height, GraphicsUnit.Pixel, imageAttributes);
        }

        public static void Overlay(Image img)
        {
            Overlay(img, AppEnv.wtrmk);
        }
    }
}
