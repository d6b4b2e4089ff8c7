/*
 * Shows the given images for selection; on OK it returns the chosen ones in input-array order
 * rather than click order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.CaptureData.Views
{
    /// <summary>
    /// Picks images among the captured product's images, in the order they are shown.
    /// </summary>
    public partial class CapureDataImageEditor : BaseWindow
    {
        private readonly string[] _images;

        public CapureDataImageEditor(string[] images)
        {
            InitializeComponent();
            imageList.ItemsSource = _images = images;
        }

        public List<string> SelectImage { get; private set; } = new List<string>();

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            // Filtering _images keeps the shown order; if a path appears twice, both copies pass.
            SelectImage = _images.Where(imageList.SelectedItems.Contains).ToList();
            DialogResult = true;
        }
    }
}
