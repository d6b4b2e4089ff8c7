using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using JSON.GTA.Arise.Entity;
using JSON.GTA.Entity;

namespace JSON.GTA.Arise.Controls
{
    /// <summary>
    /// The product editor's image slots: a fixed number of slots, filled from the front by the
    /// product's images; dragging reorders them, and every change is handed out as Values.
    /// </summary>
    public class ProductImagesViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public Action<string> ProgressMessage;

        public Action<bool> IsShowProgressBar;

        public event EventHandler ValuesChnaged;

        public ProductImagesViewModel(int length)
        {
            Items = new ObservableCollection<ProductImageItem>(Enumerable.Range(0, length).Select(i => new ProductImageItem()));
            CurrentShop = AppContext.CurrentShop;
        }

        public ObservableCollection<ProductImageItem> Items { get; private set; }

        public OnlineShop CurrentShop { get; private set; }

        private AriseProduct _product;

        public AriseProduct Product
        {
            get { return _product; }
            set
            {
                _product = value;
                OnPropertyChanged("Product");
            }
        }

        private ProductImageItem _selectedItem;

        public ProductImageItem SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                if (_selectedItem != value)
                {
                    _selectedItem = value;
                    OnPropertyChanged("SelectedItem");
                }
            }
        }

        /// <summary>
        /// The images in slot order; setting it fills the slots from the front and empties the rest.
        /// </summary>
        public AriseProductImage[] Values
        {
            get { return Items.Where(item => item.Value != null).Select(item => item.Value).ToArray(); }
            set
            {
                for (int i = 0; i < Items.Count; i++)
                {
                    Items[i].Value = value != null && i < value.Length ? value[i] : null;
                }
                SelectedItem = Items.FirstOrDefault();
                OnPropertyChanged("Values");
            }
        }

        /// <summary>
        /// Puts the images into the empty slots, skipping those already there, as far as the slots go.
        /// </summary>
        public static void AddImages(ProductImagesViewModel viewModel, IEnumerable<string> images)
        {
            if (images == null) return;
            foreach (var image in images)
            {
                if (viewModel.Items.Any(item => item.Value != null && item.Value.ImageUri == image)) continue;
                var empty = viewModel.Items.FirstOrDefault(item => item.Value == null);
                if (empty == null) break;
                empty.Value = AriseProductImage.Create(image);
            }
            viewModel.OnValuesChanged();
        }

        /// <summary>
        /// Empties the given slot; without one, every slot.
        /// </summary>
        public void RemoveAllImage_Executeds(ProductImagesViewModel viewModel, ProductImageItem item)
        {
            foreach (var slot in viewModel.Items.Where(slot => item == null || slot == item))
            {
                slot.Value = null;
            }
            viewModel.Values = viewModel.Values;
            viewModel.OnValuesChanged();
        }

        /// <summary>
        /// Moves the dragged image to the target's slot; the images between shift by one.
        /// </summary>
        public void Drag(ProductImageItem dragData, ProductImageItem targetData)
        {
            if (dragData != targetData && dragData.Value != null)
            {
                var values = Values.ToList();
                values.Remove(dragData.Value);
                int target = Items.IndexOf(targetData);
                values.Insert(Math.Min(target, values.Count), dragData.Value);
                var moved = dragData.Value;
                Values = values.ToArray();
                SelectedItem = Items.FirstOrDefault(item => item.Value == moved);
                OnValuesChanged();
            }
        }

        private void OnValuesChanged()
        {
            ValuesChnaged?.Invoke(this, EventArgs.Empty);
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
