namespace GTA.Collect.Model.SizeTempalte
{
    /// <summary>
    /// 库存属性通用值（根据类目定义）
    /// </summary>
    public class SizeInfo
    {
        /// <summary>
        /// 平台Id
        /// </summary>
        public int SizeId { get; set; }

        /// <summary>
        /// 英文名称
        /// </summary>
        public string EnName { get; set; }

        /// <summary>
        /// 中文名称
        /// </summary>
        public string Name { get; set; }
    }
}
