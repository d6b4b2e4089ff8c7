/*
 * Holds one product template for data binding: a name, optional package dimensions and weight, a
 * delivery choice, a category and a list of product properties. Each setter raises PropertyChanged
 * only when the stored value really changes. The property list is kept twice: as an array that XML
 * serialization writes, and as a read-only collection for binding. The two setters copy into each
 * other, guarded by a shared flag. ProductStere works out a rounded volume, IsNullError tells
 * whether any optional field is filled, and IDataErrorInfo validation checks only the template
 * name.
 */
namespace JSON.GTA.Arise.BLL
{
    using JSON.GTA.Arise.Entity;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Xml.Serialization;

    /// <summary>
    /// 商品信息模板
    /// </summary>
    [Serializable]
    public class ProductTemplateData : INotifyPropertyChanged, IDataErrorInfo
    {
        /// <summary>
        /// The handler lives in an explicit field so it can be marked NonSerialized; binary
        /// serialization then skips any subscribers, and a deserialized instance starts with none.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        private string _templateName;
        private double? _packageLength;
        private double? _packageWidth;
        private double? _packageHeight;
        private double? _packageWeight;
        private DeliverySelfType? _deliverySelf;
        /// <summary>
        /// Both list fields start empty rather than null, so ProductStere-style reads and ToArray
        /// calls work on a fresh instance.
        /// </summary>
        private AriseProductProperty[] _productPropertyOld = new AriseProductProperty[0];
        private ReadOnlyCollection<AriseProductProperty> _productProperty = new ReadOnlyCollection<AriseProductProperty>(new List<AriseProductProperty>());
        private long _categoryId;
        private string _categoryName;
        /// <summary>
        /// Re-entrancy flag shared by the two property-list setters; it is true only while one
        /// setter is pushing its value into the other.
        /// </summary>
        private bool isUpdate;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                // Delegate.Combine appends, so a handler added twice is invoked twice per change.
                this._propertyChanged = (PropertyChangedEventHandler)Delegate.Combine(this._propertyChanged, value);
            }
            remove
            {
                this._propertyChanged = (PropertyChangedEventHandler)Delegate.Remove(this._propertyChanged, value);
            }
        }

        /// <summary>
        /// Raised synchronously on the caller's thread; with no subscribers it does nothing.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this._propertyChanged != null)
            {
                this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// 模板名称
        /// </summary>
        public string TemplateName
        {
            get
            {
                return this._templateName;
            }
            set
            {
                if (this._templateName != value)
                {
                    this._templateName = value;
                    this.OnPropertyChanged("TemplateName");
                }
            }
        }

        /// <summary>
        /// 包长
        /// </summary>
        public double? PackageLength
        {
            get
            {
                return this._packageLength;
            }
            set
            {
                double? oldValue = this._packageLength;
                double? newValue = value;
                // Null-aware inequality: moving from null to 0 gives equal GetValueOrDefault
                // results (0 and 0) but different HasValue, so the change is still stored and
                // announced.
                if (((oldValue.GetValueOrDefault() != newValue.GetValueOrDefault()) || (oldValue.HasValue != newValue.HasValue)))
                {
                    this._packageLength = value;
                    this.OnPropertyChanged("PackageLength");
                }
            }
        }

        /// <summary>
        /// 包宽
        /// </summary>
        public double? PackageWidth
        {
            get
            {
                return this._packageWidth;
            }
            set
            {
                double? oldValue = this._packageWidth;
                double? newValue = value;
                // Same null-aware comparison as PackageLength.
                if (((oldValue.GetValueOrDefault() != newValue.GetValueOrDefault()) || (oldValue.HasValue != newValue.HasValue)))
                {
                    this._packageWidth = value;
                    this.OnPropertyChanged("PackageWidth");
                }
            }
        }

        /// <summary>
        /// 包高
        /// </summary>
        public double? PackageHeight
        {
            get
            {
                return this._packageHeight;
            }
            set
            {
                double? oldValue = this._packageHeight;
                double? newValue = value;
                // Same null-aware comparison as PackageLength.
                if (((oldValue.GetValueOrDefault() != newValue.GetValueOrDefault()) || (oldValue.HasValue != newValue.HasValue)))
                {
                    this._packageHeight = value;
                    this.OnPropertyChanged("PackageHeight");
                }
            }
        }

        /// <summary>
        /// 包重
        /// </summary>
        public double? PackagWeight
        {
            get
            {
                return this._packageWeight;
            }
            set
            {
                double? oldValue = this._packageWeight;
                double? newValue = value;
                if (((oldValue.GetValueOrDefault() != newValue.GetValueOrDefault()) || (oldValue.HasValue != newValue.HasValue)))
                {
                    this._packageWeight = value;
                    // The notification string must match the property name exactly as spelled,
                    // PagkagWeight without the second e, or bound views will not refresh.
                    this.OnPropertyChanged("PackagWeight");
                }
            }
        }

        /// <summary>
        /// 是否自送
        /// </summary>
        public DeliverySelfType? DeliverySelf
        {
            get
            {
                return this._deliverySelf;
            }
            set
            {
                DeliverySelfType? oldValue = this._deliverySelf;
                DeliverySelfType? newValue = value;
                // For an enum, GetValueOrDefault yields the zero member, so the HasValue test is
                // what separates null from that member.
                if (((oldValue.GetValueOrDefault() != newValue.GetValueOrDefault()) || (oldValue.HasValue != newValue.HasValue)))
                {
                    this._deliverySelf = value;
                    this.OnPropertyChanged("DeliverySelf");
                }
            }
        }

        /// <summary>
        /// 包体积
        /// </summary>
        public double? ProductStere
        {
            get
            {
                // Lifted multiplication gives null if any dimension is null. For example, 10 × 20
                // × 1.5 gives 300, which is then passed to ConvertExt.ToRound with 2 digits.
                // Changing a dimension raises no notification for ProductStere itself.
                double? volume = this.PackageLength * this.PackageWidth * this.PackageHeight;
                if (!volume.HasValue)
                {
                    return null;
                }
                return new double?(ConvertExt.ToRound(volume.GetValueOrDefault(), 2));
            }
        }

        public long CategoryId
        {
            get
            {
                return this._categoryId;
            }
            set
            {
                if (this._categoryId != value)
                {
                    this._categoryId = value;
                    this.OnPropertyChanged("CategoryId");
                }
            }
        }

        public string CategoryName
        {
            get
            {
                return this._categoryName;
            }
            set
            {
                if (this._categoryName != value)
                {
                    this._categoryName = value;
                    this.OnPropertyChanged("CategoryName");
                }
            }
        }

        /// <summary>
        /// 商品扩展属性（一级类目）
        /// </summary>
        [XmlArray(ElementName = "ProductPropertysOld")]
        public AriseProductProperty[] ProductPropertysOld
        {
            get
            {
                return this._productPropertyOld;
            }
            set
            {
                // This is a reference comparison. Assigning a new array with identical contents
                // still counts as a change and triggers the sync.
                if (this._productPropertyOld != value)
                {
                    this._productPropertyOld = value;
                    this.OnPropertyChanged("ProductPropertysOld");
                    // When this setter is reached from the ProductPropertys setter, the flag is
                    // already set, so the method returns here instead of bouncing back.
                    if (this.isUpdate)
                    {
                        return;
                    }
                    this.isUpdate = true;
                    // XmlSerializer assigns a freshly read array through this setter, so the bound
                    // collection is rebuilt after deserialization. The collection wraps this same
                    // array without copying it, so element writes to the array show through it.
                    this.ProductPropertys = new ReadOnlyCollection<AriseProductProperty>(this.ProductPropertysOld);
                    this.isUpdate = false;
                }
            }
        }

        /// <summary>
        /// 商品扩展属性（一级类目）
        /// </summary>
        [XmlIgnore]
        public ReadOnlyCollection<AriseProductProperty> ProductPropertys
        {
            get
            {
                return this._productProperty;
            }
            set
            {
                // Reference comparison, as in ProductPropertysOld.
                if (this._productProperty != value)
                {
                    this._productProperty = value;
                    this.OnPropertyChanged("ProductPropertys");
                    if (this.isUpdate)
                    {
                        return;
                    }
                    this.isUpdate = true;
                    // ToArray copies, so the serialized array is a snapshot of the collection at
                    // this moment.
                    this.ProductPropertysOld = this.ProductPropertys.ToArray<AriseProductProperty>();
                    this.isUpdate = false;
                }
            }
        }

        /// <summary>
        /// Returns true only when every dimension, the weight and DeliverySelf are null and
        /// CategoryId is 0 or below. TemplateName, CategoryName and the property lists are not
        /// checked. Setting only PackagWeight = 1.5 makes it return false.
        /// </summary>
        public bool IsNullError()
        {
            if (this.PackageLength.HasValue || this.PackageWidth.HasValue || this.PackageHeight.HasValue || this.PackagWeight.HasValue || this.DeliverySelf.HasValue || (this.CategoryId > 0L))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The object-level error is just the TemplateName message, or an empty string when the
        /// name is filled in.
        /// </summary>
        public string Error
        {
            get
            {
                return this["TemplateName"];
            }
        }

        /// <summary>
        /// Not written to XML and settable only inside this assembly, so a template loaded from XML
        /// has Guid.Empty until code here assigns it.
        /// </summary>
        [XmlIgnore]
        public Guid ID { get; internal set; }

        public string this[string columnName]
        {
            get
            {
                // Any other column name, and any name that is not whitespace-only, yields an empty
                // string, which binding treats as valid.
                if ((columnName == "TemplateName") && string.IsNullOrWhiteSpace(this.TemplateName))
                {
                    return "模板名不能为空";
                }
                return string.Empty;
            }
        }
    }
}
