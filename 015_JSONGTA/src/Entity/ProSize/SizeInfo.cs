namespace JSON.GTA.Entity.ProSize 
{
    /// <summary>
	/// SizeInfo
	/// </summary>
    public class SizeInfo
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public SizeInfo() { }

        /// <summary>
        /// 尺寸
        /// </summary>		
        public int SizeId { get; set; }

        /// <summary>
        /// 英文名
        /// </summary>		
        public string EnName { get; set; }

    }
}
