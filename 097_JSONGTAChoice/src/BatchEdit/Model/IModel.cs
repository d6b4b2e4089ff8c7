/*
 * Contract for one batch-edit field: its title and category, the processors it offers with one
 * selected by index, and Process, which applies the selected processor to a product passed by ref.
 */
using JSON.GTA.Choice.Entity;
using JSON.GTA.BatchEditBase;

namespace JSON.GTA.Choice.BatchEdit.Model
{
    public interface IModel
    {
        string Title { get; }
        string Category { get; set; }
        bool IsCommon { get; set; }
        void Process(ref ChoiceProductInfo product, int selectedProcessorIndex, object argument);
        IProcessor[] Processors { get; }
        bool IsUnique { get; }
        bool IsTop { get; }
        /// <summary>
        /// 选择的处理方式 的索引
        /// </summary>
        int SelectedProcessorIndex { get; set; }

        IProcessor GetSelectedProcessor();
    }
}
