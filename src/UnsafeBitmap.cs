using System;

namespace telmeren.Drawing
{
    /// <summary>
    /// Call LockBitmap before GetPixel, SetPixel or PixelAt, and UnlockBitmap afterwards. Pointers
    /// are invalid once unlocked.
    /// </summary>
    public unsafe class UnsafeBitmap
    {
        private System.Drawing.Bitmap _bitmap = null;

        private int _bytesPerRow;
        private System.Drawing.Imaging.BitmapData _bitmapData = null;
        private unsafe Byte* _pBase = null;

        public unsafe UnsafeBitmap(System.Drawing.Bitmap bitmap)
        {
            // Works on a copy, so the caller's bitmap is never locked or written.
            _bitmap = new System.Drawing.Bitmap(bitmap);
        }

        public unsafe UnsafeBitmap(int width, int height)
        {
            _bitmap = new System.Drawing.Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
        }

        public void Dispose()
        {
            _bitmap.Dispose();
        }

        /// <summary>
        /// Gets the bitmap.
        /// </summary>
        /// <value>The bitmap.</value>
        public System.Drawing.Bitmap Bitmap
        {
            get { return (this._bitmap); }
        }

        private System.Drawing.Point PixelSize()
        {
            System.Drawing.GraphicsUnit unit = System.Drawing.GraphicsUnit.Pixel;
            System.Drawing.RectangleF bounds = _bitmap.GetBounds(ref unit);

            return new System.Drawing.Point((int)bounds.Width, (int)bounds.Height);
        }

        /// <summary>
        /// Lock bitmap data
        /// </summary>
        public unsafe void LockBitmap()
        {
            System.Drawing.GraphicsUnit unit = System.Drawing.GraphicsUnit.Pixel;
            System.Drawing.RectangleF boundsF = _bitmap.GetBounds(ref unit);
            System.Drawing.Rectangle bounds = new System.Drawing.Rectangle((int)boundsF.X,
                (int)boundsF.Y,
                (int)boundsF.Width,
                (int)boundsF.Height);

            // Figure out the number of bytes in a row
            // This is rounded up to be a multiple of 4
            // bytes, since a scan line in an image must always be a multiple of 4 bytes
            // in length. 
            _bytesPerRow = (int)boundsF.Width * sizeof(PixelData);
            // Rows are padded to a multiple of 4 bytes, e.g. 15 bytes becomes 16. PixelAt uses
            // this as the row length.
            if (_bytesPerRow % 4 != 0)
            {
                _bytesPerRow = 4 * (_bytesPerRow / 4 + 1);
            }

            // ReadWrite lets SetPixel's writes reach the bitmap when UnlockBits is called.
            _bitmapData =
                _bitmap.LockBits(bounds,
                    System.Drawing.Imaging.ImageLockMode.ReadWrite,
                    System.Drawing.Imaging.PixelFormat.Format24bppRgb);

            _pBase = (Byte*)_bitmapData.Scan0.ToPointer();
        }

        /// <summary>
        /// Get the color of the specified pixel
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public PixelData GetPixel(int x, int y)
        {
            // Returns a copy; changing it does not touch the bitmap.
            return *PixelAt(x, y);
        }

        /// <summary>
        /// Set the color of the specified pixel
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="colour"></param>
        public void SetPixel(int x, int y, PixelData colour)
        {
            PixelData* pixel = PixelAt(x, y);
            *pixel = colour;
        }

        /// <summary>
        /// Unlock bitmap data
        /// </summary>
        public unsafe void UnlockBitmap()
        {
            _bitmap.UnlockBits(_bitmapData);
            _bitmapData = null;
            _pBase = null;
        }

        #region Private member functions

        public unsafe PixelData* PixelAt(int x, int y)
        {
            // Coordinates are not checked, so callers keep 0 ≤ x < width and 0 ≤ y < height. E.g.
            // x 2, y 1, row 16 bytes gives an offset of 16 plus two pixel sizes.
            return (PixelData*)(_pBase + y * _bytesPerRow + x * sizeof(PixelData));
        }
        #endregion
    }

}
