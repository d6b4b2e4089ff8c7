/*
 * Aggregates one logistics system's configuration: its submit, print and authorization config
 * items, its channels and its address configs. The constructor creates all five lists empty so
 * callers can add to them at once, and IsShowAddress starts false.
 */
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using Garnevex.Logistics.Sdk.Enums;

namespace JSON.GTA.LogisticsNew.Model
{
    public class ChannelConfigInfo
    {
        /// <summary>
        /// The setters are public, so a caller can still replace any of these lists with null after
        /// construction.
        /// </summary>
        public ChannelConfigInfo()
        {
            this.SubmitConfig = new List<LogisticsChannelConfigBase>();
            this.PrintConfig = new List<LogisticsChannelConfigBase>();
            this.AuthorizationConfig = new List<LogisticsChannelConfigBase>();
            this.LogisticsChannels = new List<LogisticsChannel>();
            AddressConfigs = new List<AddressConfig>();
        }

        /// <summary>
        /// 物流系统
        /// </summary>
        public LogisticsCompanyEnum LogisticsSystem { get; set; }

        /// <summary>
        /// 寄件配置
        /// </summary>
        public List<LogisticsChannelConfigBase> SubmitConfig { get; set; }

        /// <summary>
        /// 打印配置
        /// </summary>
        public List<LogisticsChannelConfigBase> PrintConfig { get; set; }

        /// <summary>
        /// 授权配置
        /// </summary>
        public List<LogisticsChannelConfigBase> AuthorizationConfig { get; set; }

        public List<LogisticsChannel> LogisticsChannels { get; set; }

        public List<AddressConfig> AddressConfigs { get; set; }

        public  bool IsShowAddress { get; set; }
    }
}
