/*
 * Represents one Choice platform SKU as a bindable row: product and SKU identifiers, audit and
 * sale flags, status, title, images, linked warehouse and relation products, plus an error text
 * and submit and selection flags. Each backed property stores a value only when it differs, then
 * calls OnPropertyChanged with its own name. Setting Variation also rebuilds Variation1, a
 * one-line form of the same text. Copy pulls the data fields from another instance through these
 * setters, and Clone builds a fresh object through Copy, leaving the row-state fields at their
 * defaults.
 */
using JSON.GTA.Entity;

using System.Linq;
using System.Web;



namespace JSON.GTA.Choice.Entity
{
    /// <summary>
    /// Choice平台Sku商品
    /// </summary>
    public class ChoiceSkuProduct : NotifyPropertyBase
    {
        // 产品ID
        private long _ProductId;
        /// <summary>
        /// 产品ID
        /// </summary>
        public long ProductId
        {
            get => _ProductId;

            set
            {
                // The inequality check keeps a repeated assignment, such as the same value
                // arriving from Copy, from calling OnPropertyChanged.
                if (_ProductId != value)
                {
                    _ProductId = value;
                    OnPropertyChanged(nameof(ProductId));
                }
            }

        }

        // Sku ID
        private long _SkuId;
        /// <summary>
        /// SkuID
        /// </summary>
        public long SkuId
        {
            get => _SkuId;
            set
            {
                if (_SkuId != value)
                {
                    _SkuId = value;
                    OnPropertyChanged(nameof(SkuId));
                }
            }

        }

        // Sku是否已审核
        private bool _SkuAudit;
        /// <summary>
        /// Sku是否已审核
        /// </summary>
        public bool SkuAudit
        {
            get => _SkuAudit;
            set
            {
                if (_SkuAudit != value)
                {
                    _SkuAudit = value;
                    OnPropertyChanged(nameof(SkuAudit));
                }
            }

        }

        // 商品是否已经审核
        private bool _ProductAudit;
        /// <summary>
        /// 商品是否已经审核
        /// </summary>
        public bool ProductAudit
        {
            get => _ProductAudit;
            set
            {
                if (_ProductAudit != value)
                {
                    _ProductAudit = value;
                    OnPropertyChanged(nameof(ProductAudit));
                }
            }

        }

        // Sku编码
        private string _SkuCode;
        /// <summary>
        /// Sku编码
        /// </summary>
        public string SkuCode
        {
            get => _SkuCode;
            set
            {
                // Strings compare by value with !=, so assigning an equal string from another
                // instance calls nothing.
                if (_SkuCode != value)
                {
                    _SkuCode = value;
                    OnPropertyChanged(nameof(SkuCode));
                }
            }

        }

        // Sku属性
        private string _Variation;
        /// <summary>
        /// Sku属性
        /// </summary>
        public string Variation
        {
            get => _Variation;
            set
            {
                if (_Variation != value)
                {
                    _Variation = value;
                    OnPropertyChanged(nameof(Variation));
                    // Variation1 is recomputed only after Variation itself changes: the text is
                    // split by SplitExt on "\r\n" and the pieces are joined with " / ". If
                    // SplitExt returns the lines, "Color:Red\r\nSize:M" becomes "Color:Red /
                    // Size:M", and a single-line value stays as it is.
                    Variation1 = string.Join(" / ", this.Variation.SplitExt("\r\n"));
                }
            }

        }

        // Sku属性
        private string _variation1;
        /// <summary>
        /// Sku属性
        /// </summary>
        public string Variation1
        {
            get => _variation1;
            set
            {
                // Variation1 can also be assigned directly. That value stays until Variation next
                // changes, and assigning Variation its current value does not restore it.
                if (_variation1 != value)
                {
                    _variation1 = value;
                    OnPropertyChanged(nameof(Variation1));
                }
            }

        }

        // Sku是否在销售
        private bool _SkuSaleStatus;
        /// <summary>
        /// sku是否在销售
        /// </summary>
        public bool SkuSaleStatus
        {
            get => _SkuSaleStatus;
            set
            {
                if (_SkuSaleStatus != value)
                {
                    _SkuSaleStatus = value;
                    OnPropertyChanged(nameof(SkuSaleStatus));
                }
            }
        }

        // 商品状态
        private ChoiceOnlineState _ProductStatus;
        /// <summary>
        /// 商品状态
        /// </summary>
        public ChoiceOnlineState ProductStatus
        {
            get => _ProductStatus;
            set
            {
                if (_ProductStatus != value)
                {
                    _ProductStatus = value;
                    OnPropertyChanged(nameof(ProductStatus));
                }
            }

        }

        // 商品标题
        private string _ProductTitle;
        /// <summary>
        /// 商品标题
        /// </summary>
        public string ProductTitle
        {
            get => _ProductTitle;
            set
            {
                if (_ProductTitle != value)
                {
                    _ProductTitle = value;
                    OnPropertyChanged(nameof(ProductTitle));
                }
            }

        }

        // 商品图片
        private string _productImg;
        /// <summary>
        /// 商品图片
        /// </summary>
        public string ProductImg
        {
            get => _productImg;
            set
            {
                if (_productImg != value)
                {
                    _productImg = value;
                    OnPropertyChanged(nameof(ProductImg));
                }
            }

        }

        // sku图片
        private string _skuImg;
        /// <summary>
        /// sku图片
        /// </summary>
        public string SkuImg
        {
            get => _skuImg;
            set
            {
                if (_skuImg != value)
                {
                    _skuImg = value;
                    OnPropertyChanged(nameof(SkuImg));
                }
            }

        }

        /// <summary>
        /// 仓库产品
        /// </summary>
        private ChoiceWarehouseProduct _warehouseProduct;
        /// <summary>
        /// 仓库产品
        /// </summary>
        public ChoiceWarehouseProduct WarehouseProduct
        {
            get => _warehouseProduct;
            set
            {
                // Assigning the same object again calls nothing, while another object, even one
                // made by Clone, is stored and reported.
                if (this._warehouseProduct != value)
                {
                    _warehouseProduct = value;
                    OnPropertyChanged(nameof(WarehouseProduct));
                }
            }

        }

        /// <summary>
        /// 关联产品
        /// </summary>
        private ChoiceRelationProduct _relationProduct;
        /// <summary>
        /// 关联产品
        /// </summary>
        public ChoiceRelationProduct RelationProduct
        {
            get => _relationProduct;
            set
            {
                if (this._relationProduct != value)
                {
                    _relationProduct = value;
                    OnPropertyChanged(nameof(RelationProduct));
                }
            }

        }

        /// <summary>
        /// 错误信息
        /// </summary>
        private string _error;
        /// <summary>
        /// 错误信息
        /// </summary>
        public string Error
        {
            get => _error;
            set
            {
                // Error is set independently of IsSubmit, and neither is carried over by Copy or
                // Clone.
                if (_error != value)
                {
                    _error = value;
                    OnPropertyChanged(nameof(Error));
                }
            }

        }

        /// <summary>
        /// 选择弹出窗体复选框
        /// </summary>
        public bool IsSelect { get; set; }

        /// <summary>
        /// 是否提交成功
        /// </summary>
        private bool _isSubmit;
        /// <summary>
        /// 是否提交成功
        /// </summary>
        public bool IsSubmit
        {
            get => _isSubmit;
            set
            {
                if (_isSubmit != value)
                {
                    _isSubmit = value;
                    OnPropertyChanged(nameof(IsSubmit));
                }
            }

        }
        /// <summary>
        /// copy 信息
        /// </summary>
        /// <param name="choiceSkuProduct">ChoiceSkuProduct</param>
        public void Copy(ChoiceSkuProduct choiceSkuProduct)
        {
            // choiceSkuProduct must not be null, since its members are read straight away. Error,
            // IsSelect and IsSubmit are not copied, and Variation1 is not copied directly but
            // follows from the Variation setter.
            this.ProductId = choiceSkuProduct.ProductId;
            this.SkuId = choiceSkuProduct.SkuId;
            this.SkuAudit = choiceSkuProduct.SkuAudit;
            this.ProductAudit = choiceSkuProduct.ProductAudit;
            this.SkuCode = choiceSkuProduct.SkuCode;
            // If the incoming Variation equals the current one, the setter skips, so this instance
            // keeps whatever Variation1 it already had.
            this.Variation = choiceSkuProduct.Variation;
            this.SkuSaleStatus = choiceSkuProduct.SkuSaleStatus;
            this.ProductStatus = choiceSkuProduct.ProductStatus;
            this.ProductTitle = choiceSkuProduct.ProductTitle;
            this.ProductImg = choiceSkuProduct.ProductImg;
            this.SkuImg = choiceSkuProduct.SkuImg;
            // The linked products are taken through their Clone() rather than shared by reference.
            // A null source stays null through ?. and so clears the field here.
            this.WarehouseProduct = choiceSkuProduct.WarehouseProduct?.Clone();
            this.RelationProduct = choiceSkuProduct.RelationProduct?.Clone();
        }

        public ChoiceSkuProduct Clone() {
            // The new object starts with default fields, so after Copy its Error is null and
            // IsSelect and IsSubmit are false, whatever the source holds. Variation1 is rebuilt
            // from the copied Variation whenever that is not null.
            var choiceSkuProduct = new ChoiceSkuProduct();
            choiceSkuProduct.Copy(this);
            return choiceSkuProduct;
        }

    }

}
