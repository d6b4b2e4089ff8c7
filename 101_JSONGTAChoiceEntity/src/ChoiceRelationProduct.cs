/*
 * Records how one item is bound to an external product and SKU: item id, SKU id, product id, bind
 * status and an unbind reason. Each setter raises a notification only on an actual change. Clone
 * makes a separate copy whose values are numbers, a nullable enum and a string, so later edits to
 * the copy do not reach the original.
 */
using System;

using JSON.GTA.Entity;
using JSON.GTA.Choice.Entity.Enum;

namespace JSON.GTA.Choice.Entity
{
    public class ChoiceRelationProduct : NotifyPropertyBase
    {
        #region
        private Int64 _scItemId;
        /// <summary>
        /// 新好对应的新ID
        /// </summary>
        public Int64  ScItemId 
        {
            get
            {
                return _scItemId;
            }
            set
            {
                if (this._scItemId != value)
                {
                    this._scItemId = value;
                    OnPropertyChanged("ScItemId");
                }
            }
        } 
        #endregion

        #region
        private Int64 _skuId;
        /// <summary>
        /// SkuId对应1688上的Id
        /// </summary>
        public Int64 Skuid 
        {
            get
            {
                return _skuId;
            }
            set
            {
                if (this._skuId != value)
                {
                    this._skuId = value;
                    OnPropertyChanged("Skuid");
                }
            }
        } 
        #endregion

        #region
        private Int64 _productid;
        /// <summary>
        /// productId 对应1688 上的Id
        /// </summary>
        public Int64 Productid 
        {
            get
            {
                return _productid;
            }
            set
            {
                if (this._productid != value)
                {
                    this._productid = value;
                    OnPropertyChanged("Productid");
                }
            }
        } 
        #endregion

        #region
        /// <summary>
        /// Null means no bind status is set; moving between null and any status counts as a change
        /// and notifies.
        /// </summary>
        private ChoiceBindStatus? _bindstatus;
        /// <summary>
        /// 绑定状态
        /// </summary>
        public ChoiceBindStatus? Bindstatus 
        {
            get
            {
                return _bindstatus;
            }
            set
            {
                if (this._bindstatus != value)
                {
                    this._bindstatus = value;
                    OnPropertyChanged("Bindstatus");
                }
            }
        }
        #endregion

        #region
        private string _ReasonForUnbinding;
        /// <summary>
        /// Ip or productId 小于0 解绑理由
        /// </summary>
        public string ReasonForUnbinding 
        {
            get
            {
                return _ReasonForUnbinding;
            }
            set
            {
                if (this._ReasonForUnbinding != value)
                {
                    this._ReasonForUnbinding = value;
                    OnPropertyChanged("ReasonForUnbinding");
                }
            }
        }

        #endregion

        /// <summary>
        /// Copies the five properties through their setters into a new instance. A property added
        /// to the class must also be listed here, or clones will carry its default value. On the
        /// new object, only values that differ from the defaults raise notifications.
        /// </summary>
        public ChoiceRelationProduct Clone()
        {
           return  new ChoiceRelationProduct()
           {
               ScItemId = ScItemId,
               Skuid = Skuid,
               Productid = Productid,
               Bindstatus = Bindstatus,
               ReasonForUnbinding = ReasonForUnbinding
           };
        }
    }
}
