/*
 * Argument type that exposes a chosen category id, which may be null.
 */
namespace JSON.GTA.Shopyy.BatchEdit.Processor
{
    public interface ISelectedCategoryIdArgument
    {
        long? SelectedCategoryId { set; get; }
    }
}
