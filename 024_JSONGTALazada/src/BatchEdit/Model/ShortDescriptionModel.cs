/*
 * Binds the product's ShortDescription as a multiline text field with its own eight text and HTML
 * processors, in the same order as the list used for Description.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Entity;
using JSON.GTA.Lazada.BatchEdit.Processor;
using JSON.GTA.Lazada.Entity;

namespace JSON.GTA.Lazada.BatchEdit.Model
{
    class ShortDescriptionModel : TextModelBase
    {
        public ShortDescriptionModel(OnlineShop currentShop)
        {
            this._currentShop = currentShop;
        }

        private OnlineShop _currentShop;

        public override string Title
        {
            get { return "简要描述"; }
        }

        public override bool IsMultiline { get { return true; } }

        protected override string GetValue(LazadaProduct product)
        {
            return product.ShortDescription;
        }

        protected override void SetValue(ref LazadaProduct product, string value)
        {
            product.ShortDescription = value;
        }

        /// <summary>
        /// Cached array, so every GenProcessors call on one instance returns the same processor
        /// objects.
        /// </summary>
        private IProcessor[] processors;

        protected override IProcessor[] GenProcessors()
        {
            if (this.processors == null)
            {
                // Position in this array is what a selected index refers to: 0 is
                // FrontAddTextProcessor and 7 is RemoveHtmlCharactersProcessor, so keep the order
                // aligned with any stored selection.
                this.processors = new IProcessor[]
                {
                    new FrontAddTextProcessor(true),
                    new FrontRemoveHtmlProcessor(true),
                    new BehindAddTextProcessor(true),
                    new BehindRemoveHtmlProcessor(true),
                    new FindAndReplaceHtmlProcessor(true),
                    new ReplaceAllTextProcessor(true),
                    new RemoveInvLazadadCharactersProcessor(false),
                    new RemoveHtmlCharactersProcessor(false),
                };
            }
            return this.processors;
        }
    }
}
