using System;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Shopify.BatchEdit.Model;
using JSON.GTA.Shopify.Entity;

namespace JSON.GTA.Shopify.BatchEdit
{
    /// <summary>
    /// One edit of the batch: a field's model, the processor chosen for it and the processor's argument at the time.
    /// </summary>
    public class ActionItem
    {
        public ActionItem(IModel model)
        {
            if (model == null)
                throw new ArgumentNullException("model");
            Model = model;
            SelectedProcessorIndex = model.SelectedProcessorIndex;
            Processor = model.GetSelectedProcessor();
            Argument = Processor.GetArgument();
            DisplayArgumnet = Processor.GetDisplayArgumnet();
        }

        public IModel Model { get; private set; }

        public int SelectedProcessorIndex { get; private set; }

        public IProcessor Processor { get; private set; }

        public object Argument { get; private set; }

        public string DisplayArgumnet { get; private set; }

        /// <summary>
        /// Applies the edit to the product.
        /// </summary>
        public void Process(ShopifyProduct product)
        {
            Model.Process(ref product, SelectedProcessorIndex, (dynamic)Argument);
        }

        public override string ToString()
        {
            return string.Format("{0}：{1} {2}", Model.Title, Processor.Title, DisplayArgumnet);
        }
    }
}
