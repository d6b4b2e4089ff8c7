namespace JSON.GTA.Arise.BatchEdit.Processor
{
    /// <summary>
    /// 选择商品类目的参数
    /// </summary>
    public interface ISelectedCategoryIdArgument
    {
        /// <summary>
        /// 选择的商品类目ID
        /// </summary>
        long? SelectedCategoryId { get; set; }
    }
}
