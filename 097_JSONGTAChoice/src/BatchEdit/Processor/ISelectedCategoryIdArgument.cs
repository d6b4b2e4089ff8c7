/*
 * Argument shape with a nullable, settable selected category id.
 */
using JSON.GTA.Ali.Entity;

namespace JSON.GTA.Choice.BatchEdit.Processor
{
    public interface ISelectedCategoryIdArgument
    {
        long? SelectedCategoryId { get; set; }
    }
}
