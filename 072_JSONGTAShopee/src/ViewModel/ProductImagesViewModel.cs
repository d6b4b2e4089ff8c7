/*
 * Backs an image list editor: Items holds one ProductImageItem per ShopeeProImage, and Values is
 * the array view of the same images in list order. Setting Values rebuilds Items. Edits made
 * through the static commands, AddImages or Drag change Items and then call OnValuesChanged, which
 * recomputes Values from Items without rebuilding it and raises ValuesChnaged. Choosing local or
 * online images is left to whoever handles SelectImages, which hands back the chosen URIs.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.Commands;
using JSON.GTA.Entity;
using JSON.GTA.Shopee.Entity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace JSON.GTA.Shopee.ViewModel
{
    public class ProductImagesViewModel : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// The backing delegate sits in an explicit field so that [NonSerialized] can apply to it,
        /// which keeps subscribers out of binary serialization. The event's add and remove
        /// accessors below use this field.
        /// </summary>
        [NonSerialized]
        private System.ComponentModel.PropertyChangedEventHandler _propertyChanged;
        private ConfirmDelegate _confirmDelegate;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
                _propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The commands are static and shared by every instance, so each new view model makes them
        /// re-query CanExecute.
        /// </summary>
        public ProductImagesViewModel(ConfirmDelegate confirmDelegate)
        {
            this._confirmDelegate = confirmDelegate;
            this.CurrentShop = AppContext.CurrentShop;
            this.Items = new ObservableCollection<ProductImageItem>();
            SelectLocalImage.OnCanExecuteChanged();
            SelectOnlineImage.OnCanExecuteChanged();
            RemoveImage.OnCanExecuteChanged();
        }

        private ObservableCollection<ProductImageItem> _items;
        public ObservableCollection<ProductImageItem> Items
        {
            get { return _items; }
            private set
            {
                if (_items != value)
                {
                    _items = value;
                    OnPropertyChanged("Items");
                }
            }
        }

        ShopeeProImage[] _values;
        public ShopeeProImage[] Values
        {
            get
            {
                return _values;
            }
            set
            {
                // Only a new array reference rebuilds the list; assigning the same array does
                // nothing. Items is cleared and refilled through ThreadCollectionExt, the first
                // item is selected, and SetValuesByInterior stores the array and updates
                // HasValues.
                if (_values != value)
                {
                    ThreadCollectionExt.ClearForThread(Items);
                    if (value != null)
                    {
                        foreach (var item in value)
                            ThreadCollectionExt.AddForThread(Items, new ProductImageItem { Value = item });
                    }
                    // When the new list is empty this is null, which the SelectedItem setter
                    // ignores.
                    this.SelectedItem = Items.FirstOrDefault();
                    SetValuesByInterior(value);
                }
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
                    // Only items already in Items are accepted; any other value, including null
                    // when Items has no null entry, is ignored.
                    if (Items.Contains(value))
                    {
                        _selectedItem = value;
                        OnPropertyChanged("SelectedItem");
                    }
                }
            }
        }

        public OnlineShop CurrentShop { get; private set; }

        public static RelayCommand<ProductImagesViewModel> SelectLocalImage = new RelayCommand<ProductImagesViewModel>(SelectLocalImage_Executed);
        public event EventHandler<SelectImageEventArgs> SelectImages;

        /// <summary>
        /// Raises SelectImages and returns the URIs the handler put in the args. It gives null when
        /// nothing handles the event or the handler sets Cancel, and callers then add nothing.
        /// </summary>
        private IEnumerable<string> OnSelectImages(SelectImageType type)
        {
            var e = SelectImages;
            if (e != null)
            {
                SelectImageEventArgs args = new SelectImageEventArgs(type);
                e(this, args);
                if (args.Cancel)
                    return null;

                return args.Images;
            }
            return null;
        }

        static void SelectLocalImage_Executed(ProductImagesViewModel param)
        {
            AddImages(param, param.OnSelectImages(SelectImageType.Local));
        }

        /// <summary>
        /// Adds one item per URI not already present. The check runs against Items as it grows, so
        /// duplicates within the input are dropped too: with Items holding a and input [a, b, b],
        /// only b is added. Any non-null input, even one that adds nothing, ends in
        /// OnValuesChanged.
        /// </summary>
        private static void AddImages(ProductImagesViewModel viewModel, IEnumerable<string> images)
        {
            if (images != null)
            {
                foreach (var item in images)
                {
                    if (!viewModel.Items.Contains(c => c.Value.ImageUri == item))
                        ThreadCollectionExt.AddForThread(viewModel.Items, new ProductImageItem() { Value = new ShopeeProImage(item) });
                }
                viewModel.OnValuesChanged();
            }
        }

        /// <summary>
        /// Searches from startIndex to the end for an empty slot, then wraps around to the slots
        /// before startIndex, and sets startIndex to the slot found. With no empty slot it resets
        /// startIndex to 0 and returns the first item; Items[0] throws ArgumentOutOfRangeException
        /// when Items is empty.
        /// </summary>
        private ProductImageItem SelectNextEnpty(ref int startIndex)
        {
            for (int index = startIndex; index < Items.Count; index++)
            {
                if (Items[index].HasEmpty)
                {
                    startIndex = index;
                    return Items[index];
                }
            }

            for (int i = 0; i < startIndex; i++)
            {
                if (Items[i].HasEmpty)
                {
                    startIndex = i;
                    return Items[i];
                }
            }
            startIndex = 0;
            return Items[0];
        }

        public static RelayCommand<ProductImagesViewModel> SelectOnlineImage = new RelayCommand<ProductImagesViewModel>(SelectOnlineImage_Executed);

        private static void SelectOnlineImage_Executed(ProductImagesViewModel param)
        {
            AddImages(param, param.OnSelectImages(SelectImageType.Online));
        }

        public static RelayCommand<ProductImagesViewModel> RemoveImage = new RelayCommand<ProductImagesViewModel>(RemoveImage_Executed, RemoveImage_CanExecuted);

        /// <summary>
        /// Removes the selected item, then rebuilds Values and refreshes the command state through
        /// OnValuesChanged.
        /// </summary>
        private static void RemoveImage_Executed(ProductImagesViewModel param)
        {
            param.Items.Remove(param.SelectedItem);
            param.OnValuesChanged();
        }

        /// <summary>
        /// Enabled only for a selected slot that holds an image.
        /// </summary>
        private static bool RemoveImage_CanExecuted(ProductImagesViewModel param)
        {
            return param.SelectedItem != null && !param.SelectedItem.HasEmpty;
        }


        public static RelayCommand<ProductImagesViewModel> RemoveAllImage = new RelayCommand<ProductImagesViewModel>(RemoveAllImage_Executed, RemoveAllImage_CanExecuted);
        /// <summary>
        /// Enabled when at least one item holds an image.
        /// </summary>
        private static bool RemoveAllImage_CanExecuted(ProductImagesViewModel arg)
        {
            foreach (var item in arg.Items)
            {
                if (!item.HasEmpty)
                    return true;
            }
            return false;
        }

        private static void RemoveAllImage_Executed(ProductImagesViewModel viewModel)
        {
            if (MessageBoxHelper.Confirm("确定移除所有图片？"))
            {
                ThreadCollectionExt.ClearForThread(viewModel.Items);
                viewModel.OnValuesChanged();
            }
        }

        public event EventHandler ValuesChnaged;
        /// <summary>
        /// Recomputes Values from Items through SetValuesByInterior rather than the Values setter,
        /// because the setter would clear and rebuild Items. ValuesChnaged subscribers then see the
        /// new Values. RemoveImage re-queries CanExecute because the selection or its content may
        /// have changed.
        /// </summary>
        protected void OnValuesChanged()
        {
            SetValuesByInterior(GetValues().ToArray());
            var e = ValuesChnaged;
            if (e != null)
                e(this, new EventArgs());

            RemoveImage.OnCanExecuteChanged();
        }

        /// <summary>
        /// Lazily yields the images of non-empty items in list order, so a caller that needs a
        /// snapshot must materialize it, as OnValuesChanged does with ToArray.
        /// </summary>
        public IEnumerable<ShopeeProImage> GetValues()
        {
            foreach (var item in Items)
            {
                if (item.Value != null)
                    yield return item.Value;
            }
        }

        /// <summary>
        /// Stores the array without touching Items and always raises the Values change. HasValues
        /// becomes true only for a non-null array with at least one image.
        /// </summary>
        private void SetValuesByInterior(ShopeeProImage[] value)
        {
            _values = value;
            OnPropertyChanged("Values");

            HasValues = (value != null && value.Length > 0);
        }

        private bool _hasValues;
        public bool HasValues
        {
            get { return _hasValues; }
            private set
            {
                if (_hasValues != value)
                {
                    _hasValues = value;
                    OnPropertyChanged("HasValues");
                }
            }
        }

        /// <summary>
        /// Moves dragData to the target's index by removing it first, then inserting at the index
        /// taken before the removal. With [A, B, C], dragging C onto A gives [C, A, B], and
        /// dragging A onto C gives [B, C, A]. A target not in the list moves nothing, yet Values is
        /// still recomputed. Dropping an item on itself only selects it.
        /// </summary>
        public void Drag(ProductImageItem dragData, ProductImageItem targetData)
        {
            if (dragData != targetData)
            {
                var targetIndex = this.Items.IndexOf(targetData);

                if (targetIndex >= 0)
                {
                    bool isOk = this.Items.Remove(dragData);
                    if (isOk)
                    {
                        this.Items.Insert(targetIndex, dragData);
                    }
                }
                this.OnValuesChanged();
            }

            this.SelectedItem = dragData;
        }
    }

    /// <summary>
    /// One slot of the image list. HasEmpty marks a slot with no image, and Value raises
    /// PropertyChanged only when a different reference is set.
    /// </summary>
    public class ProductImageItem : System.ComponentModel.INotifyPropertyChanged
    {

        #region PropertyChanged
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        #endregion 

        private ShopeeProImage _value;
        public ShopeeProImage Value
        {
            get { return _value; }
            set
            {
                if (_value != value)
                {
                    _value = value;
                    OnPropertyChanged("Value");
                }
            }
        }

        private bool _hasError;
        public bool HasError
        {
            get { return _hasError; }
            set
            {
                if (_hasError != value)
                {
                    _hasError = value;
                    OnPropertyChanged("HasError");
                }
            }
        }

        public ProductImageItem()
        {
            HasError = false;
        }

        public bool HasEmpty
        {
            get { return Value == null; }
        }

        internal void Clear()
        {
            this.Value = null;
        }
    }
}
