/*
 * Describes a shipping channel by its Chinese name and code, with an optional business type and
 * business type code; the two-argument constructor leaves both business fields null. Its text form
 * is the Chinese name alone.
 */
namespace JSON.GTA.Logistics.ChinaPostalNew
{
    /// <summary>
    /// 渠道
    /// </summary>
    public class Channel
    {
        public Channel(string channelCn,string channelCode )
        {
            this.ChannelCn = channelCn;
            this.ChannelCode = channelCode;
        }
        public Channel(string channelCn, string channelCode, string businessType, string businessTypeCode)
        {
            this.ChannelCn = channelCn;
            this.ChannelCode = channelCode;
            this.BusinessType = businessType;
            this.BusinessTypeCode = businessTypeCode;
        }
        /// <summary>
        /// 渠道中文名
        /// </summary>
        public string ChannelCn { get; set; }
        /// <summary>
        /// 渠道代码
        /// </summary>
        public string ChannelCode { get; set; }
        /// <summary>
        /// 业务类型
        /// </summary>
        public string BusinessType { get; set; }
        /// <summary>
        /// 业务类型代码
        /// </summary>
        public string BusinessTypeCode { get; set; }

        public override string ToString()
        {
            // Only ChannelCn is returned, so two channels sharing a Chinese name but with
            // different codes give the same text.
            return this.ChannelCn;
        }
    }
}
