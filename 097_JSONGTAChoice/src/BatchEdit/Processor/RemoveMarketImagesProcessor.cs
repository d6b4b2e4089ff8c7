/*
 * Clears the URL of marketing images in a product's image list as a batch edit step. The
 * argument's Rectangle and Square flags pick which image kinds are affected. Process changes the
 * matching entries in place and returns the same list. The argument type is the MarketingInfo
 * class nested in ReplaceWishMarketImagesProcessor.
 */
using System.Collections.Generic;
using System.Linq;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Choice.Entity;

namespace JSON.GTA.Choice.BatchEdit.Processor
{
    class RemoveMarketImagesProcessor : ProcessorBase<List<ChoiceMarketImageInfo>, ReplaceWishMarketImagesProcessor.MarketingInfo>
    {
        public override string Title
        {
            get { return "批量移除营销图"; }
        }
        public override string DataTemplateKey
        {
            get { return "RemoveMarketingImage"; }
        }
        protected override ReplaceWishMarketImagesProcessor.MarketingInfo GetArgumentDefault()
        {
            return new ReplaceWishMarketImagesProcessor.MarketingInfo();
        }
        protected override List<ChoiceMarketImageInfo> Process(List<ChoiceMarketImageInfo> value, ReplaceWishMarketImagesProcessor.MarketingInfo argument)
        {
            // Only the first rectangular entry is touched, and it stays in the list with a null
            // Url instead of being removed. A null list is returned as null.
            if (argument.Rectangle && value != null)
            {
                var image = value.FirstOrDefault(s => s.ImageType == ChoiceMarketImageType.rectangular);
                if (image != null)
                {
                    image.Url = null;
                }
            }
            if (argument.Square && value != null)
            {
                var image = value.FirstOrDefault(s => s.ImageType == ChoiceMarketImageType.square);
                if (image != null)
                {
                    image.Url = null;
                }
            }
            return value;
        }
    }
}
