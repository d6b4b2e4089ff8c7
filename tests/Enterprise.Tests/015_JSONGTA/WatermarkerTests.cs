/*
 * Builds a white 100×100 JPEG and a red 10×10 PNG in a fresh temp folder. It draws the PNG onto
 * the JPEG as a bottom-right image watermark, then samples pixels of the file saved over the
 * source.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using JSON.GTA.Utilities;
using Xunit;

namespace Enterprise.Tests.JSONGTA
{
    public class WatermarkerTests
    {
        [Fact]
        public void DrawWatermark_PutsTheTemplateImageAtItsPositionAndSavesOverTheSource()
        {
            var dir = Path.Combine(Path.GetTempPath(), "wm" + Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            var picture = Path.Combine(dir, "p.jpg");
            var mark = Path.Combine(dir, "m.png");
            using (var white = new Bitmap(100, 100))
            {
                using (var g = Graphics.FromImage(white)) g.Clear(Color.White);
                white.Save(picture, ImageFormat.Jpeg);
            }
            using (var red = new Bitmap(10, 10))
            {
                using (var g = Graphics.FromImage(red)) g.Clear(Color.Red);
                red.Save(mark, ImageFormat.Png);
            }
            // Edited on a 50px preview: the 10px mark doubles and keeps 5px (10px) from the corner.
            var setting = new WatermarkSetting { IsDrawImage = true, DrawImageFile = mark, Position = WatermarkPosition.BottomRight, Right = 5, Bottom = 5, ReproductionWidth = 50 };

            using (var watermarker = new Watermarker(picture, null, setting))
                watermarker.DrawWatermark(null, setting, picture, 0);

            // The scale is 100/50 = 2, so the mark is 20 px with a 10 px margin and covers 70–89
            // on each axis. (80,80) is red, while (95,95) in the margin and (20,20) stay white.
            // The loose thresholds allow for JPEG loss.
            using (var result = new Bitmap(picture))
            {
                var inMark = result.GetPixel(80, 80);
                Assert.True(inMark.R > 200 && inMark.G < 60, inMark.ToString());
                Assert.True(result.GetPixel(95, 95).G > 200);
                Assert.True(result.GetPixel(20, 20).G > 200);
            }
        }
    }
}
