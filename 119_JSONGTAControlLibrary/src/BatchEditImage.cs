/*
 * Puts width and height boxes above the image list that ImageToolWindow builds. For each image the
 * base class hands to Process, it downloads the image, cuts it to the current size and saves it as
 * a new uniquely named JPG, recording the pair in ImgResult. The size fields are re-read whenever
 * either box changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.ControlLibrary.MelroDex;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;

namespace JSON.GTA.ControlLibrary
{
    /// <summary>
    /// Batch image edit: the ticked images are cut to the width and height given, each saved as a
    /// new JPG file; ImgResult maps each edited image's address to its new file.
    /// </summary>
    public class BatchEditImage : ImageToolWindow
    {
        private readonly TextBox _width = new TextBox { Text = "800", Width = 60, Margin = new Thickness(4, 0, 12, 0) };
        private readonly TextBox _height = new TextBox { Text = "800", Width = 60, Margin = new Thickness(4, 0, 0, 0) };
        /// <summary>
        /// Every output file goes under a BatchEditImage folder in the system temp path; nothing
        /// here deletes them.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "BatchEditImage");
        private int _maxWidth, _maxHeight;

        public BatchEditImage(List<EditImageInfoModel> images, bool isBatch = false, object owner = null) : base("批量编辑图片")
        {
            var size = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(12, 12, 12, 0) };
            size.Children.Add(new TextBlock { Text = "宽" });
            size.Children.Add(_width);
            size.Children.Add(new TextBlock { Text = "高" });
            size.Children.Add(_height);
            // The base window's DockPanel is taken out and re-hosted inside a new DockPanel with
            // the size row docked on top, so the original panel fills the space left.
            var panel = (DockPanel)Content;
            Content = new DockPanel();
            DockPanel.SetDock(size, Dock.Top);
            ((DockPanel)Content).Children.Add(size);
            ((DockPanel)Content).Children.Add(panel);
            foreach (var image in images ?? new List<EditImageInfoModel>())
                AddImage(image.ImageUrl, null);
            // The handlers attach on Loaded, and ReadSize runs once then, so the 800×800 defaults
            // apply even if the boxes are never edited.
            Loaded += (s, e) => { _width.TextChanged += (o, a) => ReadSize(); _height.TextChanged += (o, a) => ReadSize(); ReadSize(); };
        }

        /// <summary>
        /// Each edited image's address and its new local file.
        /// </summary>
        public Dictionary<string, string> ImgResult { get; } = new Dictionary<string, string>();

        private void ReadSize()
        {
            // TryParse stores 0 when the text is not a whole number, and Process rejects 0.
            int.TryParse(_width.Text, out _maxWidth);
            int.TryParse(_height.Text, out _maxHeight);
        }

        protected override void Process(string url, object tag)
        {
            // For example, a width of "abc" reads as 0, so this throws before any download.
            if (_maxWidth <= 0 || _maxHeight <= 0)
                throw new ArgumentException("宽和高须大于0");
            Directory.CreateDirectory(_folder);
            var file = Path.Combine(_folder, Guid.NewGuid().ToString("N") + ".jpg");
            ImageUtility.CutForCustom(url.DownloadImage(), file, _maxWidth, _maxHeight);
            // Writes are locked so that separate Process calls don't interleave. An address
            // processed twice keeps only its latest file.
            lock (ImgResult)
                ImgResult[url] = file;
        }
    }
}
