using JSON.GTA.BatchEditBase;
using JSON.GTA.Entity;
using JSON.GTA.Shopify.BatchEdit.Processor;
using JSON.GTA.Shopyy.BatchEdit.Processor;
using System;

namespace JSON.GTA.Shopify.BatchEdit.Model
{
    /// <summary>
    /// Reuses Detail's accessors for the product's Detail text but offers image operations instead
    /// of text ones.
    /// </summary>
    internal class DetailForImage : Detail
    {

        public const string AddImageInDetailProcessorDataTemplateKey = "AddImageInDetailProcessor";

        /// <summary>
        /// Defaults to getNull, so an image processor asking for an image-bank pick gets null until
        /// a caller assigns a real picker. Assign the picker before GenProcessors runs, because the
        /// delegate value is captured when the processors are built.
        /// </summary>
        public Func<string> selectOnlineImage;
        public DetailForImage(OnlineShop currentShop) : base(currentShop)
        {
            CurrentShop = currentShop;
            selectOnlineImage = getNull;
        }

        public string getNull()
        {
            return null;
        }

        public OnlineShop CurrentShop { get; private set; }

        public override string Title { get { return "描述(图片)"; } }


        protected override IProcessor[] GenProcessors()
        {
            // Unlike Detail, this builds a new array and new processors on every call.
            return new IProcessor[]
            {
                new FrontAddImageInDetailProcessor(CurrentShop,selectOnlineImage ),
                new BehindAddImageInDetailProcessor(CurrentShop,selectOnlineImage ),
                new RemoveImageInDetailProcessor(),
                new ReplaceImageInDetailProcessor(CurrentShop,selectOnlineImage  ),
                new DeleteHttpsDetailProcessor(false),
            };
        }
    }
}
