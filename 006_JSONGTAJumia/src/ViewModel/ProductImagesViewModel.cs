/*
 * Keeps an ordered list of picture items in step with an array of JumiaProImage values. Setting
 * Values rebuilds the list from outside. Every change made here (adding, removing, dragging)
 * rebuilds the array from the list through OnValuesChanged and raises ValuesChnaged. Pictures are
 * not fetched here: AddImages raises SelectImages, and its handler fills the event's Images. The
 * static commands take the view model itself as their parameter.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using JSON.GTA.Commands;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Jumia.Entity;

namespace JSON.GTA.Jumia.ViewModel
{
    /// <summary>
    /// The product's pictures in the editor: added from this computer or the picture library, removed, reordered.
    /// </summary>
    public class ProductImagesViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Asked before all pictures are removed; a false answer leaves the list as it is.
        /// </summary>
        private readonly ConfirmDelegate _confirmDelegate;
        private JumiaProImage[] _values;
        private ProductImageItem _selectedItem;

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler<SelectImageEventArgs> SelectImages;

        public event EventHandler ValuesChnaged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public ProductImagesViewModel(ConfirmDelegate confirmDelegate)
        {
            _confirmDelegate = confirmDelegate;
            CurrentShop = AppContext.CurrentShop;
            Items = new ObservableCollection<ProductImageItem>();
        }

        public OnlineShop CurrentShop { get; private set; }

        public ObservableCollection<ProductImageItem> Items { get; private set; }

        public JumiaProImage[] Values
        {
            get { return _values; }
            set
            {
                // Compared by reference: assigning the same array again does nothing, while a new
                // array with equal contents rebuilds the list.
                if (_values != value)
                {
                    Items.ClearForThread();
                    if (value != null)
                    {
                        foreach (var item in value)
                            Items.AddForThread(new ProductImageItem { Value = item });
                    }
                    // Selection moves to the first picture, or to null for a null or empty array.
                    SelectedItem = Items.FirstOrDefault();
                    _values = value;
                    OnPropertyChanged("Values");
                }
            }
        }

        public ProductImageItem SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                // Only null or an item already in Items is accepted; any other value is ignored
                // without notice.
                if (_selectedItem != value && (value == null || Items.Contains(value)))
                {
                    _selectedItem = value;
                    OnPropertyChanged("SelectedItem");
                }
            }
        }

        public static RelayCommand<ProductImagesViewModel> SelectLocalImage = new RelayCommand<ProductImagesViewModel>(p => p.AddImages(SelectImageType.LocalFilesystem));

        public static RelayCommand<ProductImagesViewModel> SelectOnlineImage = new RelayCommand<ProductImagesViewModel>(p => p.AddImages(SelectImageType.PersonalLibrary));

        /// <summary>
        /// Enabled only while a picture is selected; the selected item is removed and Values is
        /// rebuilt from what remains.
        /// </summary>
        public static RelayCommand<ProductImagesViewModel> RemoveImage = new RelayCommand<ProductImagesViewModel>(p =>
        {
            p.Items.Remove(p.SelectedItem);
            p.OnValuesChanged();
        }, p => p != null && p.SelectedItem != null);

        public static RelayCommand<ProductImagesViewModel> RemoveAllImage = new RelayCommand<ProductImagesViewModel>(p =>
        {
            if (p._confirmDelegate("确定移除所有图片？", null))
            {
                p.Items.ClearForThread();
                p.OnValuesChanged();
            }
        }, p => p != null && p.Items.Count > 0);

        private void AddImages(SelectImageType type)
        {
            var handler = SelectImages;
            if (handler == null) return;
            var args = new SelectImageEventArgs(CurrentShop, type);
            handler(this, args);
            // A cancelled or null answer adds nothing and raises no change.
            if (args.Cancel || args.Images == null) return;
            foreach (var uri in args.Images)
            {
                // An address already listed is skipped. Each added item is checked by the next
                // ones, so repeats within the same answer are dropped too.
                if (!Items.Any(i => i.Value.ImageUri == uri))
                    Items.AddForThread(new ProductImageItem { Value = new JumiaProImage(uri) });
            }
            // Raised whenever the handler answered, even if every address was a duplicate.
            OnValuesChanged();
        }

        /// <summary>
        /// Moves the dragged picture to the target's place.
        /// </summary>
        public void Drag(ProductImageItem dragData, ProductImageItem targetData)
        {
            if (dragData != targetData)
            {
                // The index is taken before the dragged item is removed. With A, B, C, dragging A
                // onto C gives B, C, A (after the target), and dragging C onto A gives C, A, B
                // (before it).
                var targetIndex = Items.IndexOf(targetData);
                if (targetIndex >= 0 && Items.Remove(dragData))
                {
                    Items.Insert(targetIndex, dragData);
                }
                OnValuesChanged();
            }
            // The dragged item becomes selected; the SelectedItem setter ignores it if it is not
            // in the list.
            SelectedItem = dragData;
        }

        private void OnValuesChanged()
        {
            // Writes the field directly, not through Values, so the list is not rebuilt and the
            // selection is kept.
            _values = Items.Select(i => i.Value).ToArray();
            OnPropertyChanged("Values");
            ValuesChnaged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// One picture of the editor's list.
    /// </summary>
    public class ProductImageItem
    {
        public JumiaProImage Value { get; set; }
    }
}
