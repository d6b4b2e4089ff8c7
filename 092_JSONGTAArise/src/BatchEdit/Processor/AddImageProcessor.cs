/*
 * Inserts one image into a product's image list at a 1-based position and keeps at most eight
 * images. The Info argument holds the URI and the position, validates both through IDataErrorInfo,
 * and serializes them as JSON. The SelectImage command fills the URI from an online or local
 * picker. Process rebuilds the product's Images from the merged list of URIs.
 */
namespace JSON.GTA.Arise.BatchEdit.Processor
{
    using JSON.GTA.Arise.Entity;
    using JSON.GTA.BatchEditBase;
    using JSON.GTA.Commands;
    using JSON.GTA.ControlLibrary;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;

    /// <summary>
    /// 添加图片处理器.
    /// </summary>
    class AddImageProcessor : ProcessorBase<AriseProduct, AddImageProcessor.Info>
    {
        public AddImageProcessor(JSON.GTA.Entity.OnlineShop currentShop)
        {
            SelectImage = new RelayCommand<string>(SelectImageExected);
            CurrentShop = currentShop;
        }

        public override string Title
        {
            get
            {
                return "添加产品图片(自动移除超过8张)";
            }
        }

        public override string DataTemplateKey
        {
            get
            {
                return "AddImageProcessor";
            }
        }

        protected override AriseProduct Process(AriseProduct product, AddImageProcessor.Info argument)
        {
            List<string> images = new List<string>();

            // A product with null Images starts from an empty list.
            var existingImages = product.Images?.Select(i => i.ImageUri).ToArray();

            if (existingImages != null)
            {
                images.AddRange(existingImages);
            }

            // Postion is 1-based and is converted to a list index here.
            int index = argument.Postion - 1;

            // A position beyond the end appends the image. For example, with 3 images and Postion
            // 8, the index is 7, which is greater than 3, so the new image becomes the fourth; an
            // index equal to the count is handled by Insert, which also appends.
            if (index > images.Count)
            {
                images.Add(argument.Uri);
            }
            else
            {
                images.Insert(index, argument.Uri);
            }

            // Trimming drops entries from index 8 on. For example, with 8 images and Postion 3,
            // the new image goes to index 2 and the old eighth image is removed.
            while (images.Count > 8)
            {
                images.RemoveAt(8);
            }

            // The product's image collection is replaced as a whole, not edited in place.
            product.Images = AriseProductImage.Create(images);

            return product;
        }

        protected override Info GetArgumentDefault()
        {
            return new Info();
        }

        /// <summary>
        /// Gets SelectImage.
        /// </summary>
        public RelayCommand<string> SelectImage { get; private set; }

        /// <summary>
        /// Gets the CurrentShop.
        /// </summary>
        public JSON.GTA.Entity.OnlineShop CurrentShop { get; private set; }

        private void SelectImageExected(string type)
        {
            Uri uri;
            bool isOk;

            if (type == "Online")
                isOk = SelectImageHelper.SelectOnlineImage(out uri, true);
            else
                isOk = SelectImageHelper.SelectLocalImage(out uri, true);

            // Both online and local picks store the URI's LocalPath.
            if (isOk)
                Argument.Uri = uri.LocalPath;
            else
                Argument.Uri = null;
        }

        /// <summary>
        /// Holds the image URI and its 1-based position, raises change notifications, validates
        /// through the indexer and round-trips through JSON.
        /// </summary>
        public class Info : ProcessorConvert, IDataErrorInfo
        {
            private string _uri;

            /// <summary>
            /// 获取或设置图片URL.
            /// </summary>
            public string Uri { get => _uri; set { if (_uri != value) { _uri = value; this.OnPropertyChanged(nameof(Uri)); } } }

            /// <summary>
            /// The default position of 8 means a new image is placed at the end of the list when up
            /// to seven images already exist.
            /// </summary>
            private int _postion = 8;

            /// <summary>
            /// 获取或设置位置.
            /// </summary>
            public int Postion { get => _postion; set { if (_postion != value) { _postion = value; this.OnPropertyChanged(nameof(Postion)); } } }

            /// <summary>
            /// Gets the error result.
            /// </summary>
            public string Error
            {
                get
                {
                    // Error runs both column checks and joins the non-blank messages with
                    // newlines, so it is empty only when the URI is set and the position is within
                    // 1 to 8.
                    var error = new string[] { this[nameof(Uri)], this[nameof(Postion)] };

                    return string.Join(Environment.NewLine, error.Where(e => !string.IsNullOrWhiteSpace(e)));
                }
            }

            /// <summary>
            /// 对行数据进行数据验证.
            /// </summary>
            /// <param name="columnName">列名.</param>
            /// <returns>错误信息.</returns>
            public string this[string columnName]
            {
                get
                {
                    switch (columnName)
                    {
                        case nameof(Uri):
                            if (string.IsNullOrWhiteSpace(Uri))
                            {
                                return "请选择图片";
                            }
                            break;
                        case nameof(Postion):
                            if (Postion < 1 || Postion > 8)
                            {
                                return "请输入1-8的数字";
                            }
                            break;
                    }

                    return string.Empty;
                }
            }

            /// <summary>
            /// 转换为可显示字符串.
            /// </summary>
            /// <returns>可显示字符串.</returns>
            public override string ToString()
            {
                return string.Format("位置：{0}，图片：{1}", Postion, Uri);
            }

            public override string SerializeObject()
            {
                // Only Postion and Uri are serialized, and DeserializeObject reads back exactly
                // those two keys.
                return base.SerializeObject(new { Postion, Uri });
            }

            public override void DeserializeObject(string Data)
            {
                var json = JObject.Parse(Data);
                Postion = json.Value<int>(nameof(Postion));
                Uri = json.Value<string>(nameof(Uri));
            }
        }
    }
}
