using System.ComponentModel.DataAnnotations;
using JSON.GTA.ERP.Interface.Model;
using System.ComponentModel.DataAnnotations.Schema;
using JSON.GTA.ERP.Enum;
using JSON.GTA.ERP.Model.Platform.ChannelConfigModel;
using JSON.GTA.ERP.Enum.Order.LogisticsConfig;

namespace JSON.GTA.ERP.Entity
{
    /// <summary>
    /// Channel settings record; LogisticsIdentity and UserTokenId come from ChanneladdDto, and the
    /// flags below are derived from them on every read, never stored.
    /// </summary>
    public class ChannelconfigDto : ChanneladdDto
    {
        public int Id { get; set; }

        /// <summary>
        /// 是否线上物流
        /// </summary>
        public bool IsOnline
        {
            get
            {
                if (LogisticsIdentity != null)
                {
                    // Ordinal, case-sensitive comparison: an identity spelled with other casing,
                    // or any value outside these four, counts as offline. A new online carrier
                    // must be added here by hand.
                    if (LogisticsIdentity == "SmtOnlineDelivery" || LogisticsIdentity == "Joom" || LogisticsIdentity == "LazadaPackage"||LogisticsIdentity== "Shopee")
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// 是否第三方
        /// </summary>
        public bool IsCustom
        {
            get
            {
                // Compared against the enum member's name, so renaming SelviNix in the enum
                // silently turns this flag false for existing data.
                if (LogisticsIdentity != null && LogisticsIdentity == nameof(SiLogisticsConfigLogisticsTypeEnum.SelviNix))
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// 渠道池名称
        /// </summary>
        public string LogisticsNumberPoolName { get; set; }

        /// <summary>
        /// 单号失效时间
        /// </summary>
        public int LogisticsNoExpiryDuration { get; set; }

        public ForecastChannelConfigDto ForecastChannelConfig { set; get; }

        /// <summary>
        /// 是否海外仓发货
        /// </summary>
        public bool IsOversea => UserTokenId > 0;
    }
}
