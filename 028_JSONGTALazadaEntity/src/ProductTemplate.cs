/*
 * A reusable product template holding package dimensions and weight, category, brand and a
 * template file name, with change notification and IDataErrorInfo validation. The indexer checks
 * CategoryID and FileName, and Error joins their messages. Setting CategoryName fills a blank
 * FileName from the category name and CategoryID. So set CategoryID first to get the right number
 * in the default name.
 */
using System;
using System.ComponentModel;
using System.Linq;

namespace JSON.GTA.Lazada.Entity
{
    public class ProductTemplate : INotifyPropertyChanged, IDataErrorInfo
    {
        /// <summary>
        /// The event is backed by a field so [NonSerialized] can keep subscribers out of serialized
        /// state.
        /// </summary>
        [NonSerialized]
        private System.ComponentModel.PropertyChangedEventHandler _propertyChanged;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                this._propertyChanged += value;
            }
            remove
            {
                this._propertyChanged -= value;
            }
        }

        /// <summary>
        /// Raises PropertyChanged with this object as sender, and does nothing when there are no
        /// subscribers.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this._propertyChanged != null)
            {
                this._propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        private string _filename;
        public string FileName
        {
            get
            {
                return _filename;
            }
            set
            {
                if (_filename != value)
                {
                    _filename = value;
                    OnPropertyChanged("FileName");
                }
            }
        }

        private double _packageLength;
        public double PackageLength
        {
            get
            {
                return _packageLength;
            }
            set
            {
                if (_packageLength != value)
                {
                    _packageLength = value;
                    OnPropertyChanged("PackageLength");
                    // Changing any one dimension notifies all three, so views bound to length,
                    // width and height refresh together. No rule in the indexer checks these
                    // fields, so no validation is re-run here.
                    OnPropertyChanged("PackageWidth");
                    OnPropertyChanged("PackageHeight");
                }
            }
        }

        private double _packageWidth;
        public double PackageWidth
        {
            get
            {
                return _packageWidth;
            }
            set
            {
                if (_packageWidth != value)
                {
                    _packageWidth = value;
                    OnPropertyChanged("PackageWidth");
                    OnPropertyChanged("PackageHeight");
                    OnPropertyChanged("PackageLength");
                }
            }
        }

        private double _packageHeight;
        public double PackageHeight
        {
            get
            {
                return _packageHeight;
            }
            set
            {
                if (_packageHeight != value)
                {
                    _packageHeight = value;
                    OnPropertyChanged("PackageHeight");
                    OnPropertyChanged("PackageWidth");
                    OnPropertyChanged("PackageLength");
                }
            }
        }

        private double _packageWeight;
        public double PackageWeight
        {
            get
            {
                return _packageWeight;
            }
            set
            {
                if (_packageWeight != value)
                {
                    _packageWeight = value;
                    OnPropertyChanged("PackageWeight");
                }
            }
        }

        /// <summary>
        /// A CategoryID above zero is required, so the default of 0 fails validation.
        /// </summary>
        private long _categoryID;

        public long CategoryID
        {
            get
            {
                return _categoryID;
            }
            set
            {
                if (_categoryID != value)
                {
                    _categoryID = value;
                    OnPropertyChanged("CategoryID");
                }
            }
        }

        private string _brand;
        public string Brand
        {
            get
            {
                return _brand;
            }
            set
            {
                if (_brand != value)
                {
                    _brand = value;
                    OnPropertyChanged("Brand");
                }
            }
        }

        private string _categoryName;
        public string CategoryName
        {
            get
            {
                return _categoryName;
            }
            set
            {
                if (_categoryName != value)
                {
                    _categoryName = value;
                    OnPropertyChanged("CategoryName");

                    // Only a blank FileName is replaced, so a name the user typed is kept. With
                    // CategoryID 123 and value "Shoes", FileName becomes "Shoes(123)"; if
                    // CategoryID is still 0, it becomes "Shoes(0)".
                    if (string.IsNullOrWhiteSpace(FileName))
                    {
                        // value.ToString() throws on null. So assigning null while FileName is
                        // blank raises NullReferenceException, after CategoryName has already been
                        // stored and notified.
                        FileName = value.ToString() + "(" + CategoryID.ToString() + ")";
                    }
                }
            }
        }

        /// <summary>
        /// ID is a plain auto-property with no notification and no validation.
        /// </summary>
        public Guid ID { get; set; }

        /// <summary>
        /// Gets an error message indicating what is wrong with this object.
        /// </summary>
        public string Error
        {
            get
            {
                // Lists the properties that whole-object validation covers; each name is passed to
                // the indexer below.
                string[] validationProperties = { "CategoryID", "FileName" };

                // Keeps only non-blank messages and joins them with Environment.NewLine. Both
                // fields invalid gives two lines; both valid gives an empty string.
                return string.Join(Environment.NewLine,
                    validationProperties.Where(t => !String.IsNullOrWhiteSpace(t))
                        .Select(t => this[t]).Where(t => !String.IsNullOrWhiteSpace(t))
                );
            }
        }

        /// <summary>
        /// Gets the error message for the property with the given name.
        /// </summary>
        /// <param name="columnName"></param>
        /// <returns></returns>
        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "CategoryID":
                        // Zero or a negative value fails, so a template with no category chosen
                        // reports the category message.
                        if (CategoryID <= 0)
                        {
                            return "分类为必选";
                        }
                        break;
                    case "FileName":
                        // A null, empty or whitespace-only name fails.
                        if (string.IsNullOrWhiteSpace(FileName))
                        {
                            return "模板名称为必填";
                        }
                        break;
                    // Unknown names, including the package fields and null, return an empty string
                    // directly.
                    default:
                        return string.Empty;
                }
                return string.Empty;
            }
        }
    }
}
