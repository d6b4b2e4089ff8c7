using JSON.GTA.ERP.Common;
using Interface=JSON.GTA.ERP.Interface; 
using Enum = JSON.GTA.ERP.Enum;

using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace JSON.GTA.ERP.Entity
{
    /// <summary>
    /// 订单明细新数据，前端使用
    /// </summary>
    public class OrderDetailFullNewDto : OrderDetailNewDto,Interface.ISearchWarehouseInfoDto
    {
        /// <summary>
        /// Wish物流属性信息
        /// </summary>
        public OrderDetailNew_WarehouseExtendedInfoDto WarehouseExtendedInfos { get; set; }

        /// <summary>
        /// 物流渠道
        /// </summary>
        public LogisticsTypeDto LogisticsType { get; set; }

        /// <summary>
        /// 报关信息
        /// </summary>
        public CustomsInfoDetailDto CustomsInfo { get; set; }

        /// <summary>
        /// 平台标记
        /// </summary>
        public PlatformTagDto PlatformTag { get; set; }

        /// <summary>
        /// 附加属性，用于各个平台自己扩展属性，可用作搜索，为各种不同订单预留的一个扩展属性，可以存一下特定平台的自定义属性
        /// </summary>
        [JsonConverter(typeof(JsonPropertyIgnoreConverter),true,true)]
        public Dictionary<string, string> AdditionalInformation { get; set; }
         
        /// <summary>
        /// PlatformTag always starts as an instance, but AdditionalInformation is left null until
        /// something assigns it.
        /// </summary>
        public OrderDetailFullNewDto()
        {
            this.PlatformTag = new PlatformTagDto();
        }
        /// <summary>
        /// 获取附加属性
        /// </summary>
        public string GetAdditionalInformation(string key)
        {
            if (string.IsNullOrWhiteSpace(key))
            {
                return string.Empty;
            }

            // An unassigned AdditionalInformation, or a missing or blank key,
            // gives an empty string, so the caller cannot tell a missing key from a stored empty
            // value.
            if (this.AdditionalInformation == null || !this.AdditionalInformation.ContainsKey(key))
            {
                return string.Empty;
            }

            return this.AdditionalInformation[key];
        }



        /// <summary>
        /// More than one line gives Mutiple no matter what the quantities are. A single line with
        /// quantity above 1 gives SingleManyQtd. One line of quantity 1 gives Single, and so does
        /// an empty list, because its sum is 0.
        /// </summary>
        public static Enum.ProductStatus GetProductStatus<T>(List<T> detailList)
            where T : OrderDetailNewDto
        {
            if (detailList.Count > 1)
            {
                return Enum.ProductStatus.Mutiple;
            }

            if (detailList.Sum(p => p.Quantity) > 1)
            {
                return Enum.ProductStatus.SingleManyQtd;
            }

            return Enum.ProductStatus.Single;
        }

        public string ImageIdentity { get; set; }

        public bool IsChange { get; set; }

        /// <summary>
        /// 转仓后的warehouseId
        /// </summary>
        public long WarehouseId { get; set; }
    }
}
