/*
 * Holds the state of the template dialog: the ProductTemplate being edited, and a separate
 * FileName the user types, which is copied into the template only on save. It also keeps the
 * BasicTemplateBLL and shop it was built with. Setters raise PropertyChanged only on a real
 * change, and SaveInfo and DeleteInfo pass straight to the BLL.
 */
using JSON.GTA.Lazada.BLL;
using JSON.GTA.Lazada.Entity;
using JSON.GTA.Utilities;
using System;
using System.ComponentModel;
using System.Windows;
using JSON.GTA.Entity;

namespace JSON.GTA.Lazada.Views
{
    public class AddProductBasisDataViewModel1 : INotifyPropertyChanged
    {
        public AddProductBasisDataViewModel1(BasicTemplateBLL basicTemplateBLL, OnlineShop shop)
        {
            // New mode starts from a fresh ProductTemplate, which the dialog replaces when
            // editing.
            Template = new ProductTemplate();
            BasicTemplateBLL = basicTemplateBLL;
            OnlineShop = shop;
        }

        public BasicTemplateBLL BasicTemplateBLL { get; private set; }
        /// <summary>
        /// Marked NonSerialized so subscribed handlers are skipped if the view model is serialized.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { this._propertyChanged += value; }
            remove { this._propertyChanged -= value; }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private ProductTemplate _template;
        public ProductTemplate Template
        {
            set
            {
                // Reference comparison, so assigning the same object again raises no notification.
                if (_template != value)
                {
                    this._template = value;
                    this.OnPropertyChanged("Template");
                }

            }
            get { return this._template; }
        }

        private string _fileName;
        public string FileName
        {
            set
            {
                // Strings compare by value, so setting the same text again raises nothing.
                if (_fileName != value)
                {
                    _fileName = value;
                    this.OnPropertyChanged("FileName");
                }
            }
            get { return _fileName; }
        }

        public bool SaveInfo()
        {
            return BasicTemplateBLL.SaveData(Template);
        }

        public bool DeleteInfo()
        {
            // Deletion keys on Template.ID, not on FileName.
            return BasicTemplateBLL.DeleteInfo(Template.ID);
        }

        public OnlineShop OnlineShop { get; private set; }
    }
}
