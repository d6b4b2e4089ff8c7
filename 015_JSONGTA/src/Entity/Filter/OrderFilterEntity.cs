/*
 * Holds the types used to match order product properties against SKUs.
 * OrderProductPropertyCollection parses name:value text into OrderProductProperty items through
 * TryCreate. It compares those items, by name and value ignoring case, either against a SkuEntity
 * array or against another collection. SkuEntity is the data-contract form of one SKU attribute,
 * whose PValue prefers a self-defined value, and its static Compare matches arrays by IDs only.
 * FilterConditionsChangedEventArgs carries a filter ID.
 */
using JSON.GTA.Utilities;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace JSON.GTA.Entity.Filter
{
    public class FilterConditionsChangedEventArgs : EventArgs
    {
        public FilterConditionsChangedEventArgs(int id)
        {
            this.Id = id;
        }

        public Int32 Id { get; private set; }
    }

    /// <summary>
    /// 订单的产品属性过集合
    /// </summary>
    [Serializable]
    public class OrderProductPropertyCollection
    {
        /// <summary>
        /// Items is null until it is set; Count reports that case as zero.
        /// </summary>
        public OrderProductProperty[] Items { get; set; }

        /// <summary>
        /// Items 的数据个数
        /// </summary>
        public int Count
        {
            get
            {
                if (Items != null)
                {
                    return Items.Length;
                }
                return 0;
            }
        }

        public override string ToString()
        {
            return String.Join(";", Items.Select(i=>i.ToString()));
        }

        /// <summary>
        /// Every property in Items has to pass the Contains predicate check against skuList. A null
        /// list gives false, and an empty Items array gives true for any non-null list.
        /// </summary>
        public bool Compare(SkuEntity[] skuList)
        {
            if (skuList != null)
            {
                foreach (var item in Items)
                {
                    if (!skuList.Contains(s => Compare(item,s)))
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Items are compared position by position, so [a:1, b:2] and [b:2, a:1] are unequal even
        /// though they hold the same pairs; differing counts or a null collection give false.
        /// </summary>
        public bool Compare(OrderProductPropertyCollection collection)
        {
            if (collection != null && collection.Count == Count)
            {
                for (int i = 0; i < Count; i++)
                {
                    if (!Compare(Items[i], collection.Items[i]))
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// A null on exactly one side is a mismatch, and nulls on both sides are a match; otherwise
        /// Color:Red matches PName color with PValue RED because case is ignored.
        /// </summary>
        private static bool Compare(OrderProductProperty property, SkuEntity skuEntity)
        {
            if (property == null || skuEntity == null)
            {
                return property == null && skuEntity == null;
            }
            // PValue returns SelfDefineValue when that is non-empty, so a user-defined value is
            // what gets matched here.
            return String.Compare(property.Name, skuEntity.PName, true) == 0 && String.Compare(property.Value, skuEntity.PValue, true) == 0;
        }

        private static bool Compare(OrderProductProperty property1, OrderProductProperty property2)
        {
            if (property1 == null || property2 == null)
            {
                return property1==null && property2==null;
            }
            return String.Compare(property1.Name, property2.Name, true) == 0 && String.Compare(property1.Value, property2.Value, true) == 0;
        }
        /// <summary>
        /// 查询产品属性转换成对应的属性
        /// </summary>
        /// <param name="source">原字符串, 属性名10:属性值1</param>
        /// <param name="val"></param>
        /// <returns>属性的集合</returns>
        public static Boolean TryCreate(String source, out OrderProductPropertyCollection val)
        {
            // A null or whitespace-only source returns false with val set to null.
            if (!String.IsNullOrWhiteSpace(source))
            {
                // Pairs are split on ASCII or full-width semicolons and empty segments are
                // dropped, so 颜色:红;;尺码：L gives two segments.
                var names = source.Split(new char[] { ';', '；' }, StringSplitOptions.RemoveEmptyEntries);
                List<OrderProductProperty> items = new List<OrderProductProperty>();
                char[] seps = new char[] { '：', ':' };
                foreach(var name in names)
                {
                    var index = name.IndexOf(c => seps.Contains(c));
                    // A separator at position 0 would leave an empty name, so such a segment is
                    // skipped; the upper-bound check holds for any index that is found.
                    if (index != -1 && index > 0 && index < name.Length)
                    {
                        var propertyName = name.Substring(0, index).Trim();
                        // Everything after the separator becomes the value and both sides are
                        // trimmed, so 颜色 : 红 yields name 颜色 and value 红.
                        var propertyValue = name.Substring(index + 1).Trim();
                        // A segment whose name or value is empty after trimming is ignored rather
                        // than failing the whole parse.
                        if (!String.IsNullOrEmpty(propertyName) && !string.IsNullOrEmpty(propertyValue))
                        {
                            items.Add(new OrderProductProperty() { Name = propertyName, Value = propertyValue });
                        }
                    }
                }
                // Returns true only if at least one valid pair was found; otherwise it falls
                // through to val = null and false.
                if (items.Count > 0)
                {
                    val = new OrderProductPropertyCollection() { Items = items.ToArray() };
                    return true;
                }
            }
            val = null;
            return false;
        }
    }

    [Serializable]
    public class OrderProductProperty
    {
        /// <summary>
        /// 属性名
        /// </summary>
        public String Name { get; set; }
        public String Value { get; set; }

        public override string ToString()
        {
            return Name + ":" + Value;
        }
    }

    [DataContract]
    public class SkuEntity
    {
        private string _pValue;

        [DataMember(Name = "order")]
        public int order { get; set; }

        [DataMember(Name = "pId")]
        public long Pid { get; set; }

        [DataMember(Name = "pName")]
        public string PName { get; set; }

        [DataMember(Name = "pValue")]
        public string PValue
        {
            // SelfDefineValue wins when it is non-empty, so serialization writes it under pValue
            // and the stored _pValue is hidden; the setter still updates only _pValue.
            get
            {
                if (!String.IsNullOrEmpty(SelfDefineValue))
                {
                    return SelfDefineValue;
                }
                return _pValue;
            }
            set
            {
                _pValue = value;
            }
        }

        [DataMember(Name = "pValueId")]
        public long PValueId { get; set; }

        [DataMember(Name = "selfDefineValue")]
        public string SelfDefineValue { get; set; }

        [DataMember(Name = "showType")]
        public string showType { get; set; }

        [DataMember(Name = "skuImg")]
        public string skuImg { get; set; }

        [DataMember(Name = "skuImgVersion")]
        public int? skuImgVersion { get; set; }

        /// <summary>
        /// Copies through the PValue getter, so the clone of an entity with a self-defined value
        /// also stores that value as its own _pValue.
        /// </summary>
        public SkuEntity Clone()
        {
            return new SkuEntity
            {
                order = this.order,
                Pid = this.Pid,
                PName = this.PName,
                PValue = this.PValue,
                PValueId = this.PValueId,

                SelfDefineValue = this.SelfDefineValue,
                showType = this.showType,
                skuImg = this.skuImg,
                skuImgVersion = this.skuImgVersion
            };
        }

        /// <summary>
        /// Two nulls are equal and a single null is not; otherwise the arrays must have the same
        /// length and, position by position, the same Pid and PValueId. Names, values and images
        /// are ignored.
        /// </summary>
        public static bool Compare(SkuEntity[] val1, SkuEntity[] val2)
        {
            if (val1 == null && val2 == null) return true;
            if (val1 == null || val2 == null) return false;
            if (val1.Length != val2.Length) return false;
            for (int i = 0; i < val1.Length; i++)
            {
                if (val1[i].Pid != val2[i].Pid || val1[i].PValueId != val2[i].PValueId)
                    return false;
            }
            return true;
        }


    }
}
