/*
 * View model for one customs line of an order, built from a LogisticsProduct2 and then edited
 * through data binding. The constructor copies the product's values and gives the line its own
 * three-entry unit list with "PCE" selected. Each setter raises PropertyChanged only on an actual
 * change, and HYOrder.Reset creates one of these per source product. Validation through
 * IDataErrorInfo requires only the English customs name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JSON.GTA.API.Contract;
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace JSON.GTA.Logistics.HY_express
{
    /// <summary>
    /// 产品数据
    /// </summary>
    public class OrderProduct : INotifyPropertyChanged, IDataErrorInfo
    {
        /// <summary>
        /// Backing delegate for the explicit event accessors; [NonSerialized] keeps subscribers out
        /// of any serialized form.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        /// <summary>
        /// With no subscribers, the null check turns raising the event into a no-op.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private string _skuCode;

        /// <summary>
        /// 填写交运接口生产的SKUCODE（没有传交运接口SKUCODE，可以填写系统参考号）
        /// </summary>
        public string SkuCode
        {
            get { return _skuCode; }
            set
            {
                if (_skuCode != value)
                {
                    _skuCode = value;
                    OnPropertyChanged("SkuCode");
                }
            }
        }
        double unitPrice;

        /// <summary>
        /// 物品单价
        /// </summary>
        public double UnitPrice
        {
            get { return unitPrice; }
            set
            {
                // Doubles are compared exactly, so assigning NaN again still raises, because NaN
                // never equals itself.
                if (unitPrice != value)
                {
                    unitPrice = value;
                    OnPropertyChanged("UnitPrice");
                }
            }
        }
        string remark;

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get { return remark; }
            set
            {
                if (remark != value)
                {
                    remark = value;
                    OnPropertyChanged("Remark");
                }
            }
        }
        string skuProperties;

        /// <summary>
        /// 物品属性 eg：红色；XL; 等
        /// </summary>
        public string SkuProperties
        {
            get { return skuProperties; }
            set
            {
                if (skuProperties != value)
                {
                    skuProperties = value;
                    OnPropertyChanged("SkuProperties");
                }
            }
        }

        /// <summary>
        /// The constructor does not fill StorageNo, CustomsHsCode or Material, so they start null
        /// until edited.
        /// </summary>
        string storageNo;

        /// <summary>
        /// 物品商品货号(库存量单位)
        /// </summary>
        public string StorageNo
        {
            get { return storageNo; }
            set
            {
                if (storageNo != value)
                {
                    storageNo = value;
                    OnPropertyChanged("StorageNo");
                }
            }
        }

        double declareValue;

        /// <summary>
        /// 申报价值
        /// </summary>
        public double DeclareValue
        {
            get { return declareValue; }
            set
            {
                if (declareValue != value)
                {
                    declareValue = value;
                    OnPropertyChanged("DeclareValue");
                }
            }
        }

        double weight;

        /// <summary>
        /// 重量(kg)
        /// </summary>
        public double Weight
        {
            get { return weight; }
            set
            {
                if (weight != value)
                {
                    weight = value;
                    OnPropertyChanged("Weight");
                }
            }
        }
        int quantity;

        /// <summary>
        /// 数量
        /// </summary>
        public int Quantity
        {
            get { return quantity; }
            set
            {
                if (quantity != value)
                {
                    quantity = value;
                    OnPropertyChanged("Quantity");
                }
            }
        }
        string customsTitleEn;

        /// <summary>
        /// 报关品名(英)
        /// </summary>
        public string CustomsTitleEn
        {
            get { return customsTitleEn; }
            set
            {
                if (customsTitleEn != value)
                {
                    customsTitleEn = value;
                    OnPropertyChanged("CustomsTitleEn");
                }
            }
        }

        string customsTitleCn;
        /// <summary>
        /// 报关品名(中)
        /// </summary>
        public string CustomsTitleCn
        {
            get { return customsTitleCn; }
            set
            {
                if (customsTitleCn != value)
                {
                    customsTitleCn = value;
                    OnPropertyChanged("CustomsTitleCn");
                }
            }
        }

        string customsHsCode;

        /// <summary>
        /// 海关商品海关编码
        /// </summary>
        public string CustomsHsCode
        {
            get { return customsHsCode; }
            set
            {
                if (customsHsCode != value)
                {
                    customsHsCode = value;
                    OnPropertyChanged("CustomsHsCode");
                }
            }
        }
        string material;

        /// <summary>
        /// 商品材质
        /// </summary>
        public string Material
        {
            get { return material; }
            set
            {
                if (material != value)
                {
                    material = value;
                    OnPropertyChanged("Material");
                }
            }
        }

        /// <summary>
        /// Each product gets its own list instance, so replacing one line's Units does not affect
        /// other lines.
        /// </summary>
        ObservableCollection<MyType> _units;
        /// <summary>
        /// 报关信息的数量单位
        /// </summary>
        public ObservableCollection<MyType> Units
        {
            get { return _units; }
            set
            {
                if (_units != value)
                {
                    _units = value;
                    OnPropertyChanged("Units");
                }
            }
        }

        MyType _unit;

        public MyType Unit
        {
            get { return _unit; }
            set
            {
                // MyType has no equality override, so the check compares references; picking
                // another entry from Units always raises.
                if (_unit != value)
                {
                    _unit = value;
                    OnPropertyChanged("Unit");
                }
            }
        }
        public OrderProduct(LogisticsProduct2 product)
        {
            SkuCode = product.SkuCode;
            // A null declared value or weight becomes 0. For example, DeclareWeight null gives 0d
            // and 0.35 gives 0.35.
            DeclareValue = product.DeclareValue == null ? 0d : (double)product.DeclareValue;
            Weight = product.DeclareWeight == null ? 0d : (double)product.DeclareWeight;
            // Quantity and UnitPrice are copied as they are, with no defaulting.
            Quantity = product.Quantity;
            CustomsTitleCn = product.TradeNameCn;
            CustomsTitleEn = product.TradeNameEn;
            SkuProperties = product.SkuProperties;
            Remark = product.Remark;
            UnitPrice = product.UnitPrice;
            // Name is the display text and Value the unit code that goes with the customs line.
            var list = new List<MyType>() { new MyType { Name = "米", Value = "MTR" }, new MyType { Name = "件", Value = "PCE" }, new MyType { Name = "套", Value = "SET" } };
            Units = new ObservableCollection<MyType>(list);
            // Index 1 is the "PCE" entry, so every product starts out counted in pieces.
            Unit = Units[1];
        }


        #region IDataErrorInfo 成员

        /// <summary>
        /// Only CustomsTitleEn feeds this, so the object-level error is either empty or that one
        /// message.
        /// </summary>
        public string Error
        {
            get
            {
                string[] items = new string[] { this["CustomsTitleEn"] };
                return string.Join(Environment.NewLine, items.Where(e => !(string.IsNullOrWhiteSpace(e))).ToArray());
            }
        }

        /// <summary>
        /// Only CustomsTitleEn is validated; any other column name reports no error as an empty
        /// string.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                if (columnName == "CustomsTitleEn")
                {
                    if (string.IsNullOrWhiteSpace(CustomsTitleEn))
                    {
                        return Properties.Resources.NotNull;
                    }
                }
                return string.Empty;
            }
        }
        #endregion
    }
}
