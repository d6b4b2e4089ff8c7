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
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".webp");
            // Lossless, so the file decodes to exactly 5×3.
            using (var picture = new Image<Rgba32>(5, 3, new Rgba32(255, 0, 0)))
                picture.SaveAsWebp(path, new SixLabors.ImageSharp.Formats.Webp.WebpEncoder { FileFormat = SixLabors.ImageSharp.Formats.Webp.WebpFileFormatType.Lossless });
            try
            {
                using (var bitmap = ImageUtility.GetImage(path))
                    Assert.Equal(new System.Drawing.Size(5, 3), bitmap.Size);
            }
            finally { File.Delete(path); }
        }
    }
}
