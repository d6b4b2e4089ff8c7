/*
 * Holds the template being edited and the name typed for it, and raises PropertyChanged when
 * either changes. The name is kept apart from Template.FileName until the window copies it across
 * before saving. SaveInfo and DeleteInfo pass the template, or only its ID, to BasicTemplateBLL
 * and return its bool.
 */
using JSON.GTA.Lazada.BLL;
using JSON.GTA.Lazada.DAL;
using JSON.GTA.Lazada.Entity;
using System;
using System.ComponentModel;

namespace JSON.GTA.Lazada.Views
{
    public class AddProductBasisDataViewModel : INotifyPropertyChanged
    {
        private ProductTemplate _template;
        private string _fileName;
        public BasicTemplateBLL BasicTemplateBLL { get; private set; }

        public AddProductBasisDataViewModel(BasicTemplateBLL basicTemplateBLL, JSON.GTA.Entity.OnlineShop shop)
        {
            // Starts with an empty ProductTemplate so new-template mode has an object to fill, and
            // edit mode replaces it.
            this.Template = new ProductTemplate();
            this.BasicTemplateBLL = basicTemplateBLL;
            this.OnlineShop = shop;
        }

        #region INotifyPropertyChanged 成员

        /// <summary>
        /// The handler is kept in a field marked NonSerialized so that serializing the view model
        /// skips its subscribers.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        public ProductTemplate Template
        {
            get { return _template; }
            set
            {
                // This is a reference comparison, so assigning the same object again raises no
                // event.
                if (_template != value)
                {
                    _template = value;
                    OnPropertyChanged("Template");
                }
            }
        }

        public string FileName
        {
            get { return _fileName; }
            set
            {
                // Strings compare by value, so setting the same text again raises no event.
                if (_fileName != value)
                {
                    _fileName = value;
                    OnPropertyChanged("FileName");
                }
            }
        }

        public bool SaveInfo()
        {
            return BasicTemplateBLL.SaveData(Template);
        }

        public bool DeleteInfo()
        {
            // Only the template's ID is passed, so the BLL decides what gets removed.
            return BasicTemplateBLL.DeleteInfo(Template.ID);
        }

        public JSON.GTA.Entity.OnlineShop OnlineShop { get; private set; }
    }
}
