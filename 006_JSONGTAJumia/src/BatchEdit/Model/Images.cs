/*
 * Batch-edits a product's image list as an array of URIs. GetValue projects each image to its
 * ImageUri, the chosen processor returns a new array, and SetValue rebuilds the image objects with
 * JumiaProImage.Create. The four processors add an image, keep only the first N, replace at a
 * position, or remove at a position, and each is given the shop passed to the constructor.
 */
using System;
using System.Linq;
using JSON.GTA.Jumia.Entity;
using JSON.GTA.Jumia.BatchEdit.Processor;
using JSON.GTA.Entity;
using JSON.GTA.BatchEditBase;

namespace JSON.GTA.Jumia.BatchEdit.Model
{
    class Images : SimpleModelBase<string[]>
    {
        private readonly System.Func<string> _selectImageBank;
        /// <summary>
        /// The selector handed to the add and replace processors for the image bank is getNull.
        /// </summary>
        public Images(OnlineShop currentShop) { this.CurrentShop = currentShop; _selectImageBank = new Func<string>(getNull); }

        public string getNull() { return null; }
        public OnlineShop CurrentShop { get; private set; }


        public override string Title
        {
            get { return "产品图片"; }
        }

        protected override IProcessor[] GenProcessors()
        {
            return new IProcessor[]
                       {
                           new AddImageProcessor(CurrentShop,_selectImageBank),
                           new SimpleImagesProcessor(CurrentShop,ProductImageBatchEdit.RemoveImages),
                           new ReplaceImageProcessor(CurrentShop,_selectImageBank),
                           new SimpleImagesProcessor(CurrentShop,ProductImageBatchEdit.RemoveAppointImages),
                       };
        }

        protected override string[] GetValue(JumiaProduct product)
        {
            // A product with no images yields null, which SimpleImagesProcessor passes through and
            // ReplaceImageProcessor treats as an empty list.
            if (product.Images == null)
                return null;
            return product.Images.Select(i => i.ImageUri).ToArray();
        }

        protected override void SetValue(ref JumiaProduct product, string[] value)
        {
            product.Images = JumiaProImage.Create(value);
        }
    }
}
