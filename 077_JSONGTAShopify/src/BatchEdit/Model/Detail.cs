/*
 * Edits a product's Detail text, which is multi-line, through a fixed set of HTML-aware text
 * processors.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Entity;
using JSON.GTA.Shopify.Entity;
using JSON.GTA.Shopify.BatchEdit.Processor;
using JSON.GTA.Shopyy.BatchEdit.Processor;

namespace JSON.GTA.Shopify.BatchEdit.Model
{
    internal class Detail : TextModelBase
    {
        private readonly OnlineShop _currentShop;

        /// <summary>
        /// Filled on the first GenProcessors call and reused afterwards, so every later call on the
        /// same instance returns the same processor objects.
        /// </summary>
        private IProcessor[] processors;

        public Detail(OnlineShop currentShop)
        {
            _currentShop = currentShop;
        }

        public override string Title { get { return "描述"; } }

        public override bool IsMultiline { get { return true; } }

        protected override string GetValue(ShopifyProduct product)
        {
            return product.Detail;
        }

        protected override void SetValue(ref ShopifyProduct product, string value)
        {

            product.Detail = value;

        }

        protected override IProcessor[] GenProcessors()
        {
            if (processors is null)
            {
                // The first six processors are built with true and the last two with false. The
                // array order is the order in which the processors are listed.
                processors = new IProcessor[]
                         {
                new FrontAddTextProcessor(true),
                new FrontRemoveHtmlProcessor(true),
                new BehindAddTextProcessor(true),
                new BehindRemoveHtmlProcessor(true),
                
                new FindAndReplaceHtmlProcessor(true),
                new ReplaceAllTextProcessor(true),
                new RemoveInvShopifydCharactersProcessor(false),
                new RemoveHtmlCharactersProcessor(false),
                         };
            }
            return processors;
        }
    }
}
