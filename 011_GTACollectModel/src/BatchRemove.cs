namespace GTA.Collect.Model
{
    /// <summary>
    /// 批量删除商品
    /// </summary>
    public class BatchRemove
    {
        /// <summary>
        /// 平台类型（目前只有天猫）
        /// </summary>
        public PlatFormType PlatForm { get; set; }
        /// <summary>
        /// 商品ID
        /// </summary>
        public string ProductId { get; set; }
    }
}
