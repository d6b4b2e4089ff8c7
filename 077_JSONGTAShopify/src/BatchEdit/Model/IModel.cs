/*
 * Contract for one editable product field: its title, the processors it offers and the selected
 * index, two layout flags, and Process, which applies a processor chosen by index to a product
 * passed by ref.
 */
using System.Windows;
using JSON.GTA.Shopify.Entity;
using JSON.GTA.ControlLibrary;
using JSON.GTA.BatchEditBase;

namespace JSON.GTA.Shopify.BatchEdit.Model
{
    public interface IModel
    {
        string Title { get; }

        void Process(ref ShopifyProduct product, int selectedProcessorIndex, dynamic argument);

        IProcessor[] Processors { get; }

        bool IsUnique { get; }

        bool IsTop { get; }

        /// <summary>
        /// 当前所选择的处理器下标
        /// </summary>
        int SelectedProcessorIndex { set; get; }

        IProcessor GetSelectedProcessor();
    }
}
