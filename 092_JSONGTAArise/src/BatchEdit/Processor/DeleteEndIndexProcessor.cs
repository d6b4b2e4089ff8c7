/*
 * Removes the last main image from a product by rebuilding its image list from the remaining image
 * URIs.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using JSON.GTA.Arise.Entity;

namespace JSON.GTA.Arise.BatchEdit.Processor
{
    internal class DeleteEndIndexProcessor : JSON.GTA.BatchEditBase.ProcessorBase<AriseProduct, string>
    {
        JSON.GTA.Entity.OnlineShop currentShop;
        public DeleteEndIndexProcessor(JSON.GTA.Entity.OnlineShop currentShop)
        {
            this.currentShop = currentShop;
        }

        public override string Title
        {
            get { return "删除最后一张主图"; }
        }

        public override string DataTemplateKey
        {
            get
            {
                return "NullDataTemplate";
            }
        }

        protected override string GetArgumentDefault()
        {
            return string.Empty;
        }

        protected override AriseProduct Process(AriseProduct product, string argument)
        {
            // A null Images collection makes imgStrArr null, and the IsEmptyAndGreaterThanZero
            // check decides whether anything is removed.
            var imgStrArr = product.Images != null ? product.Images.Select(i => i.ImageUri).ToArray() : null;
            if (imgStrArr.IsEmptyAndGreaterThanZero())
            {
                List<string> li = new List<string>();
                li.AddRange(imgStrArr);

                // The last entry is dropped: URIs a, b, c become a, b.
                li.RemoveAt(li.Count - 1);


                // Only the remaining URI strings go to AriseProductImage.Create, so the new image
                // entries are built from URIs alone.
                product.Images = AriseProductImage.Create(li);
            }
            return product;

        }
    }
}
