/*
 * Unpacks an integer bit mask of order attributes into nullable flag properties, records which
 * flags a caller changed, and turns only those changes back into either a SQL expression for an
 * update or an integer for an insert. The State dictionary holds one entry per public property,
 * and each entry has one of three values. It is null while nothing has touched the flag, false
 * once the flag was decoded from the OrderAttributes mask, and true once the flag's own setter
 * ran. Both Get methods act only on entries that are true, so the intended order is to load the
 * mask first, then set the flags to change, then build the SQL value. OrderAttributeJsonConverter,
 * where it is applied, makes Json.NET skip this type's JSON on read.
 */
using Interface =JSON.GTA.ERP.Interface; 
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace JSON.GTA.ERP.Entity
{
    /// <summary>
    /// SiOrderAttribuites解析用
    /// </summary>
    public class OrderAttributesDto :IOrderAttributes
    { 
        /// <summary>
        /// Raw mask behind OrderAttributes; the setter treats null as 0 when it decodes the flags.
        /// </summary>
        private int? orderAttributes;
        /// <summary>
        /// 订单属性Bit掩码
        /// </summary>
        [JsonIgnore]
        public int? OrderAttributes
        {
            get
            {
                return orderAttributes;
            }
            set
            {
                orderAttributes = value;
                // Each flag is written through its backing field, not its property, so its setter
                // does not run, and State is then set to false, which means the flag was loaded
                // but not changed. Without this, the Get methods would write loaded values back.
                // For example, a mask of 37 (32+4+1) gives true for IsRussianIncompleteName,
                // HasMessage and IsCoD and false for every other decoded flag. A null mask gives
                // all false, not null. Bits 8, 64, 128 and those between 32768 and 2097152 have no
                // flag here.
                this.isRussianIncompleteName = (orderAttributes.GetValueOrDefault() & 1)
                                                    == 1;
                State[nameof(IsRussianIncompleteName)] = false;
                  this.isIncompleteAddress = (orderAttributes.GetValueOrDefault() & 2)
                                                   == 2;
                State[nameof(IsIncompleteAddress)] = false;
                this.hasMessage = (orderAttributes.GetValueOrDefault() & 4) == 4;
                State[nameof(HasMessage)] = false;
                 this.hasLogisticsOnline = (orderAttributes.GetValueOrDefault() & 16) == 16;
                State[nameof(HasLogisticsOnline)] = false;
                this.isCoD = (orderAttributes.GetValueOrDefault() & 32) == 32;
                State[nameof(IsCoD)] = false;
                 this.isCainiaoInternationalWarehouse = (orderAttributes.GetValueOrDefault() & 256) == 256;
                State[nameof(IsCainiaoInternationalWarehouse)] = false;
                this.isPointedGoods = (orderAttributes.GetValueOrDefault() & 512) == 512;
                State[nameof(IsPointedGoods)] = false;
                 this.hasCustomerServiceRemark = (orderAttributes.GetValueOrDefault() & 1024) == 1024;
                State[nameof(HasCustomerServiceRemark)] = false;
                this.hasPickingRemark = (orderAttributes.GetValueOrDefault() & 2048) == 2048;
                State[nameof(HasPickingRemark)] = false;
                 this.hasOnlineRemark = (orderAttributes.GetValueOrDefault() & 4096) == 4096;
                State[nameof(HasOnlineRemark)] = false;
                this.hasProductRemark = (orderAttributes.GetValueOrDefault() & 8192) == 8192;
                State[nameof(HasProductRemark)] = false;
                 this.isWishAdvancedLogistics = (orderAttributes.GetValueOrDefault() & 16384) == 16384;
                State[nameof(IsWishAdvancedLogistics)] = false;
                this.isLazadaGlobalCollection = (orderAttributes.GetValueOrDefault() & 32768) == 32768;
                State[nameof(IsLazadaGlobalCollection)] = false;
                // Unlike the others, this flag goes through its property, whose setter marks State
                // true, and the next line resets the entry to false. Swapping the two lines would
                // leave the flag marked as changed after a plain load.
                this.IsLazadaPerformance = (orderAttributes.GetValueOrDefault() & 2097152) == 2097152;
                State[nameof(IsLazadaPerformance)] = false;
                  
            }
        }
        private bool? isRussianIncompleteName;
        /// <summary>
        /// Reflection adds one key per public property, so a flag property added later gets its
        /// State entry automatically. The Get methods read State with the indexer, which throws
        /// KeyNotFoundException for a missing key, so these keys must exist before any flag that
        /// has a value is checked.
        /// </summary>
        public OrderAttributesDto()
        {
            this.State = new Dictionary<string, bool?>();
            var type = typeof(OrderAttributesDto);
            var properties = type.GetProperties();
            if (properties!=null)
            {
                foreach (var item in properties)
                {
                    // OrderAttributes, State, IsAePlus, IsIntegratedTransportation and
                    // IsLeadTimeTag10 also get keys here, but no code in this class ever changes
                    // those entries, so they stay null.
                    this.State.Add(item.Name, null);
                }
            }
        }

        /// <summary>
        /// Public and replaceable. A replacement dictionary that lacks a flag's key makes the Get
        /// methods throw when that flag has a value.
        /// </summary>
        public Dictionary<string, bool?> State { get; set; }
        /// <summary>
        /// 包含俄文不完整地址
        /// </summary>
        public bool? IsRussianIncompleteName
        {
            get
            {
                return isRussianIncompleteName;
            }
            // Every assignment marks the flag as changed, even if the value is the same or null. A
            // null value is still ignored later because the Get methods first check HasValue. The
            // setters of the other tracked flags follow this same pattern.
            set
            {
                isRussianIncompleteName = value;
                State[nameof(IsRussianIncompleteName)] = true;
            }
        }
        private bool? isIncompleteAddress;
        /// <summary>
        /// 地址不完整
        /// </summary>
        public bool? IsIncompleteAddress
        {
            get
            {
                return isIncompleteAddress;
            }
            set
            {
                isIncompleteAddress = value;
                State[nameof(IsIncompleteAddress)] = true;
            }
        }
        private bool? hasMessage;
        /// <summary>
        /// 有留言
        /// </summary>
        public bool? HasMessage
        {
            get
            {
                return hasMessage;
            }
            set
            {
                hasMessage = value;
                State[nameof(HasMessage)] = true;
            }
        }

        private bool? hasLogisticsOnline;
        /// <summary>
        /// 有线下物流
        /// </summary>
        public bool? HasLogisticsOnline
        {
            get
            {
                return hasLogisticsOnline;
            }
            set
            {
                hasLogisticsOnline = value;
                State[nameof(HasLogisticsOnline)] = true;
            }
        }

        private bool? isCoD;
        /// <summary>
        /// 货到付款
        /// </summary>
        public bool? IsCoD
        {
            get
            {
                return isCoD;
            }
            set
            {
                isCoD = value;
                State[nameof(IsCoD)] = true;
            }
        }
        /// <summary>
        /// 是否菜鸟保税仓订单
        /// </summary>
        private bool? isCainiaoInternationalWarehouse;
        /// <summary>
        /// The summary above documents the private field; the public property beside it has the
        /// same meaning and the same change tracking.
        /// </summary>
        public bool? IsCainiaoInternationalWarehouse
        {
            get
            {
                return isCainiaoInternationalWarehouse;
            }
            set
            {
                isCainiaoInternationalWarehouse = value;
                State[nameof(IsCainiaoInternationalWarehouse)] = true;
            }
        }
         
        /// <summary>
        /// 是否定制商品
        /// </summary>
        private bool? isPointedGoods;
        public bool? IsPointedGoods
        {
            get
            {
                return isPointedGoods;
            }
            set
            {
                isPointedGoods = value;
                State[nameof(IsPointedGoods)] = true;
            }
        }


        /// <summary>
        /// 客服备注（红线）
        /// </summary>
        private bool? hasCustomerServiceRemark;
        public bool? HasCustomerServiceRemark
        {
            get
            {
                return hasCustomerServiceRemark;
            }
            set
            {
                hasCustomerServiceRemark = value;
                State[nameof(HasCustomerServiceRemark)] = true;
            }
        }
       

        /// <summary>
        /// 配货备注（紫色）
        /// </summary>
        private bool? hasPickingRemark;
        public bool? HasPickingRemark
        {
            get
            {
                return hasPickingRemark;
            }
            set
            {
                hasPickingRemark = value;
                State[nameof(HasPickingRemark)] = true;
            }
        }
         
        /// <summary>
        /// 线下备注（天蓝色）
        /// </summary>
        private bool? hasOnlineRemark;
        public bool? HasOnlineRemark
        {
            get
            {
                return hasOnlineRemark;
            }
            set
            {
                hasOnlineRemark = value;
                State[nameof(HasOnlineRemark)] = true;
            }
        }
         
        /// <summary>
        /// 产品备注（绿色）
        /// </summary>
        private bool? hasProductRemark;
        public bool? HasProductRemark
        {
            get
            {
                return hasProductRemark;
            }
            set
            {
                hasProductRemark = value;
                State[nameof(HasProductRemark)] = true;
            }
        }

        /// <summary>
        /// Wish高级物流
        /// </summary>
        private bool? isWishAdvancedLogistics;
        public bool? IsWishAdvancedLogistics
        {
            get
            {
                return isWishAdvancedLogistics;
            }
            set
            {
                isWishAdvancedLogistics = value;
                State[nameof(IsWishAdvancedLogistics)] = true;
            }
        }
 

        /// <summary>
        /// Lazada聚仓标致
        /// </summary>
        private bool? isLazadaGlobalCollection;
        public bool? IsLazadaGlobalCollection
        {
            get
            {
                return isLazadaGlobalCollection;
            }
            set
            {
                isLazadaGlobalCollection = value;
                State[nameof(IsLazadaGlobalCollection)] = true;
            }
        }

        /// <summary>
        /// Aliexpress+标识
        /// </summary>
        public bool? IsAePlus { get; set; }

        /// <summary>
        /// 融合物流标识
        /// </summary>
        public bool? IsIntegratedTransportation { get; set; }

        /// <summary>
        /// 10天时效订单标识
        /// </summary>
        public bool? IsLeadTimeTag10 { get; set; }
        
        private bool? isLazadaPerformance;
        /// <summary>
        /// Lazada渠道优先
        /// </summary>
        public bool? IsLazadaPerformance
        {
            // The same tracked-setter pattern, written on single lines; it is the only flag on bit
            // 2097152.
            get { return isLazadaPerformance; }
            set { isLazadaPerformance = value; State[nameof(IsLazadaPerformance)] = true; }
        }


        /// <summary>
        /// Starts from the SQL text in ovalue, which defaults to the column name OrderAttributes,
        /// and wraps it once for each flag that has a value and a State of true. A true flag
        /// becomes (x|bit), and a false one becomes IF((x&amp;bit)=bit,(x^bit),(x)), which clears
        /// the bit only when it is set. For example, with HasMessage=false and IsCoD=true, the
        /// result is (IF((OrderAttributes&amp;4)=4,(OrderAttributes^4),(OrderAttributes))|32). The
        /// bits are all different, so the order of the checks does not change the value the
        /// expression computes.
        /// </summary>
        public string GetUpdateOrderAttributesSqlValue(string ovalue= nameof(OrderAttributes))
        {
            if (this.IsRussianIncompleteName.HasValue)
            {
                if (State[nameof(IsRussianIncompleteName)] == true)
                {
                    if (this.IsRussianIncompleteName.Value)
                    {
                        ovalue = $"({ovalue}|1)";
                    }
                    else
                    {
                        // Each clearing wrap repeats the inner expression three times, so with k
                        // cleared flags the text grows about 3^k times.
                        ovalue = $"IF(({ovalue}&1)=1,({ovalue}^1),({ovalue}))";
                    }
                }
            }

            if (this.IsIncompleteAddress.HasValue)
            {
                if (State[nameof(IsIncompleteAddress)] == true)
                {
                    if (this.IsIncompleteAddress.Value)
                    {
                        ovalue = $"({ovalue}|2)";
                    }
                    else
                    {
                        ovalue = $"IF(({ovalue}&2)=2,({ovalue}^2),({ovalue}))";
                    }
                }
            }

            if (this.HasMessage.HasValue)
            {
                if (State[nameof(HasMessage)] == true)
                {
                    if (this.HasMessage.Value)
                    {
                        ovalue = $"({ovalue}|4)";
                    }
                    else
                    {
                        ovalue = $"IF(({ovalue}&4)=4,({ovalue}^4),({ovalue}))";
                    }
                }
            }

            if (this.HasLogisticsOnline.HasValue)
            {
                if (State[nameof(HasLogisticsOnline)] == true)
                {
                    if (this.HasLogisticsOnline.Value)
                    {
                        ovalue = $"({ovalue}|16)";
                    }
                    else
                    {
                        ovalue = $"IF(({ovalue}&16)=16,({ovalue}^16),({ovalue}))";
                    }
                }
            }

            if (this.IsCoD.HasValue)
            {
                if (State[nameof(IsCoD)] == true)
                {
                    if (this.IsCoD.Value)
                    {
                        ovalue = $"({ovalue}|32)";
                    }
                    else
                    {
                        ovalue = $"IF(({ovalue}&32)=32,({ovalue}^32),({ovalue}))";
                    }
                }
            }

            if (this.IsCainiaoInternationalWarehouse.HasValue)
            {
                if (State[nameof(IsCainiaoInternationalWarehouse)] == true)
                {
                    if (this.IsCainiaoInternationalWarehouse.Value)
                    {
                        ovalue = $"({ovalue}|256)";
                    }
                    else
                    {
                        ovalue = $"IF(({ovalue}&256)=256,({ovalue}^256),({ovalue}))";
                    }
                }
            }

            if (this.IsPointedGoods.HasValue)
            {
                if (State[nameof(IsPointedGoods)] == true)
                {
                    if (this.IsPointedGoods.Value)
                    {
                        ovalue = $"({ovalue}|512)";
                    }
                    else
                    {
                        ovalue = $"IF(({ovalue}&512)=512,({ovalue}^512),({ovalue}))";
                    }
                }
            }

            // This bit is checked before the remark bits, unlike in the insert method; because
            // each wrap affects only its own bit, the order does not change the result.
            if(this.IsLazadaPerformance.HasValue)
            {
                if (this.State[nameof(IsLazadaPerformance)] == true)
                {
                    if (IsLazadaPerformance.Value)
                    {
                        ovalue = $"({ovalue}|2097152)";
                    }
                    else
                    {
                        ovalue = $"IF(({ovalue}&2097152)=2097152,({ovalue}^2097152),({ovalue}))";
                    }
                }
            }
                   
            
            if (this.HasCustomerServiceRemark.HasValue)
            {
                if (State[nameof(HasCustomerServiceRemark)] == true)
                {
                    if (this.HasCustomerServiceRemark.Value)
                    {
                        ovalue = $"({ovalue}|1024)";
                    }
                    else
                    {
                        ovalue = $"IF(({ovalue}&1024)=1024,({ovalue}^1024),({ovalue}))";
                    }
                }
            }

            if (this.HasPickingRemark.HasValue)
            {
                if (State[nameof(HasPickingRemark)] == true)
                {
                    if (this.HasPickingRemark.Value)
                    {
                        ovalue = $"({ovalue}|2048)";
                    }
                    else
                    {
                        ovalue = $"IF(({ovalue}&2048)=2048,({ovalue}^2048),({ovalue}))";
                    }
                }
            }

            if (this.HasOnlineRemark.HasValue)
            {
                if (State[nameof(HasOnlineRemark)] == true)
                {
                    if (this.HasOnlineRemark.Value)
                    {
                        ovalue = $"({ovalue}|4096)";
                    }
                    else
                    {
                        ovalue = $"IF(({ovalue}&4096)=4096,({ovalue}^4096),({ovalue}))";
                    }
                }
            }
            if (this.HasProductRemark.HasValue)
            {
                if (State[nameof(HasProductRemark)] == true)
                {
                    if (this.HasProductRemark.Value)
                    {
                        ovalue = $"({ovalue}|8192)";
                    }
                    else
                    {
                        ovalue = $"IF(({ovalue}&8192)=8192,({ovalue}^8192),({ovalue}))";
                    }
                }
            }

            if (this.IsWishAdvancedLogistics.HasValue)
            {
                if (State[nameof(IsWishAdvancedLogistics)] == true)
                {
                    if (this.IsWishAdvancedLogistics.Value)
                    {
                        ovalue = $"({ovalue}|16384)";
                    }
                    else
                    {
                        ovalue = $"IF(({ovalue}&16384)=16384,({ovalue}^16384),({ovalue}))";
                    }
                }
            }
            // Reads the backing field directly; the getter returns the same field, so the test
            // matches the property.
            if (this.isLazadaGlobalCollection.HasValue)
            {
                if (State[nameof(IsLazadaGlobalCollection)] == true)
                {
                    if (this.IsLazadaGlobalCollection.Value)
                    {
                        ovalue = $"({ovalue}|32768)";
                    }
                    else
                    {
                        ovalue = $"IF(({ovalue}&32768)=32768,({ovalue}^32768),({ovalue}))";
                    }
                }
            }
            // Both branches return the text of ovalue. With no changed flags, that is the caller's
            // starting expression, for example SET OrderAttributes = OrderAttributes, which leaves
            // the column unchanged.
            if (ovalue != nameof(OrderAttributes))
            {
                return ovalue;
            }
            return nameof(OrderAttributes);
        }
        /// <summary>
        /// Adds the bit value of each flag whose State is true and whose value is true. False, null
        /// and merely decoded flags add nothing, so a DTO filled only through OrderAttributes gives
        /// 0. Each bit is added at most once and all are distinct, so the sum equals a bitwise OR.
        /// For example, IsCoD and HasPickingRemark set to true give 32+2048=2080, and all flags set
        /// give 2162487, which fits in an int. Unlike the update expression, this value contains no
        /// bit from an existing mask.
        /// </summary>
        public int GetInsertOrderAttibutesSqlValue(bool onlyExternal=true)
        {
            int ovalue = 0;
            if (this.IsRussianIncompleteName.HasValue)
            {
                if (State[nameof(IsRussianIncompleteName)] == true)
                {
                    if (this.IsRussianIncompleteName.Value)
                    {
                        ovalue += 1;
                    }
                }
            }

            if (this.IsIncompleteAddress.HasValue)
            {
                if (State[nameof(IsIncompleteAddress)] == true)
                {
                    if (this.IsIncompleteAddress.Value)
                    {
                        ovalue += 2;
                    }
                }
            }

            if (this.HasMessage.HasValue)
            {
                if (State[nameof(HasMessage)] == true)
                {
                    if (this.HasMessage.Value)
                    {
                        ovalue += 4;
                    }
                }
            }

            if (this.HasLogisticsOnline.HasValue)
            {
                if (State[nameof(HasLogisticsOnline)] == true)
                {
                    if (this.HasLogisticsOnline.Value)
                    {
                        ovalue += 16;
                    }
                }
            }

            if (this.IsCoD.HasValue)
            {
                if (State[nameof(IsCoD)] == true)
                {
                    if (this.IsCoD.Value)
                    {
                        ovalue += 32;
                    }
                }
            }

            if (this.IsCainiaoInternationalWarehouse.HasValue)
            {
                if (State[nameof(IsCainiaoInternationalWarehouse)] == true)
                {
                    if (this.IsCainiaoInternationalWarehouse.Value)
                    {
                        ovalue += 256;
                    }
                }
            }

            if (this.IsPointedGoods.HasValue)
            {
                if (State[nameof(IsPointedGoods)] == true)
                {
                    if (this.IsPointedGoods.Value)
                    {
                        ovalue += 512;
                    }
                }
            }

            if (this.HasCustomerServiceRemark.HasValue)
            {
                if (State[nameof(HasCustomerServiceRemark)] == true)
                {
                    if (this.HasCustomerServiceRemark.Value)
                    {
                        ovalue += 1024;
                    }
                }
            }

            if (this.HasPickingRemark.HasValue)
            {
                if (State[nameof(HasPickingRemark)] == true)
                {
                    if (this.HasPickingRemark.Value)
                    {
                        ovalue += 2048;
                    }
                }
            }

            if (this.HasOnlineRemark.HasValue)
            {
                if (State[nameof(HasOnlineRemark)] == true)
                {
                    if (this.HasOnlineRemark.Value)
                    {
                        ovalue += 4096;
                    }
                }
            }
            if (this.HasProductRemark.HasValue)
            {
                if (State[nameof(HasProductRemark)] == true)
                {
                    if (this.HasProductRemark.Value)
                    {
                        ovalue += 8192;
                    }
                }
            }

            if (this.IsWishAdvancedLogistics.HasValue)
            {
                if (State[nameof(IsWishAdvancedLogistics)] == true)
                {
                    if (this.IsWishAdvancedLogistics.Value)
                    {
                        ovalue += 16384;
                    }
                }
            }
            if (this.IsLazadaGlobalCollection.HasValue)
            {
                if (State[nameof(IsLazadaGlobalCollection)] == true)
                {
                    if (this.IsLazadaGlobalCollection.Value)
                    {
                        ovalue += 32768;
                    }
                }
            }

            if (this.IsLazadaPerformance.HasValue)
            {
                if (State[nameof(IsLazadaPerformance)] == true)
                {
                    if (this.IsLazadaPerformance.Value)
                    {
                        ovalue += 2097152;
                    }
                }
            }
            // Bits that have no flag property, and the three untracked flags, never appear in this
            // value.
            return ovalue;
        }
    }
     
    
     

    /// <summary>
    /// 设置json反序列化的时候不触发反序列化（因为这个类型本身有自定义json序列化机制）
    /// </summary>
    public class OrderAttributeJsonConverter : JsonConverter
    {
        /// <summary>
        /// Matches only the exact type; a subclass of OrderAttributesDto is not handled by this
        /// converter.
        /// </summary>
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(OrderAttributesDto);
        }

        /// <summary>
        /// Skips the value in the reader and returns the existing value, so deserialization never
        /// builds an OrderAttributesDto from JSON.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue,
            JsonSerializer serializer)
        {
            // Skip consumes the whole value, including any nested object or array, and leaves the
            // reader after it; without this, the next read would start inside the skipped JSON.
            // The property then keeps whatever the serializer passed in as existingValue.
            reader.Skip();
            return existingValue;
        }

        /// <summary>
        /// Writing is left to the serializer, which writes the flags as usual.
        /// </summary>
        public override bool CanWrite => false;

        /// <summary>
        /// Not reached through the serializer, because Json.NET checks CanWrite, which is false,
        /// before it writes with a converter.
        /// </summary>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
    } 
} 
