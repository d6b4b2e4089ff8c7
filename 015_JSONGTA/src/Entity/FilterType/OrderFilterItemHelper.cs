/*
 * Turns stored filter items into typed filter models. OrderFilterItemConverter picks the model
 * class for each FilterFieldType and calls ToFilterTypeModelOrDefault, which deserializes the
 * item's FilterJson with Newtonsoft.Json through ToFilterTypeModel and substitutes a new instance
 * when nothing comes back. The fields map to four shapes: plain string lists, include/exclude
 * lists, numeric ranges (one of them with the max-price flag) and single integer thresholds.
 * StringArrayTypeModel, the case-insensitive list-membership filter that ContainsTypeModel builds
 * on, is defined alongside.
 */
using JSON.GTA.Entity.Filter;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace JSON.GTA.Entity.FilterType
{
    public static class OrderFilterItemHelper
    {
        /// <summary>
        /// 将筛选Item转换为类型
        /// </summary>
        /// <param name="orderFilter"></param>
        /// <returns></returns>
        public static IOrderFilterInterface OrderFilterItemConverter(OrderFilterItemModel orderFilter)
        {
            // The chosen type must match the JSON stored for that field; Json.NET by default
            // ignores members the target type lacks, so a mismatch yields a model with default
            // criteria rather than an error.
            switch (orderFilter.FilterField)
            {
                case FilterFieldType.Shop://店铺域名
                    return orderFilter.ToFilterTypeModelOrDefault<StringArrayTypeModel>();
                case FilterFieldType.CountryCode://收件国家
                    return orderFilter.ToFilterTypeModelOrDefault<ContainsTypeModel>();
                // Order total is the only field mapped to IntervalMaxTypeModel, so only it carries
                // the max-price flag.
                case FilterFieldType.OrderTotalPirce://订单总金额
                    return orderFilter.ToFilterTypeModelOrDefault<IntervalMaxTypeModel>();
                case FilterFieldType.ProductTotalWeight://中包重量（商品总重量）
                    return orderFilter.ToFilterTypeModelOrDefault<IntervalTypeModel>();
                case FilterFieldType.ProductTotalPrice://商品原价（商品总价）
                    return orderFilter.ToFilterTypeModelOrDefault<IntervalTypeModel>();
                case FilterFieldType.ProductQuantity://商品数量
                    return orderFilter.ToFilterTypeModelOrDefault<IntervalTypeModel>();
                case FilterFieldType.ShippingCost://运费
                    return orderFilter.ToFilterTypeModelOrDefault<IntervalTypeModel>();
                // Both receiver counts map to the single-threshold IntValueTypeModel rather than a
                // range.
                case FilterFieldType.ReceiverCharCount://收货人字符个数
                    return orderFilter.ToFilterTypeModelOrDefault<IntValueTypeModel>();
                case FilterFieldType.ReceiverWord://收件人地址个数
                    return orderFilter.ToFilterTypeModelOrDefault<IntValueTypeModel>();
                case FilterFieldType.OrderFinishDay://订单完成天数
                    return orderFilter.ToFilterTypeModelOrDefault<IntervalTypeModel>();
                case FilterFieldType.OrderOnlineStatus://订单在线状态
                    return orderFilter.ToFilterTypeModelOrDefault<ContainsTypeModel>();
                case FilterFieldType.SendGoodsOperators://发货人
                    return orderFilter.ToFilterTypeModelOrDefault<ContainsTypeModel>();
                case FilterFieldType.ProductSkuCode://商品SKU代码
                    return orderFilter.ToFilterTypeModelOrDefault<ContainsTypeModel>();
                case FilterFieldType.PaymentMethodList://支付方式
                    return orderFilter.ToFilterTypeModelOrDefault<ContainsTypeModel>();
                // Of the fields without an inline note, ProductProperty, CommodityCharacteristics,
                // IsContainsNumber, LogisticsStatus and IsAePlusOrder use plain list membership,
                // and the rest use include/exclude matching.
                case FilterFieldType.ProductName:
                    return orderFilter.ToFilterTypeModelOrDefault<ContainsTypeModel>();
                case FilterFieldType.ProductProperty:
                    return orderFilter.ToFilterTypeModelOrDefault<StringArrayTypeModel>();
                case FilterFieldType.CommodityCharacteristics:
                    return orderFilter.ToFilterTypeModelOrDefault<StringArrayTypeModel>();
                case FilterFieldType.Mark:
                    return orderFilter.ToFilterTypeModelOrDefault<ContainsTypeModel>();
                case FilterFieldType.Logistics:
                    return orderFilter.ToFilterTypeModelOrDefault<ContainsTypeModel>();
                case FilterFieldType.LogisticsWay:
                    return orderFilter.ToFilterTypeModelOrDefault<ContainsTypeModel>();
                case FilterFieldType.IsContainsNumber:
                    return orderFilter.ToFilterTypeModelOrDefault<StringArrayTypeModel>();
                case FilterFieldType.LogisticsStatus:
                    return orderFilter.ToFilterTypeModelOrDefault<StringArrayTypeModel>();
                case FilterFieldType.IsAePlusOrder:
                    return orderFilter.ToFilterTypeModelOrDefault<StringArrayTypeModel>();
                case FilterFieldType.ProductNameCn:
                    return orderFilter.ToFilterTypeModelOrDefault<ContainsTypeModel>();
                case FilterFieldType.BuyerInfoName:
                    return orderFilter.ToFilterTypeModelOrDefault<ContainsTypeModel>();
                case FilterFieldType.ProductNameEn:
                    return orderFilter.ToFilterTypeModelOrDefault<ContainsTypeModel>();
                case FilterFieldType.RecipientAddress:
                    return orderFilter.ToFilterTypeModelOrDefault<ContainsTypeModel>();
                case FilterFieldType.PostCode:
                    return orderFilter.ToFilterTypeModelOrDefault<ContainsTypeModel>();
                case FilterFieldType.BlackList://黑名单校验
                    return orderFilter.ToFilterTypeModelOrDefault<StringArrayTypeModel>();
                // Any FilterFieldType member not listed above throws, so a new member must be
                // added here before items of that kind can be converted.
                default:
                    throw new Exception("未处理该类型转换");
            }
        }
        /// <summary>
        /// 将筛选Item转换为对应的类型
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="orderFilterItem"></param>
        /// <returns></returns>
        public static T ToFilterTypeModel<T>(this OrderFilterItemModel orderFilterItem) where T : IOrderFilterInterface
        {
            // A null item or a null or empty FilterJson short-circuits to default(T), which is
            // null for class models, without calling the deserializer.
            if (string.IsNullOrEmpty(orderFilterItem?.FilterJson))
            {
                return default(T);
            }
            // Malformed JSON makes Json.NET throw; the literal "null" deserializes to null, which
            // the OrDefault wrapper also covers.
            return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(orderFilterItem.FilterJson);
        }

        public static T ToFilterTypeModelOrDefault<T>(this OrderFilterItemModel orderFilterItem) where T : IOrderFilterInterface, new()
        {
            // Callers of this method always get an instance. Left at defaults,
            // StringArrayTypeModel.Compare and IntervalTypeModel.Compare accept every value, while
            // a default ContainsTypeModel (exclude mode, no list) rejects every value.
            return orderFilterItem.ToFilterTypeModel<T>() ?? new T();
        }
    }
    /// <summary>
    /// 字符串集合类型模型（判断value 是否在Datas集合中）
    /// </summary>
    public class StringArrayTypeModel : IOrderFilterInterface, System.ComponentModel.INotifyPropertyChanged
    {
        #region 属性改变事件
        /// <summary>
        /// 属性改变事件
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 属性改变
        /// </summary>
        /// <param name="propertyName"></param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
        /// <summary>
        /// A null or empty list means no restriction in Compare and empty text in ToString.
        /// Assigning a new list notifies; adding to or removing from the current list does not.
        /// </summary>
        private List<string> _datas;
        /// <summary>
        /// 值
        /// </summary>
        public List<string> Datas
        {
            get { return _datas; }
            set
            {
                if (_datas != value)
                {
                    _datas = value;
                    this.OnPropertyChanged("Datas");
                }
            }
        }

        /// <summary>
        /// 判断value是否存在该集合中，如果返回true 代表Datas中没有value,在筛选类型中返回true代表符合筛选条件
        /// 在实现过程中取反，以方便UI模块使用
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool Compare(string value)
        {
            // Matching trims and lowercases both sides, e.g. Datas {" US "} accepts "us". With a
            // non-empty list a null value never matches and the result is false; a null or empty
            // list returns true for anything.
            if (this.Datas != null && this.Datas.Count > 0 && !this.Datas.Contains(m => m.ToLower().Trim() == value?.ToLower().Trim()))
            {
                return false;
            }
            return true;
        }
        public override string ToString()
        {
            if (this.Datas != null && this.Datas.Count > 0)
            {
                // Values are joined with commas and no spaces, e.g. {"a","b"} gives "a,b".
                return string.Join(",", this.Datas) ?? "";
            }
            return string.Empty;
        }
    }

}
