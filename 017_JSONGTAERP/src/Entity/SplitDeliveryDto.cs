/*
 * Carries the inputs for splitting a delivery: a logistics number, a list of logistics config
 * mappings, the platform type, whether the provider is chosen by hand, and the online logistics
 * service name.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using JSON.GTA.ERP.Enum;
using JSON.GTA.ERP.Interface.Model;

namespace JSON.GTA.ERP.Entity
{
    public class SplitDeliveryDto
    {
        public string LogisticsNo { get; set; }

        public List<LogisticsConfigInfo> LogisticsMappingConfigStr { get; set; }

        public PlatformType PlatformType { get; set; }

        /// <summary>
        /// 是否手工分配物流商
        /// </summary>
        public bool IsManualLogistics { get; set; }

        /// <summary>
        /// 线上物流商服务名
        /// </summary>
        public string OnlineLogisticsServiceName { set; get; }
    }
}
