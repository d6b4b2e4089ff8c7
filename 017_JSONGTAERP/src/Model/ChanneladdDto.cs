namespace JSON.GTA.ERP.Model.Platform.ChannelConfigModel
{
    /// <summary>
    /// 新增物流渠道
    /// </summary>
    public class ChanneladdDto
    {
        /// <summary>
        /// 物流商标识
        /// </summary>
        public string LogisticsIdentity { get; set; }

        /// <summary>
        /// 海外仓授权Id，大于0为海外仓发货
        /// </summary>
        public int UserTokenId { get; set; }
    }
}
