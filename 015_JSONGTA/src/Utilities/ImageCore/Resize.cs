using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace JSON.GTA.Utilities.ImageCore
{
    /// <summary>
    /// Draws the image at the size the subclass works out from the source size.
    /// </summary>
    public abstract class ResizeBase : IResize
    {
        public ResampleOption ResampleMode { get; set; } = ResampleOption.Bicubic;

        protected abstract Size GetSize(Size source);

        public Bitmap Resize(Image image)
        {
            var size = GetSize(image.Size);
            var bitmap = new Bitmap(Math.Max(1, size.Width), Math.Max(1, size.Height));
            using (var g = Graphics.FromImage(bitmap))
            {
                g.InterpolationMode = (InterpolationMode)ResampleMode;
                g.DrawImage(image, 0, 0, bitmap.Width, bitmap.Height);
            }
            return bitmap;
        }
    }

    /// <summary>
    /// The given width, height in proportion.
    /// </summary>
    public class WidthResize : ResizeBase
    {
        private readonly int _width;

        public WidthResize(int width) { _width = width; }

        protected override Size GetSize(Size source)
        {
            return new Size(_width, (int)Math.Round(source.Height * (double)_width / source.Width));
        }
    }

    /// <summary>
    /// The given height, width in proportion.
    /// </summary>
    public class HeightResize : ResizeBase
    {
        private readonly int _height;

        public HeightResize(int height) { _height = height; }

        protected override Size GetSize(Size source)
        {
            return new Size((int)Math.Round(source.Width * (double)_height / source.Height), _height);
        }
    }

    /// <summary>
    /// Neither side above the value; a smaller image keeps its size.
    /// </summary>
    public class MaxValueResize : ResizeBase
    {
        private readonly int _max;

        public MaxValueResize(int max) { _max = max; }

        protected override Size GetSize(Size source)
        {
            var scale = Math.Min(1d, Math.Min((double)_max / source.Width, (double)_max / source.Height));
            return new Size((int)Math.Round(source.Width * scale), (int)Math.Round(source.Height * scale));
        }
    }

    /// <summary>
    /// Both sides times the percentage (100 keeps the size).
    /// </summary>
    public class PercentageResize : ResizeBase
    {
        private readonly double _percent;

        public PercentageResize(double percent) { _percent = percent; }

        protected override Size GetSize(Size source)
        {
            return new Size((int)Math.Round(source.Width * _percent / 100), (int)Math.Round(source.Height * _percent / 100));
        }
    }

    /// <summary>
    /// Exactly the given width and height.
    /// </summary>
    public class WidthAndHeightResize : ResizeBase
    {
        private readonly Size _size;

        public WidthAndHeightResize(Size size) { _size = size; }

        protected override Size GetSize(Size source)
        {
            return _size;
        }
    }
}
