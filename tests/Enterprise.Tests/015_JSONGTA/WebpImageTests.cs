/*
 * Checks two paths of the image utility: a WebP file read back as a System.Drawing bitmap of the
 * right size, and a PNG stream turned into a thumbnail file. Each test writes its own input and
 * deletes any file it leaves behind.
 */
using System;
using System.IO;
using JSON.GTA.Utilities;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;
using Xunit;

namespace Enterprise.Tests.JSONGTA
{
    public class WebpImageTests
    {
        // What GDI+ cannot read (a WebP product picture) is read through the WebP decoder.
        [Fact]
        public void WebpPicture_IsReadWithItsSize()
        {
            // A fresh GUID name keeps separate runs from reading each other's file, and the
            // finally block below deletes it.
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".webp");
            using (var picture = new Image<Rgba32>(5, 3, new Rgba32(255, 0, 0)))
                picture.SaveAsWebp(path, new SixLabors.ImageSharp.Formats.Webp.WebpEncoder { FileFormat = SixLabors.ImageSharp.Formats.Webp.WebpFileFormatType.Lossless });
            try
            {
                using (var bitmap = ImageUtility.GetImage(path))
                    Assert.Equal(new System.Drawing.Size(5, 3), bitmap.Size);
            }
            finally { File.Delete(path); }
        }

        // A picture still over the size limit after its one retry at quality 90 and full size is kept as it is.
        [Fact]
        public void ThumbnailStillOverTheSizeLimit_IsKeptAfterItsOneRetry()
        {
            // The fixed seed gives the same noise on every run. A random colour in every pixel
            // leaves little to compress, so the written thumbnail stays over 1024 bytes.
            var random = new Random(15);
            using (var picture = new System.Drawing.Bitmap(64, 64))
            using (var source = new MemoryStream())
            {
                for (int x = 0; x < 64; x++)
                    for (int y = 0; y < 64; y++)
                        picture.SetPixel(x, y, System.Drawing.Color.FromArgb(random.Next(256), random.Next(256), random.Next(256)));
                picture.Save(source, System.Drawing.Imaging.ImageFormat.Png);
                source.Position = 0;
                string output = null;

                // output goes in as null and holds the written file's path once the call returns
                // true.
                Assert.True(ImageUtility.GetThumImage(source, 90, 1, 1, ref output));

                Assert.True(new FileInfo(output).Length > 1024);
                File.Delete(output);
            }
        }
    }
}
