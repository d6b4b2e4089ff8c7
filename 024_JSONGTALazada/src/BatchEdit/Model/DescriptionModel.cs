/*
 * Binds the product's Description text to batch editing as a multiline text field, and supplies
 * its own list of eight text and HTML processors instead of the shared text lists.
 */
using JSON.GTA.Entity;
using JSON.GTA.Lazada.Entity;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Lazada.BatchEdit.Processor;

namespace JSON.GTA.Lazada.BatchEdit.Model
{
    class DescriptionModel : TextModelBase
    {
        public DescriptionModel(OnlineShop currentShop)
        {
            this._currentShop = currentShop;
        }

        private OnlineShop _currentShop;

        public override string Title
        {
            get { return "详情描述"; }
        }

        public override bool IsMultiline { get { return true; } }

        protected override string GetValue(LazadaProduct product)
        {
            return product.Description;
        }

        protected override void SetValue(ref LazadaProduct product, string value)
        {
            product.Description = value;
        }

        /// <summary>
        /// Cache for GenProcessors, so repeated calls on one instance return the same array and the
        /// same processor objects.
        /// </summary>
        private IProcessor[] processors;

        protected override IProcessor[] GenProcessors()
        {
            if (this.processors == null)
            {
                // Array order fixes what a selected index means: index 0 is FrontAddTextProcessor
                // and index 7 is RemoveHtmlCharactersProcessor, so reordering changes which edit a
                // stored index applies.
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
