/*
 * Models one SKU row in an editable price grid: supply price, code, enabled status, package
 * dimensions and per-warehouse stock. The SKU's property list is fixed at construction as a
 * read-only view. Status and IsStatus mirror each other through their setters. Assigning
 * SkuWarehouseStocks wires each stock entry back to OnSellableQuantity, so the summed
 * WarehouseStocksCount follows changes in sellable quantity. The string indexer supplies
 * IDataErrorInfo messages for price and package values that are not positive.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

using JSON.GTA.Choice.Entity.Enum;
using JSON.GTA.Entity;
using JSON.GTA.ComponentModel;
using JSON.GTA.Ali.Entity;

namespace JSON.GTA.Choice.Entity
{
    public class ChoiceProductSkuPrice:NotifyPropertyBase,IDataErrorInfo,ITranslate
    {
        /// <summary>
        /// A null list throws ArgumentNullException. Otherwise ReadOnlyCollection wraps the
        /// caller's list without copying it, so later changes the caller makes to that list still
        /// show through SkuPropertyList.
        /// </summary>
        public ChoiceProductSkuPrice(IList<AliProductSkuProperty> skuPropertyList)
        {
            if (skuPropertyList == null)
            {
                throw new ArgumentNullException("skuPropertyList");
            }

            SkuPropertyList = new ReadOnlyCollection<AliProductSkuProperty>(skuPropertyList);
                
        }
        /// <summary>
        /// The setter is private, so the property list can only be supplied through the
        /// constructor.
        /// </summary>
        public ReadOnlyCollection<AliProductSkuProperty> SkuPropertyList { get; private set; }

        public Int64 SkuId { get; set; }

        public string Id { get; set; }

        #region
        private double _supplyPrice;
        /// <summary>
        ///供货价
        /// </summary>
        public double SupplyPrice 
        {
            get
            {
                return _supplyPrice;
            }
            set
            {
                if (this._supplyPrice != value)
                {
                    this._supplyPrice = value;
                    OnPropertyChanged("SupplyPrice");
                }
            }
        } 
        #endregion

        public string PricePropertsy { get; set; }

        public string PricePropertsyID { get; set; }

        #region
        private string _skuCode;
        /// <summary>
        ///SKU编码 
        /// </summary>
        [TranslateAble]
        public string SkuCode 
        {
            get
            {
                return _skuCode;
            }
            set
            {
                // The raw value is compared with the stored, already-trimmed value before
                // trimming. So assigning " A1 " over "A1" still raises SkuCode, even though the
                // stored text ends up the same. Null is stored as null.
                if (this._skuCode != value)
                {
                    this._skuCode = value;
                    if (this._skuCode != null)
                    {
                        this._skuCode = this._skuCode.Trim();
                    }
                    OnPropertyChanged("SkuCode");
                }
            }
        } 
        #endregion

        #region
        private ProductSkuStatus _status;
        /// <summary>
        /// SKU状态
        /// </summary>
        public ProductSkuStatus Status 
        {
            get
            {
                return _status;
            }
            set
            {
                if (this._status != value)
                {
                    this._status = value;
                    OnPropertyChanged("Status");
                    // Status and IsStatus feed each other, and the loop ends because each setter
                    // returns early on an equal value. For example, switching Status from active
                    // to inactive sets IsStatus to false. That setter writes inactive back to
                    // Status, which already holds inactive, so nothing more happens.
                    this.IsStatus = this.Status == ProductSkuStatus.active;
                }
            }
        }
        #endregion

        /// <summary>
        /// _isStatus starts as true, so a new SKU reads as enabled before Status is ever assigned.
        /// </summary>
        private bool _isStatus = true;
        public bool IsStatus 
        {
            get { 
            return _isStatus; 
            }
            set {
                if (this._isStatus != value)
                {
                    
                    this._isStatus = value;
                    OnPropertyChanged("IsStatus");

                    // Any Status other than active maps IsStatus to false. If IsStatus was true at
                    // that moment, this branch then replaces that Status with inactive.
                    if (this.IsStatus)
                    {
                        this.Status = ProductSkuStatus.active;
                    }else{
                        this.Status = ProductSkuStatus.inactive;
                    }
                    
                }
            }
        }


        #region
        private double _packageLength;
        /// <summary>
        /// 包装尺寸-长 
        /// </summary>
        public double PackageLength 
        { 
            get 
            { 
                return _packageLength; 
            }
            set
            {
                if (this._packageLength != value)
                {
                    this._packageLength = value;
                    OnPropertyChanged("PackageLength");
                }
            }

        } 
        #endregion

        #region
        private double _packageWidth;
        /// <summary>
        /// 包装尺寸-宽 
        /// </summary>   
        public double PackageWidth 
        {
            get
            {
                return _packageWidth;
            }
            set
            {
                if (this._packageWidth != value)
                {
                    this._packageWidth = value;
                    OnPropertyChanged("PackageWidth");
                }
            }
        } 
        #endregion

        #region
        private double _packageHeight;
        /// <summary>
        /// 包装尺寸-高
        /// </summary>
        public double PackageHeight 
        {
            get
            {
                return _packageHeight;
            }
            set
            {
                if (this._packageHeight != value)
                {
                    this._packageHeight = value;
                    OnPropertyChanged("PackageHeight");
                }
            }
        } 
        #endregion

        #region
        private double _packagWeight;
        /// <summary>
        /// 包裹重量
        /// </summary>
        public double PackagWeight 
        {
            get
            {
                return _packagWeight;
            }
            set
            {
                if (this._packagWeight != value)
                {
                    this._packagWeight = value;
                    OnPropertyChanged("PackagWeight");
                }
            }
        } 
        #endregion

        #region
        private ProductSkuWarehouseStocks[] _skuWarehouseStocks;
        /// <summary>
        /// 商品库存对象数组
        /// </summary>
        public ProductSkuWarehouseStocks[] SkuWarehouseStocks 
        {
            get
            {
                return _skuWarehouseStocks;
            }
            set
            {
                if (this._skuWarehouseStocks != value)
                {
                    this._skuWarehouseStocks = value;
                    OnPropertyChanged("SkuWarehouseStocks");
                    //注册仓可卖数量变更联动
                    if (SkuWarehouseStocks.IsEmptyAndGreaterThanZero())
                    {
                        foreach (ProductSkuWarehouseStocks item in SkuWarehouseStocks)
                        {
                            item.OnSellableQuantity = OnSellableQuantity;
                        }
                        OnSellableQuantity();
                    }
                    else
                    {
                        WarehouseStocksCount = 0; 
                    }
                    
                    
                }
            }
        } 
        #endregion

        /// <summary>
        ///仓可卖数量汇总计算
        /// </summary>
        public void OnSellableQuantity()
        {
            // Sums SellableQuantity over every entry; for example, 4, 0 and 6 give 10. The
            // WarehouseStocksCount setter then notifies only if the total changed.
            this.WarehouseStocksCount = SkuWarehouseStocks.Sum(o => o.SellableQuantity);
            
        }

        #region
        private long _warehouseStocksCount;
        /// <summary>
        /// 仓可卖数量汇总
        /// </summary>
        public long WarehouseStocksCount 
        {
            get
            {
                return _warehouseStocksCount;
            }
            set
            {
                if (this._warehouseStocksCount != value)
                {
                    this._warehouseStocksCount = value;
                    OnPropertyChanged("WarehouseStocksCount");
                }
            }
        }
        #endregion

        /// <summary>
        /// This is the IDataErrorInfo per-column check: an empty string means valid, and any other
        /// string is the message to show. Only the five listed columns are checked, and each
        /// rejects zero and negative values. For example, PackageLength 0 or -1 returns the length
        /// message, while 0.1 passes. Every other column name returns empty.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "SupplyPrice":
                        if (this.SupplyPrice <= 0)
                        {
                            return "请输入正确的供货价！";
                        }
                    break;
                    case "PackagWeight":
                    if (this.PackagWeight <= 0)
                    {
                        return "重量需大于零！";
                    }
                    break;
                    case "PackageLength":
                    if (this.PackageLength <= 0)
                    {
                        return "长需大于零！";
                    }
                    break;
                    case "PackageWidth":
                    if (this.PackageWidth <= 0)
                    {
                        return "宽需大于零！";
                    }
                    break;
                    case "PackageHeight":
                    if (this.PackageHeight <= 0)
                    {
                        return "高需大于零！";
                    }
                    break;
                    default:
                        break;
                }
                return string.Empty;
            }
        }

        public string Error
        {
            get { return this.GetError(); }
        }

        public string ProductImage { get; set; }


    }
}
