/*
 * Reorders, repeats or drops a product's main images by a list of 1-based positions held in
 * Info.Indexs. Info's default lists positions 1 to 9, which leaves up to nine images as they are.
 * Info stores that list as a JSON string inside its own serialized object.
 */
using JSON.GTA.Shopee.Entity;
using JSON.GTA.BatchEditBase;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Linq;
using JSON.GTA.Entity;

namespace JSON.GTA.Shopee.BatchEdit.Processor
{
    internal class SettingPositionImagesProcessor : ProcessorBase<ShopeeProduct, SettingPositionImagesProcessor.Info>
    {
        public SettingPositionImagesProcessor(OnlineShop currentShop)
        {
            this.CurrentShop = currentShop;
        }

        public override string Title
        {
            get { return "调整图片位置"; }
        }

        public override string DataTemplateKey
        {
            get { return "SettingPositionImagesProcessor"; }
        }

        public OnlineShop CurrentShop { get; private set; }

        protected override ShopeeProduct Process(ShopeeProduct product, Info argument)
        {
            List<string> ImageList = new List<string>();
            string[] OldImages = product.Images != null ? product.Images.Select(i => i.ImageUri).ToArray() : null;

            // The new list holds, in order, the old image at each listed position. Example: images
            // A, B, C, D with Indexs 3, 1, 2 give C, A, B. D is dropped because 4 is not listed,
            // and listing 1 twice would repeat A.
            foreach (var index in argument.Indexs)
            {
                // A position outside the old list throws here, and so does a product with no
                // images. The catch skips that entry, so a product with no images ends with an
                // empty image list.
                try
                {
                    ImageList.Add(OldImages[index - 1]);
                }
                catch
                {

                }
            }

            product.Images = ImageList.Select(i => new ShopeeProImage(i)).ToArray();
            return product;
        }

        protected override SettingPositionImagesProcessor.Info GetArgumentDefault()
        {
            return new SettingPositionImagesProcessor.Info();
        }

        public class Info : ProcessorConvert
        {
            private int[] _indexs = new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9 };

            public int[] Indexs
            {
                get { return _indexs; }
                set
                {
                    if (_indexs != value)
                    {
                        _indexs = value;
                        this.OnPropertyChanged(nameof(Indexs));
                    }
                }
            }

            public override string ToString()
            {
                return string.Format("调整图片位置");
            }

            public override string SerializeObject()
            {
                // Indexs is written as a JSON string rather than an array, so DeserializeObject
                // reads it as a string and parses it a second time.
                return base.SerializeObject(new { Indexs = JsonConvert.SerializeObject(Indexs) });
            }

            public override void DeserializeObject(string Data)
            {
                var jObject = JObject.Parse(Data);
                var _Indexs = jObject.Value<string>(nameof(Indexs));
                Indexs = JsonConvert.DeserializeObject<int[]>(_Indexs);
            }
        }
    }
}
