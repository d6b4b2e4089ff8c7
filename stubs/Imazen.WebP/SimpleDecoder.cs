// Stand-in for Imazen.WebP (a wrapper of the native libwebp), which no package serves here:
// the decoding hands on to SixLabors.ImageSharp, which reads WebP in managed code.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;

namespace Imazen.WebP
{
    public class SimpleDecoder
    {
        public Bitmap DecodeFromBytes(byte[] data, long length)
        {
            using (var image = SixLabors.ImageSharp.Image.Load<Bgra32>(new ReadOnlySpan<byte>(data, 0, (int)length)))
            {
                var pixels = new byte[image.Width * image.Height * 4];
                image.CopyPixelDataTo(pixels);
                var bitmap = new Bitmap(image.Width, image.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                var locked = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, image.Width, image.Height), ImageLockMode.WriteOnly, bitmap.PixelFormat);
                for (int y = 0; y < image.Height; y++)
                    Marshal.Copy(pixels, y * image.Width * 4, locked.Scan0 + y * locked.Stride, image.Width * 4);
                bitmap.UnlockBits(locked);
                return bitmap;
            }
        }
    }
}
