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
        public void WebpPicture_IsReadWithItsSizeAndPixels_AndNonImageBytesAreRefused()
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".webp");
            using (var picture = new Image<Rgba32>(5, 3, new Rgba32(255, 0, 0)))
                picture.SaveAsWebp(path, new SixLabors.ImageSharp.Formats.Webp.WebpEncoder { FileFormat = SixLabors.ImageSharp.Formats.Webp.WebpFileFormatType.Lossless });
            try
            {
                using (var bitmap = (System.Drawing.Bitmap)ImageUtility.GetImage(path))
                {
                    Assert.Equal(new System.Drawing.Size(5, 3), bitmap.Size);
                    Assert.Equal(System.Drawing.Color.FromArgb(255, 255, 0, 0), bitmap.GetPixel(4, 2));
                }
                Assert.ThrowsAny<Exception>(() => ImageUtility.GetImageSize(new byte[] { 1, 2, 3, 4 }));
            }
            finally { File.Delete(path); }
        }
    }
}
