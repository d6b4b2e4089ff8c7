/*
 * Holds one SKU attribute for binding: a name, an id, a picture flag and a list of
 * AriseProductProperty values, and each change raises PropertyChanged. Setting Name pushes the new
 * name into the AttrName of every non-null value and then fires the NameChage callback. Clearing
 * CustomizedPic resets the images of every non-null value. Selection changes go through
 * SelecedItems to the SelecedItemsChage callback. IDataErrorInfo reports a message when Name is
 * blank while Values holds non-null entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using JSON.GTA.API.Contract;
using JSON.GTA.Arise.Entity;

namespace JSON.GTA.Arise.Controls
{
    public class ProductSkuInfo : INotifyPropertyChanged, IDataErrorInfo
    {
        /// <summary>
        /// Handlers are stored in this field, which is marked to be skipped by serialization, and
        /// the custom event accessors below add to it and remove from it.
        /// </summary>
        [NonSerialized]
        PropertyChangedEventHandler _propertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { this._propertyChanged += value; }
            remove { this._propertyChanged -= value; }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this._propertyChanged != null)
            {
                this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Called with this instance only after a Name change has been copied into Values, so the
        /// callback already sees the updated AttrName on each value.
        /// </summary>
        public Action<ProductSkuInfo> NameChage;

        public void OnNameChage()
        {
            if (this.NameChage != null)
            {
                this.NameChage(this);
            }
        }

        string _name;
        public string Name
        {
            get
            {
                return this._name;
            }
            set
            {
                // Compared with string equality, so assigning the same text raises nothing and
                // leaves Values and NameChage untouched.
                if (this._name != value)
                {
                    this._name = value;
                    this.OnNamePropertyChanged();
                    // Null slots in Values are skipped. The list starts with a single null entry,
                    // so a fresh instance has no value to update.
                    if (Values.IsEmptyAndGreaterThanZero())
                    {
                        foreach (var item in Values)
                        {
                            if (item != null)
                            {
                                item.AttrName = Name;
                            }
                        }
                    }
                    // Runs last, after PropertyChanged and after the AttrName propagation, so the
                    // callback sees the finished state.
                    OnNameChage();
                }
            }
        }

        public void OnNamePropertyChanged()
        {
            this.OnPropertyChanged("Name");
        }

        bool _customizedPic;
        public bool CustomizedPic
        {
            get { return this._customizedPic; }
            set
            {
                if (this._customizedPic != value)
                {
                    this._customizedPic = value;
                    this.OnPropertyChanged("CustomizedPic");
                    // Only turning the flag off touches Values. Turning it on leaves existing
                    // images as they are.
                    if (!CustomizedPic && Values.IsEmptyAndGreaterThanZero())
                    {
                        foreach (var item in Values)
                        {
                            if (item != null)
                            {
                                // Each value gets a new one-element array whose only slot is null,
                                // replacing whatever images it held.
                                item.Images = new AriseProductImage[1];
                            }
                        }
                    }
                }
            }
        }

        long _id;
        public long Id
        {
            get { return this._id; }
            set
            {
                if (this._id != value)
                {
                    this._id = value;
                    this.OnPropertyChanged("Id");
                }
            }
        }

        /// <summary>
        /// Starts with one null placeholder rather than empty, and Name, CustomizedPic and the
        /// validator all skip null entries. The setter compares by reference, so a different
        /// collection with the same contents still raises Values.
        /// </summary>
        ObservableCollection<AriseProductProperty> _values = new ObservableCollection<AriseProductProperty>(new List<AriseProductProperty>() { null });
        public ObservableCollection<AriseProductProperty> Values
        {
            get
            {
                return this._values;
            }
            set
            {
                if (this._values != value)
                {
                    this._values = value;
                    this.OnPropertyChanged("Values");
                }
            }
        }

        public Action SelecedItemsChage;

        /// <summary>
        /// Starts as an empty array. The setter compares references, then raises PropertyChanged
        /// before it invokes SelecedItemsChage.
        /// </summary>
        IEnumerable _selectedItems = new AriseProductProperty[] { };
        public IEnumerable SelecedItems
        {
            get
            {
                return this._selectedItems;
            }
            set
            {
                if (this._selectedItems != value)
                {
                    this._selectedItems = value;
                    this.OnPropertyChanged("SelecedItems");
                    this.OnSelecedItemsChage();
                }
            }
        }

        /// <summary>
        /// Object-level validation always returns an empty string. All checking happens per column
        /// in the indexer.
        /// </summary>
        public string Error
        {
            get { return string.Empty; }
        }

        public string this[string columnName]
        {
            get
            {
                // Only the Name column is checked. A null, empty or whitespace name returns the
                // message when the non-null values pass IsEmptyAndGreaterThanZero. Every other
                // column, and any non-blank name, returns an empty string.
                if (columnName == "Name" && string.IsNullOrWhiteSpace(this.Name))
                {
                    if (Values.Where(o => o != null).IsEmptyAndGreaterThanZero())
                    {
                        return "属性名不能为空";
                    }
                }
                return string.Empty;
            }
        }

        public void OnSelecedItemsChage()
        {
            if (this.SelecedItemsChage != null)
            {
                SelecedItemsChage();
            }
        }
    }
}
