namespace JSON.GTA.LogisticsNew.Model
{
    /// <summary>
    /// A carrier channel identified by its code, with a display name.
    /// </summary>
    public class ThirdChannel
    {
        /// <summary>
        /// 渠道代码
        /// </summary>
        public string ChannelCode { get; set; }

        /// <summary>
        /// 渠道名称
        /// </summary>
        public string ChannelName { get; set; }
    }
}
