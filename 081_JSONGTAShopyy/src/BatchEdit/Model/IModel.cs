/*
 * Contract for one editable product field in batch editing: each model lists processors, tracks
 * which one is selected, and applies it to a product through Process.
 */
using JSON.GTA.Shopyy.Entity;

namespace JSON.GTA.Shopyy.BatchEdit.Model
{
    public interface IModel
    {
        string Title { get; }

        /// <summary>
        /// The product is passed by ref, so an implementation can change or replace the caller's
        /// instance.
        /// </summary>
        void Process(ref ShopyyProduct product, int selectedProcessorIndex, object argument);

        JSON.GTA.BatchEditBase.IProcessor[] Processors { get; }

        bool IsUnique { get; }

        bool IsTop { get;  }

        int SelectedProcessorIndex { get; set; }

        JSON.GTA.BatchEditBase.IProcessor GetSelectedProcessor();
    }
}
