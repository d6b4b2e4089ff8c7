/*
 * Collects candidate pictures as a list of check boxes, each tagged with a file path or web
 * address, from three sources: a file dialog, typed web addresses and the caller's product
 * pictures. Add skips blank and already listed entries. Accept collects the ticked tags, rejects
 * none or more than _maxCount, and only then sets ImageUrls. Depending on type, the constructor
 * opens the local or web picker as soon as the window loads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.Entity;

namespace JSON.GTA.ControlLibrary
{
    /// <summary>
    /// Adds pictures to a product: from this computer, from web addresses or from the product's own
    /// pictures; the user ticks at most maxCount of them, and ImageUrls holds those.
    /// </summary>
    public class NewAddImages : InputWindowBase
    {
        private readonly int _maxCount;
        private readonly bool _loopback;
        private readonly StackPanel _images = new StackPanel();

        /// <param name="loopback">true saves web pictures to the temporary image folder and answers the local files.</param>
        public NewAddImages(Func<string[]> getProductImages, OnlineShop shop, int maxCount = 9, SelectImageType type = SelectImageType.Local, bool loopback = true) : base("添加图片")
        {
            Shop = shop;
            // Values below 1 become 1, and a limit of 1 also makes both pickers single-select
            // through _maxCount > 1.
            _maxCount = Math.Max(1, maxCount);
            _loopback = loopback;
            var row = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(0, 0, 0, 6) };
            row.Children.Add(SourceButton("本地图片", AddLocal));
            row.Children.Add(SourceButton("网络图片", AddOnline));
            if (getProductImages != null)
                row.Children.Add(SourceButton("产品图片", () => Add(getProductImages() ?? new string[0], false)));
            Panel.Children.Add(row);
            Panel.Children.Add(new TextBlock { Text = string.Format("最多选择{0}张图片", _maxCount), Margin = new Thickness(0, 0, 0, 4) });
            Panel.Children.Add(new ScrollViewer { Content = _images, Height = 260, Width = 460, VerticalScrollBarVisibility = ScrollBarVisibility.Auto });
            AddButtons();
            // Local and FromLocalImages open the file dialog on load, Online opens the address
            // input, and any other type waits for a button.
            if (type == SelectImageType.Local || type == SelectImageType.FromLocalImages)
                Loaded += (s, e) => AddLocal();
            else if (type == SelectImageType.Online)
                Loaded += (s, e) => AddOnline();
        }

        public OnlineShop Shop { get; private set; }

        /// <summary>
        /// Stays empty until Accept succeeds, so a cancelled window leaves an empty array.
        /// </summary>
        public string[] ImageUrls { get; private set; } = new string[0];

        private static Button SourceButton(string text, Action click)
        {
            var button = new Button { Content = text, MinWidth = 80, Margin = new Thickness(0, 0, 6, 0) };
            button.Click += (s, e) => click();
            return button;
        }

        private void AddLocal()
        {
            IEnumerable<Uri> images;
            if (SelectImageHelper.SelectLocalImages(out images, _maxCount > 1))
                Add(images.Select(u => u.LocalPath), true);
        }

        private void AddOnline()
        {
            IEnumerable<Uri> images;
            if (!SelectImageHelper.SelectOnlineImages(out images, _maxCount > 1))
                return;
            // With _loopback each address is downloaded and failed downloads give null and are
            // dropped; without it the address text itself is listed.
            Add(images.Select(u => _loopback ? Download(u) : u.AbsoluteUri).Where(u => u != null), true);
        }

        private static string Download(Uri uri)
        {
            try
            {
                var file = Path.Combine(AppUtility.Temp_Images, Guid.NewGuid().ToString("N") + Path.GetExtension(uri.AbsolutePath));
                using (var client = new System.Net.WebClient())
                    client.DownloadFile(uri, file);
                return file;
            }
            catch (Exception ex)
            {
                // Each failure shows its own message and returns null, so the other pictures still
                // get listed.
                MessageBoxHelper.ShowMessage("下载图片失败：" + ex.Message);
                return null;
            }
        }

        private void Add(IEnumerable<string> images, bool ticked)
        {
            // Tags are compared as exact strings, so the same picture written two ways is listed
            // twice.
            var known = _images.Children.OfType<CheckBox>().Select(c => (string)c.Tag).ToList();
            foreach (var image in images.Where(i => !string.IsNullOrWhiteSpace(i) && !known.Contains(i)))
                _images.Children.Add(new CheckBox { Content = image, Tag = image, IsChecked = ticked, Margin = new Thickness(2) });
        }

        protected override bool Accept()
        {
            // Add puts no limit on the list, so more than _maxCount can be ticked: with 9 allowed
            // and 12 ticked, the message below shows and ImageUrls is not set.
            var ticked = _images.Children.OfType<CheckBox>().Where(c => c.IsChecked == true).Select(c => (string)c.Tag).ToArray();
            if (ticked.Length == 0)
            {
                MessageBoxHelper.ShowMessage("请选择图片！");
                return false;
            }
            if (ticked.Length > _maxCount)
            {
                MessageBoxHelper.ShowMessage(string.Format("最多只能选择{0}张图片！", _maxCount));
                return false;
            }
            ImageUrls = ticked;
            return true;
        }
    }
}
