namespace JSON.GTA.Shopee.BatchEdit.Processor
{
    /// <summary>
    /// A processor argument that names the category its values belong to.
    /// </summary>
    public interface ISelectedCategoryIdArgument
    {
        long? SelectedCategoryId { get; set; }
    }
}
