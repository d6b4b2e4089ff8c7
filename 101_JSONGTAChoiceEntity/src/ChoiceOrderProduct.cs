/*
 * Represents one product line of a ChoiceOrder, tied at construction to a shop and to its owning
 * order. Its identity, name, image, quantity and SKU properties raise change notifications.
 * Assigning ChoiceSkuProducts chooses which SKU to display, and each change of the displayed SKU
 * is copied into the selected SKU, so the three SKU properties update in that order. Barcode,
 * ExtendFields, the price and tax fields, the received quantities and IsSelectProductImage are
 * auto-properties that raise nothing.
 */
using JSON.GTA.Entity;
using System.Linq;

namespace JSON.GTA.Choice.Entity
{
    public class ChoiceOrderProduct : NotifyPropertyBase
    {
        int _localId;

        public int LocalId
        {
            get { return _localId; }
            set
            {
                if (_localId != value)
                {
                    _localId = value;
                    OnPropertyChanged("LocalId");
                }
            }
        }

        /// <summary>
        /// Only stores the two references: the product is not added to order.OrderProducts here,
        /// and neither argument is checked for null.
        /// </summary>
        public ChoiceOrderProduct(OnlineShop shop, ChoiceOrder order)
        {
            CurrenctShop = shop;
            OwnerOrder = order;

        }

        /// <summary>
        /// Both references are fixed after construction since their setters are private.
        /// </summary>
        public OnlineShop CurrenctShop { get; private set; }
        public ChoiceOrder OwnerOrder { get; private set; }

        string _imageUrl;

        public string ImageUrl
        {
            get { return _imageUrl; }
            set
            {
                if (_imageUrl != value)
                {
                    _imageUrl = value;
                    OnPropertyChanged("ImageUrl");
                }
            }
        }

        long _productId;

        public long ProductId
        {
            get { return _productId; }
            set
            {
                if (_productId != value)
                {
                    _productId = value;
                    OnPropertyChanged("ProductId");
                }
            }
        }

        string _productName;

        public string ProductName
        {
            get { return _productName; }
            set
            {
                if (_productName != value)
                {
                    _productName = value;
                    OnPropertyChanged("ProductName");
                }
            }
        }

        string _storeCode;

        public string StoreCode
        {
            get { return _storeCode; }
            set
            {
                if (_storeCode != value)
                {
                    _storeCode = value;
                    OnPropertyChanged("StoreCode");
                }
            }
        }

        int _quantity;

        /// <summary>
        /// Changing Quantity does not refresh the owning order's OrderProductQuantity; that total
        /// is recomputed only when the order's OrderProducts array is reassigned.
        /// </summary>
        public int Quantity
        {
            get { return _quantity; }
            set
            {
                if (_quantity != value)
                {
                    _quantity = value;
                    OnPropertyChanged("Quantity");
                }
            }
        }

        /// <summary>
        /// Source of the owning order's StoreCodes text. It raises no notification, so the order
        /// sees a change only when its UpdateStoreCodes runs.
        /// </summary>
        public string Barcode { get; set; }

        public string ExtendFields { get; set; }

        public double NoTaxPurchaseAmountDec { get; set; }

        public double PurchaseAmountDec { get; set; }

        public double NoTaxPurchasePriceDec { get; set; }

        public double PurchasePriceDec { get; set; }

        public double TaxRate { get; set; }

        public int ReceivedDefectiveQty { get; set; }

        public int ReceivedNormalQty { get; set; }

        ChoiceSkuProduct _selectChoiceSkuProduct;

        /// <summary>
        /// Can be set on its own without touching DisplayChoiceSkuProduct, but is overwritten with
        /// the displayed SKU each time that property changes.
        /// </summary>
        public ChoiceSkuProduct SelectChoiceSkuProduct
        {
            get { return _selectChoiceSkuProduct; }
            set
            {
                if (_selectChoiceSkuProduct != value)
                {
                    _selectChoiceSkuProduct = value;
                    OnPropertyChanged("SelectChoiceSkuProduct");
                }
            }
        }

        ChoiceSkuProduct _displayChoiceSkuProduct;

        public ChoiceSkuProduct DisplayChoiceSkuProduct
        {
            get { return _displayChoiceSkuProduct; }
            set
            {
                if (_displayChoiceSkuProduct != value)
                {
                    _displayChoiceSkuProduct = value;
                    OnPropertyChanged("DisplayChoiceSkuProduct");
                    // Runs after the "DisplayChoiceSkuProduct" notification, and raises
                    // "SelectChoiceSkuProduct" only if the selection held a different SKU.
                    SelectChoiceSkuProduct = DisplayChoiceSkuProduct;
                }
            }
        }

        ChoiceSkuProduct[] _choiceSkuProducts;

        public ChoiceSkuProduct[] ChoiceSkuProducts
        {
            get { return _choiceSkuProducts; }
            set
            {
                // Compared by reference, so the display choice below is redone only when a
                // different array instance is assigned.
                if (_choiceSkuProducts != value)
                {
                    _choiceSkuProducts = value;
                    OnPropertyChanged("ChoiceSkuProducts");
                    // When the IsEmptyAndGreaterThanZero check passes, the first SKU with IsSelect
                    // set is displayed, falling back to the first SKU. For example, [A, B flagged,
                    // C flagged] displays B, and [A, B] with no flags displays A. Otherwise
                    // nothing is displayed, which also clears SelectChoiceSkuProduct.
                    if (_choiceSkuProducts.IsEmptyAndGreaterThanZero())
                    {
                        DisplayChoiceSkuProduct = _choiceSkuProducts.FirstOrDefault(o => o.IsSelect);
                        // When no SKU is flagged, the assignment above has just set the display to
                        // null (if it was not null already). Listeners therefore see a null
                        // display and selection before the fallback SKU is assigned.
                        if (DisplayChoiceSkuProduct == null)
                        {
                            DisplayChoiceSkuProduct = _choiceSkuProducts.FirstOrDefault();
                        }
                    }
                    else
                    {
                        DisplayChoiceSkuProduct = null;
                    }
                }
            }
        }





        public bool IsSelectProductImage
        {
            get;
            set;
        }
    }
}
