using System.Collections.ObjectModel;
using System.Linq;

namespace JSON.GTA.Ali.CaptureData
{
    /// <summary>
    /// Choosing among a captured product's detail pictures: all, the inverse, and removing the chosen ones.
    /// </summary>
    public class ChooseDetailImage
    {
        private readonly ObservableCollection<ImageInfo> _images;

        public ChooseDetailImage(ObservableCollection<ImageInfo> images)
        {
            _images = images;
        }

        public void Delete_Click()
        {
            foreach (var image in _images.Where(i => i.IsSelect).ToList())
                _images.Remove(image);
        }

        public void SelectAll_Click()
        {
            foreach (var image in _images)
                image.IsSelect = true;
        }

        public void Inverse_Click()
        {
            foreach (var image in _images)
                image.IsSelect = !image.IsSelect;
        }
    }
}
