/*
 * Holds one declared item of a shipment as a bindable object. The constructor copies names,
 * quantity, weight, declared value, SKU, title and image from a LogisticsProduct2, while the
 * remaining customs fields start null until set. Each setter stores the value and notifies only on
 * a change, and IDataErrorInfo marks a blank English or Chinese name as an error for bound views.
 * Etg56Order.reset builds one instance per source product.
 */
using JSON.GTA.Entity;
using JSON.GTA.Logistics.Etg56.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

namespace JSON.GTA.Logistics.Etg56
{
    /// <summary>
    /// 物品信息
    /// </summary>
    public class OrderProduct : INotifyPropertyChanged, IDataErrorInfo
    {

        #region INotifyPropertyChanged

        [field: NonSerializedAttribute()]
        public event PropertyChangedEventHandler PropertyChanged;


        /// <summary>
        /// Called only from setters after the new value is stored, so a handler reading the
        /// property sees the updated value.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion


        /// <summary>
        /// A null data throws NullReferenceException at the first read. Unit, Origin, Description,
        /// TaxationID and HsCode are not filled here and stay null.
        /// </summary>
        public OrderProduct(LogisticsProduct2 data)
        {
            this.CnName = data.TradeNameCn;
            this.EnName = data.TradeNameEn;
            this.Count = data.Quantity;
            // A missing declared weight falls back to 0.1 and a missing declared value to 2.0,
            // while a present value, even 0, is kept. Example: DeclareWeight null and DeclareValue
            // 5 give Weigth 0.1 and DelcareValue 5.
            this.Weigth = data.DeclareWeight.HasValue ? data.DeclareWeight.Value : 0.1;
            this.DelcareValue = data.DeclareValue.HasValue ? data.DeclareValue.Value : 2.0;
            this.Sku = data.SkuCode;
            this.Title = data.Title;
            this.ImagUrl = data.ImageUri;

        }

        private double wweight { get; set; }


        private double ddeclarevalue { get; set; }





        /// <summary>申报物品英文名，内容必须一致</summary>
        public string EnName
        {
            get
            {
                return this._enName;
            }
            set
            {
                if (this._enName != value)
                {
                    this._enName = value;
                    this.OnPropertyChanged("EnName");
                }
            }
        }
        /// <summary>申报物品中文名，内容必须一致</summary>
        public string CnName
        {
            get
            {
                return this._cnName;
            }
            set
            {
                if (this._cnName != value)
                {
                    this._cnName = value;
                    this.OnPropertyChanged("CnName");
                }
            }
        }



        /// <summary>申报物品数量，内容必须一致</summary>
        public int Count
        {
            get
            {
                return this._count;
            }
            set
            {
                // Any int is stored, zero and negatives included, since nothing here checks the
                // range.
                if (this._count != value)
                {
                    this._count = value;
                    this.OnPropertyChanged("Count");
                }
            }
        }



        /// <summary>单位,属性名和文档中保持一致；ENG：PCS；</summary>
        public string Unit
        {
            get
            {
                return this._unit;
            }
            set
            {
                if (this._unit != value)
                {
                    this._unit = value;
                    this.OnPropertyChanged("Unit");
                }
            }
        }
        /// <summary> 重量 </summary>
        public double Weigth
        {
            get
            {
                return this._weigth;
            }
            set
            {
                // Doubles are compared exactly, so even a tiny rounding difference counts as a
                // change and raises the event.
                if (this._weigth != value)
                {
                    this._weigth = value;
                    this.OnPropertyChanged("Weigth");
                }
            }
        }

        /// <summary>申报价值。每个物品对应。以美元为单位</summary>
        public double DelcareValue
        {
            get
            {
                return this._delcareValue;
            }
            set
            {
                // No range check is made, so a declared value of 0 or below is stored as given.
                if (this._delcareValue != value)
                {
                    this._delcareValue = value;
                    this.OnPropertyChanged("DelcareValue");
                }
            }
        }
        

        /// <summary>原产地</summary>
        public string Origin
        {
            get
            {
                return this._origin;
            }
            set
            {
                if (this._origin != value)
                {
                    this._origin = value;
                    this.OnPropertyChanged("Origin");
                }
            }
        }


        /// <summary>物品描述</summary>
        public string Description
        {
            get
            {
                return this._description;
            }
            set
            {
                if (this._description != value)
                {
                    this._description = value;
                    this.OnPropertyChanged("Description");
                }
            }
        }

        /// <summary>关税编号</summary>
        public string TaxationID
        {
            get
            {
                return this._taxationID;
            }
            set
            {
                if (this._taxationID != value)
                {
                    this._taxationID = value;
                    this.OnPropertyChanged("TaxationID");
                }
            }
        }


        public string Sku
        {
            get
            {
                return this._sku;
            }
            set
            {
                if (this._sku != value)
                {
                    this._sku = value;
                    this.OnPropertyChanged("Sku");
                }
            }
        }

        public string HsCode
        {
            get
            {
                return this._hsCode;
            }
            set
            {
                if (this._hsCode != value)
                {
                    this._hsCode = value;
                    this.OnPropertyChanged("HsCode");
                }
            }
        }

        
       

        public string Title
        {
            get
            {
                return this._title;
            }
            set
            {
                if (this._title != value)
                {
                    this._title = value;
                    this.OnPropertyChanged("Title");
                }
            }
        }


        //图片
        public string ImagUrl
        {
            get
            {
                return this._imagUrl;
            }
            set
            {
                if (this._imagUrl != value)
                {
                    this._imagUrl = value;
                    this.OnPropertyChanged("ImagUrl");
                }
            }
        }

        #region IDataErrorInfo

        /// <summary>
        /// Only the English name is collected, so a blank Chinese name shows on its bound field but
        /// leaves Error empty.
        /// </summary>
        public string Error
        {
            get
            {
                var errArry = new List<string>();

                errArry.Add(this["EnName"]);

                return string.Join(Environment.NewLine, errArry.Where(e => !string.IsNullOrWhiteSpace(e)));
            }
        }

        public string this[string columnName]
        {
            get
            {
                // Blank means null, empty or whitespace only. Any other column name, Count and
                // Weigth included, has no rule and yields an empty string.
                switch (columnName)
                {
                    case "EnName":
                        if (string.IsNullOrWhiteSpace(EnName))
                            return Resources.NotNull;
                        break;
                    case "CnName":
                        if (string.IsNullOrWhiteSpace(CnName))
                            return Resources.NotNull;
                        break;

                    default:
                        return string.Empty;
                }
                return string.Empty;
            }
        }
        #endregion





        /// <summary>
        /// Backing fields for the properties above. The constructor also writes through the
        /// setters, so every assignment goes through the change check.
        /// </summary>
        private string _enName;
        private string _cnName;
        private int _count;
        private string _unit;
        private double _weigth;
        private double _delcareValue;

        private string _origin;
        private string _description;

        private string _taxationID;
        private string _sku;


        private string _hsCode;
        private string _title;
        private string _imagUrl;
    }

}
