using JSON.GTA.Shopee.Entity;

namespace JSON.GTA.Shopee.BatchEdit.Model
{
    /// <summary>
    /// One field of a Shopee product that the batch editor can change, with the processors that may change it.
    /// </summary>
    public interface IModel
    {
        string Title { get; }

        bool IsShow { get; }

        void Process(ref ShopeeProduct product, int selectedProcessorIndex, object argument);

        JSON.GTA.BatchEditBase.IProcessor[] Processors { get; }

        bool IsUnique { get; }

        bool IsTop { get; }

        int SelectedProcessorIndex { get; set; }

        JSON.GTA.BatchEditBase.IProcessor GetSelectedProcessor();
    }
}
