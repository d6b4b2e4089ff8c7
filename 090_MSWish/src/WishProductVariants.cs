/*
 * Holds one product variant as a bindable object whose setters raise PropertyChanged for views,
 * plus flags that track edits, pending image and variant updates, and upload results.
 * TargetInventory works together with Inventory and IsChanged: a stored target of zero reads as
 * the current inventory, and assigning a target that differs from the inventory sets IsChanged,
 * which nothing here sets back to false. CompareTo checks a fixed list of listing fields in order
 * and returns zero only when all of them match as text.
 */
using System;
using System.Web;
using System.ComponentModel;

namespace MS.Wish
{
    /// <summary>
    /// Most setters raise PropertyChanged only on a real change; TargetInventory and IsChanged
    /// raise on every assignment, and ShippingMinTime raises a change for ShippingMaxTime as well.
    /// </summary>
    public class WishProductVariants:INotifyPropertyChanged
    {
        /// <summary>
        /// NonSerialized keeps attached handlers out of binary serialization of a variant.
        /// </summary>
        [field: NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        private bool _isSelected;
        private Int64 _seqID;
        /// <summary>
        /// A public field, so changing it raises no PropertyChanged and views bound to it do not
        /// refresh.
        /// </summary>
        public bool isNew = false;
        private string _variantsID;
        private string _sKU;
        private string _color;
        private string _size;
        private string _sizeAttribute;
        private int _inventory;
        /// <summary>
        /// Zero here means no separate target; the TargetInventory getter then reports Inventory
        /// instead.
        /// </summary>
        private int _targetInventory;
        private bool _isChanged;
        private double _price;
        private double _shippingCost;
        private double? _msrp;
        private bool _enabled;
        private int _shippingMaxTime;
        private int _shippingMinTime;
        private WishProductImage _mainImage;
        private string _variantErrorMessage;
        private bool _isUpdateImage;
        private bool _isUpdateVariants;
        private bool _isUploadSuccess=false;
        /// <summary>
        /// Variants start enabled; the change raised here reaches no one, since no handler can be
        /// attached during construction.
        /// </summary>
        public WishProductVariants() {
            this.Enabled = true;
        }

        /// <summary>
        /// Explicit accessors store subscribers in the private delegate that OnPropertyChanged
        /// invokes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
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
        /// The null check avoids invoking the delegate when nothing has subscribed.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (this._propertyChanged != null)
            {
                this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;
                    this.OnPropertyChanged("IsSelected");
                }
            }
        }

        public Int64 SeqID
        {
            get { return this._seqID; }
            set
            {
                if (this._seqID != value)
                {
                    this._seqID = value;
                    this.OnPropertyChanged("SeqID");
                }
            }
        }

        /// <summary>
        /// A plain auto-property, so setting it raises no PropertyChanged and it is not part of
        /// CompareTo.
        /// </summary>
        public string VariantsErpID { get; set; }

        public string VariantsID
        {
            get { return this._variantsID; }
            set
            {
                if (this._variantsID != value)
                {
                    this._variantsID = value;
                    this.OnPropertyChanged("VariantsID");
                }
            }
        }

        public string SKU
        {
            get { return this._sKU; }
            set
            {
                if (this._sKU != value)
                {
                    this._sKU = value;
                    this.OnPropertyChanged("SKU");
                }
            }
        }

        public string Color
        {
            get { return this._color; }
            set
            {
                if (this._color != value)
                {
                    this._color = value;
                    this.OnPropertyChanged("Color");
                }
            }
        }

        public string Size
        {
            get { return this._size; }
            set
            {
                if (this._size != value)
                {
                    this._size = value;
                    this.OnPropertyChanged("Size");
                }
            }
        }

        public string SizeAttribute
        {
            get { return this._sizeAttribute; }
            set
            {
                if (this._sizeAttribute != value)
                {
                    this._sizeAttribute = value;
                    this.OnPropertyChanged("SizeAttribute");
                }
            }
        }

        public int Inventory
        {
            get { return this._inventory; }
            set
            {
                if (this._inventory != value)
                {
                    this._inventory = value;
                    this.OnPropertyChanged("Inventory");
                }
            }
        }

        /// <summary>
        /// Target stock level for this variant; when no separate target is stored it mirrors
        /// Inventory, so a new variant shows its current stock as the target.
        /// </summary>
        public int TargetInventory
        {
            get
            {
                // Zero stored means follow Inventory: with Inventory 50 and nothing stored, this
                // returns 50, and it keeps following later Inventory changes.
                if (this._targetInventory == 0)
                {
                    return Inventory;
                }
                else
                {
                    return this._targetInventory;
                }
            }
            set
            {
                // With stock on hand, a target equal to the stock or a first zero is stored as the
                // stock itself and leaves IsChanged alone; any other value is stored and marks the
                // variant changed.
                if (this.Inventory != 0)
                {
                    // Example: Inventory 50, nothing stored, assigning 0 stores 50, so the target
                    // now stays at 50 even if Inventory later changes.
                    if (this._targetInventory == 0 && value == 0)
                    {
                        this._targetInventory = Inventory;
                    }
                    else
                    {
                        // Example: Inventory 50, assigning 80 stores 80 and sets IsChanged;
                        // assigning 50 afterwards stores 50 but leaves IsChanged true, since
                        // nothing here clears it.
                        if (value == this.Inventory)
                        {
                            this._targetInventory = Inventory;
                        }
                        else
                        {
                            this._targetInventory = value;
                            this.IsChanged = true;
                        }
                    }
                }
                else
                {
                    // With no stock, the value is stored as given; example: assigning 10 stores 10
                    // and sets IsChanged, while assigning 0 stores 0 and the getter keeps
                    // reporting Inventory.
                    this._targetInventory = value;
                    if (value != this.Inventory)
                    {
                        this.IsChanged = true;
                    }
                }

                // Raised on every assignment, even when the stored target is unchanged, so views
                // always re-read the target.
                this.OnPropertyChanged("TargetInventory");

            }
        }

        /// <summary>
        /// Marks a variant whose target inventory was edited away from its stock; TargetInventory
        /// only ever sets it to true, so callers reset it to false themselves.
        /// </summary>
        public bool IsChanged
        {
            get
            {
                return _isChanged;
            }
            set
            {
                // The comparison goes through the getter, which returns the same field, so the
                // store is skipped when the value is unchanged.
                if (this.IsChanged != value)
                {
                    _isChanged = value;
                }
                // Raised even when the value did not change, so each TargetInventory edit away
                // from the stock produces a fresh IsChanged notification.
                this.OnPropertyChanged("IsChanged");

            }
        }

        /// <summary>
        /// 价格
        /// </summary>
        public double Price
        {
            get { return this._price; }
            set
            {
                if (this._price != value)
                {
                    this._price = value;
                    this.OnPropertyChanged("Price");
                }
            }
        }
        /// <summary>
        /// 运费
        /// </summary>
        public double ShippingCost
        {
            get { return this._shippingCost; }
            set
            {
                if (this._shippingCost != value)
                {
                    this._shippingCost = value;
                    this.OnPropertyChanged("ShippingCost");
                }
            }
        }
        /// <summary>
        /// 市场价
        /// </summary>
        public double? Msrp
        {
            // Null means no market price was given; CompareTo turns null into empty text, so a
            // null and a set price compare as different.
            get { return _msrp; }
            set
            {
                if (this._msrp != value)
                {
                    this._msrp = value;
                    this.OnPropertyChanged("Msrp");
                }
            }
        }

        public bool Enabled
        {
            get { return this._enabled; }
            set
            {
                if (this._enabled != value)
                {
                    this._enabled = value;
                    this.OnPropertyChanged("Enabled");
                }
            }
        }
        /// <summary>
        /// 最大配送时效
        /// </summary>
        public int ShippingMaxTime
        {
            get { return this._shippingMaxTime; }
            set
            {
                if (this._shippingMaxTime != value)
                {
                    this._shippingMaxTime = value;
                    this.OnPropertyChanged("ShippingMaxTime");
                }
            }
        }

        /// <summary>
        /// 最小配送时效
        /// </summary>
        public int ShippingMinTime
        {
            get { return this._shippingMinTime; }
            set
            {
                if (this._shippingMinTime != value)
                {
                    this._shippingMinTime = value;
                    this.OnPropertyChanged("ShippingMinTime");
                    // Changing the minimum also raises a change for ShippingMaxTime, so anything
                    // bound to the maximum re-evaluates whenever the minimum moves.
                    this.OnPropertyChanged("ShippingMaxTime");
                }
            }
        }

        public WishProductImage MainImage
        {
            get { return this._mainImage; }
            set
            {
                if (this._mainImage != value)
                {
                    this._mainImage = value;
                    this.OnPropertyChanged("MainImage");
                }
            }
        }

        public string VariantsErrorMessage
        {
            get { return _variantErrorMessage; }
            set
            {
                if (_variantErrorMessage != value)
                {
                    _variantErrorMessage = value;
                    this.OnPropertyChanged("VariantsErrorMessage");
                }
            }
        }

        public bool IsUpdateImage
        {
            get { return _isUpdateImage; }
            set
            {
                if (_isUpdateImage != value)
                {
                    _isUpdateImage = value;
                    this.OnPropertyChanged("IsUpdateImage");
                }
            }
        }

        public bool IsUpdateVariants
        {
            get { return _isUpdateVariants; }
            set
            {
                if (_isUpdateVariants != value)
                {
                    _isUpdateVariants = value;
                    this.OnPropertyChanged("IsUpdateVariants");
                }
            }
        }

        public bool IsUploadSuccess
        {
            get { return _isUploadSuccess; }
            set
            {
                if (_isUploadSuccess != value)
                {
                    _isUploadSuccess = value;
                    this.OnPropertyChanged("IsUploadSuccess");
                }
            }
        }

        /// <summary>
        /// Orders two variants by their listed fields in a fixed sequence: color, enabled flag,
        /// inventory, main image address, market price, price, shipping cost, maximum and minimum
        /// shipping time, then size. The first non-zero string comparison decides; the other
        /// variant's value is the first argument, so the order is the reverse of comparing this
        /// variant first. A result of zero means all ten fields match as text, while SKU, IDs,
        /// SizeAttribute and the target inventory are not checked, and the other variant must not
        /// be null.
        /// </summary>
        public int CompareTo(WishProductVariants other)
        {
            int result = 0;
            result = string.Compare(other.Color, this.Color);
            if (result == 0)
            {
                // Booleans and numbers are compared by their ToString text, so matching values
                // always give zero, and two variants equal in these fields fall through to the
                // next comparison.
                result = string.Compare(other.Enabled.ToString(), this.Enabled.ToString());
                if (result == 0)
                {
                    result = string.Compare(other.Inventory.ToString(), this.Inventory.ToString());
                    if (result == 0)
                    {
                        // The null-conditional operator turns a missing main image into a null
                        // address, and string.Compare places null before any text, so one variant
                        // with an image and one without never compare equal.
                        result = string.Compare(other.MainImage?.ImageUri, this.MainImage?.ImageUri);
                        if (result == 0)
                        {
                            // Msrp is nullable, and a null value's ToString is empty text, so a
                            // null market price matches only another null one.
                            result = string.Compare(other.Msrp.ToString(), this.Msrp.ToString());
                            if (result == 0)
                            {
                                result = string.Compare(other.Price.ToString(), this.Price.ToString());
                                if (result == 0)
                                {
                                    result = string.Compare(other.ShippingCost.ToString(), this.ShippingCost.ToString());
                                    if (result == 0)
                                    {
                                        result = string.Compare(other.ShippingMaxTime.ToString(), this.ShippingMaxTime.ToString());
                                        if (result == 0)
                                        {
                                            result = string.Compare(other.ShippingMinTime.ToString(), this.ShippingMinTime.ToString());
                                            if (result == 0)
                                            {
                                                // Size is the last field checked, so two variants
                                                // differing only in size still produce a non-zero
                                                // result here.
                                                result = string.Compare(other.Size, this.Size);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Zero here means every compared field matched.
            return result;
        }
    }
}
