/*
 * Builds an animated GIF from a product's image addresses in a dialog, where each non-blank
 * address becomes a ticked box. Accept downloads the ticked images in list order and has WPF's
 * GifBitmapEncoder write them as frames. It then patches the bytes so the frames carry the typed
 * delay and the file loops. A new random file name under the data folder, or the application
 * folder when none is set, keeps earlier GIFs from being overwritten.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;

namespace JSON.GTA.Ali.ViewModels
{
    /// <summary>
    /// Makes an animated GIF of the chosen product images, in order, each shown for the delay given; the
    /// file is written under the data folder and GifImageUrl is its path.
    /// </summary>
    public class CreateGifImage : InputWindowBase
    {
        private readonly List<CheckBox> _images = new List<CheckBox>();
        private readonly TextBox _delay;

        public CreateGifImage(string[] imageUris) : base("制作GIF主图")
        {
            Panel.Children.Add(new TextBlock { Text = "选择图片：" });
            foreach (var uri in imageUris.Where(u => !string.IsNullOrWhiteSpace(u)))
            {
                var box = new CheckBox { Content = uri, Tag = uri, IsChecked = true, Margin = new Thickness(0, 0, 0, 4) };
                _images.Add(box);
                Panel.Children.Add(box);
            }
            _delay = AddTextBox("每张停留（毫秒）：", "1000", false);
            AddButtons();
        }

        public string GifImageUrl { get; private set; }

        protected override bool Accept()
        {
            var uris = _images.Where(b => b.IsChecked == true).Select(b => (string)b.Tag).ToList();
            int delay;
            // Fewer than two ticked images, a delay that is not a number, or a delay of zero or
            // less keeps the dialog open.
            if (uris.Count < 2 || !int.TryParse(_delay.Text.Trim(), out delay) || delay <= 0)
            {
                MessageBoxHelper.ShowMessage("请至少选择两张图片并填写停留时间");
                return false;
            }
            var path = Path.Combine(AppUtility.DataPath ?? AppDomain.CurrentDomain.BaseDirectory, "Gif", Guid.NewGuid().ToString("N") + ".gif");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // GIF delays are in hundredths of a second, so the millisecond value is divided by 10:
            // 1000 ms becomes 100, and anything under 10 ms becomes 0.
            File.WriteAllBytes(path, Animate(Encode(uris), delay / 10));
            GifImageUrl = path;
            return true;
        }

        private static byte[] Encode(IEnumerable<string> uris)
        {
            var encoder = new GifBitmapEncoder();
            foreach (var uri in uris)
                encoder.Frames.Add(BitmapFrame.Create(new MemoryStream(ImageUtility.DownloadImage(uri)), BitmapCreateOptions.None, BitmapCacheOption.OnLoad));
            using (var stream = new MemoryStream())
            {
                encoder.Save(stream);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// The encoder writes a still GIF: the frames get their delay (hundredths of a second) and the file
        /// the looping extension after its screen descriptor and global colour table.
        /// </summary>
        private static byte[] Animate(byte[] gif, int delay)
        {
            var bytes = gif.ToList();
            // Each graphic control extension (0x21 0xF9 with block size 4) holds its frame delay
            // little-endian in its 5th and 6th bytes, so 100 is written as 0x64, 0x00. The scan
            // starts after the 13-byte header and screen descriptor.
            for (int i = 13; i + 5 < bytes.Count; i++)
            {
                if (bytes[i] == 0x21 && bytes[i + 1] == 0xF9 && bytes[i + 2] == 0x04)
                {
                    bytes[i + 4] = (byte)(delay & 0xFF);
                    bytes[i + 5] = (byte)(delay >> 8);
                }
            }
            // Byte 10 is the screen descriptor's packed field: when its top bit is set, a global
            // colour table of 3·2^(n+1) bytes follows, with n its low three bits, so n = 7 puts
            // the insert point at 13 + 768 = 781.
            int start = 13 + ((bytes[10] & 0x80) != 0 ? 3 * (1 << ((bytes[10] & 7) + 1)) : 0);
            // The application extension ends with a loop count of zero, which makes viewers repeat
            // the animation without end.
            var loop = new byte[] { 0x21, 0xFF, 0x0B }.Concat(System.Text.Encoding.ASCII.GetBytes("NETSCAPE2.0")).Concat(new byte[] { 0x03, 0x01, 0x00, 0x00, 0x00 });
            bytes.InsertRange(start, loop);
            return bytes.ToArray();
        }
    }
}
