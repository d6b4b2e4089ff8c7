namespace JSON.GTA.Logistics.ImlYc
{
    /// <summary>
    /// A shipping channel of the carrier: its Chinese and English names and its code.
    /// </summary>
    public class Channel
    {
        public Channel(string channelCn, string channelEn, string channelCode)
        {
            ChannelCn = channelCn;
            ChannelEn = channelEn;
            ChannelCode = channelCode;
        }

        public string ChannelCn { get; set; }

        public string ChannelEn { get; set; }

        public string ChannelCode { get; set; }

        public override string ToString()
        {
            return ChannelCn;
        }
    }
}
