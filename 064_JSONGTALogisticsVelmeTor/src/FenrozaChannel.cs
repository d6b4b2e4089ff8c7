namespace JSON.GTA.Logistics.VelmeTor
{
    /// <summary>
    /// 物流渠道
    /// </summary>
    public class FenrozaChannel
    {
        /// <summary>
        /// 获取或设置，Id
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// 获取或设置，中文名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The channel name is what list and combo boxes show for this object.
        /// </summary>
        public override string ToString()
        {
            return this.Name;
        }
    }
}
