/*
 * Provides two image editors for a product. MainImageModel edits the main gallery as a map from
 * product identity to image URIs. SkuImageModel edits the product's SKU array with its own image
 * processors. Each builds its processors from the shop passed to its constructor where they take
 * one, and both reuse SimpleMainImagesProcessor or SimpleImagesProcessor with different
 * ProductImageBatchEdit operations.
 */
using System.Collections.Generic;
using System.Linq;
using JSON.GTA.Lazada.Entity;
using JSON.GTA.Lazada.BatchEdit.Processor;
using JSON.GTA.BatchEditBase;
using System.Collections.ObjectModel;
using JSON.GTA.Entity;
namespace JSON.GTA.Lazada.BatchEdit.Model
{
    class MainImageModel : SimpleModelBase<Dictionary<string, string[]>>
    {
        public MainImageModel(OnlineShop currentShop) { CurrentShop = currentShop; }

        public override string Title
        {
            get { return "产品主图"; }
        }

        public OnlineShop CurrentShop { get; private set; }

        protected override IProcessor[] GenProcessors()
        {
            return new IProcessor[]{
                 new AddMainImageProcessor(CurrentShop),
                 new SimpleMainImagesProcessor(CurrentShop,ProductImageBatchEdit.RemoveImages),
                 new ReplaceMainImageProcessor(CurrentShop),
                 new MainImagePositionProcessor(),
                 new SimpleMainImagesProcessor(CurrentShop,ProductImageBatchEdit.RemoveAppointImages),
                 new SimpleMainImagesProcessor(CurrentShop,ProductImageBatchEdit.Watermarking),
            };
        }

        /// <summary>
        /// Produces a one-entry dictionary keyed by ProductIdentity. The entry's value is null when
        /// the product has no images; otherwise it holds the URIs in gallery order.
        /// </summary>
        protected override Dictionary<string, string[]> GetValue(LazadaProduct product)
        {
            return new Dictionary<string, string[]>() { { product.ProductIdentity, product.Images == null ? null : product.Images.Select(i => i.ImageUri).ToArray() } };
        }

        /// <summary>
        /// Each entry overwrites Images. With the single entry GetValue creates, the product gets
        /// exactly that entry's URIs; with several entries, only the last one enumerated would
        /// remain.
        /// </summary>
        protected override void SetValue(ref LazadaProduct product, Dictionary<string, string[]> value)
        {
            foreach (var item in value)
            {
                product.Images = LazadaProImage.Create(item.Value);
            }
        }
    }

    class SkuImageModel : SimpleModelBase<LazadaSkuPrice[]>
    {
       public SkuImageModel(OnlineShop currentShop) { CurrentShop = currentShop; }

        public override string Title
        {
            get { return "产品规格图片"; }
        }

        public OnlineShop CurrentShop { get; private set; }

        protected override IProcessor[] GenProcessors()
        {
            return new IProcessor[]{
                 new AddImageProcessor(),
                 new ReplaceImageProcessor(),
                 new ImagePositionProcessor(),
                 new SimpleImagesProcessor(CurrentShop,ProductImageBatchEdit.RemoveAppointImages),
                 new SimpleImagesProcessor(CurrentShop,ProductImageBatchEdit.Watermarking),
            };
        }

        /// <summary>
        /// Processors receive the SKUs as an array, and SetValue wraps the returned array in a new
        /// ReadOnlyCollection.
        /// </summary>
        protected override LazadaSkuPrice[] GetValue(LazadaProduct product)
        {
            return product.SkuPrices.ToArray();
        }
        protected override void SetValue(ref LazadaProduct product, LazadaSkuPrice[] value)
        {
            product.SkuPrices = new ReadOnlyCollection<LazadaSkuPrice>(value);
        }
    }
}
