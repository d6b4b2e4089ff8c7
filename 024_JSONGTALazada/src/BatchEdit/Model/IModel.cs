/*
 * Contract for one batch-editable product field: a title, the processor list, a selected index
 * into it, and Process, which rewrites the product through the processor at a given index.
 */
using JSON.GTA.Lazada.Entity;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Lazada.BatchEdit.Processor;

namespace JSON.GTA.Lazada.BatchEdit.Model
{
    public interface IModel
    {
        string Title { get; }

        void Process(ref LazadaProduct product, int selectedProcessorIndex, object argument);


        /// <summary>
        /// 准备好的处理器
        /// </summary>
        IProcessor[] Processors { get; }

        bool IsUnique { get; }

        bool IsTop { get; }


        int SelectedProcessorIndex { get; set; }

        IProcessor GetSelectedProcessor();
    }
}
