/*
 * Argument contract carrying a category id that may be null and can be read and set.
 */
namespace JSON.GTA.Lazada.BatchEdit.Processor
{
    public interface ISelectedCategoryIdArgument
    {
        long? SelectedCategoryId { get; set; }
    }
}
