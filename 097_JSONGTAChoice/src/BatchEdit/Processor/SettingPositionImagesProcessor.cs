/*
 * Reorders, repeats or drops a product's images by picking them by 1-based position from the
 * current list. Info holds the positions, and Process builds a new list in that order and writes
 * it back to the product. Info's serialize and deserialize pair stores the positions as JSON.
 */
using JSON.GTA.Ali.Entity;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace JSON.GTA.Choice.BatchEdit.Processor
{
    class SettingPositionImagesProcessor : ProcessorBase<ChoiceProductInfo, SettingPositionImagesProcessor.Info>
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
            get
            {
                return "SettingPositionImagesProcessor";
            }
        }
        public OnlineShop CurrentShop { get; private set; }

        /// <summary>
        /// Example: images [a,b,c] with Indexs {3,1,1} give [c,a,a]. Positions outside 1..count are
        /// skipped because the exception from the array read is swallowed. A product with no images
        /// therefore ends up with an empty list.
        /// </summary>
        protected override ChoiceProductInfo Process(ChoiceProductInfo product, Info argument)
        {
            List<string> newImages = new List<string>();
            string[] images = product.Images != null ? product.Images.Select(i => i.ImageUri).ToArray() : null;
            foreach (int idx in argument.Indexs)
            {
                try
                {
                    newImages.Add(images[idx - 1]);
                }
                catch
                {
                }
            }
            product.Images = AliProductImage.Create(newImages);
            return product;
        }

        protected override Info GetArgumentDefault()
        {
            return new Info();
        }

        public class Info : ProcessorConvert
        {
            /// <summary>
            /// The default keeps the first six images in their current order and drops any beyond
            /// the sixth.
            /// </summary>
            private int[] _indexs = new[] { 1, 2, 3, 4, 5, 6 };

            public int[] Indexs
            {
                get { return _indexs; }
                set
                {
                    if (_indexs != value)
                    {
                        _indexs = value;
                        this.OnPropertyChanged("Indexs");
                    }
                }
            }

            public override string ToString()
            {
                return string.Format("调整图片位置");
            }

            /// <summary>
            /// The positions are first serialized to a JSON string, and that string is nested
            /// inside the outer object. DeserializeObject has to read the string field back and
            /// then parse it a second time as an int array.
            /// </summary>
            public override string SerializeObject()
            {
                return SerializeObject(new
                {
                    Indexs = JsonConvert.SerializeObject(Indexs)
                });
            }

            public override void DeserializeObject(string Data)
            {
                var m = JsonConvert.DeserializeObject<dynamic>(Data);
                string json = m.Indexs;
                Indexs = JsonConvert.DeserializeObject<int[]>(json);
            }
        }
    }
}
