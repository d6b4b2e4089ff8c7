/*
 * Inserts one image into a product's main image list at a 1-based position and keeps at most six
 * images, as a batch-edit step. Process rebuilds the product's Images from a list of address
 * strings and returns the same product instance. The SelectImage command fills the argument's Uri
 * from an online or local picker. Info holds the Uri and position, along with validation, a
 * display summary and JSON round-tripping.
 */
using JSON.GTA.Ali.Entity;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Commands;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace JSON.GTA.Choice.BatchEdit.Processor
{
    /// <summary>
    /// 主图批量添加处理器
    /// </summary>
    class AddImageProcessor : ProcessorBase<ChoiceProductInfo, AddImageProcessor.Info>
    {
        public AddImageProcessor(JSON.GTA.Entity.OnlineShop currentShop)
        {
            this.SelectImage = new Commands.RelayCommand<string>(this.SelectImageExected);
            this.CurrentShop = currentShop;
        }

        public override string Title
        {
            get { return "添加产品图片(自动移除超过6张)"; }
        }

        public override string DataTemplateKey
        {
            get { return "AddImageProcessor"; }
        }

        protected override Info GetArgumentDefault()
        {
            return new Info();
        }

        protected override ChoiceProductInfo Process(ChoiceProductInfo product, Info argument)
        {
            // A product without images starts from an empty list.
            List<string> images = new List<string>();

            var imgitem = product.Images?.Select(i => i.ImageUri).ToArray();
            if (imgitem != null)
            {
                images.AddRange(imgitem);
            }
            // Postion is 1-based. With images A, B, C and Postion 2 the list becomes A, new, B, C.
            // With Postion 6 and only three images, index 5 is past the end, so the new image is
            // appended as the fourth.
            int index = argument.Postion - 1;
            if (index > images.Count)
            {
                images.Add(argument.Uri);
            }
            else
            {
                images.Insert(index, argument.Uri);
            }
            // Anything beyond six is dropped from the end. Inserting at Postion 1 into six images
            // pushes the former sixth image to index 6, where it is removed.
            while (images.Count > 6)
            {
                images.RemoveAt(6);
            }
            // The whole image collection is replaced with entries created from the address list;
            // the product passed in is modified and returned.
            product.Images = JSON.GTA.Ali.Entity.AliProductImage.Create(images);
            return product;
        }
        /// <summary>
        /// 当前页面所属的店铺
        /// </summary>
        public JSON.GTA.Entity.OnlineShop CurrentShop { get; private set; }

        /// <summary>
        /// 选择图片命令
        /// </summary>
        public Commands.RelayCommand<string> SelectImage { get; private set; }

        private void SelectImageExected(string type)
        {
            bool result;
            Uri imagepath;
            // Any parameter other than the exact string "Online" uses the local picker.
            if (type == "Online")
            {
                result = SelectImageHelper.SelectOnlineImage(out imagepath, true);
            }
            else
            {
                result = SelectImageHelper.SelectLocalImage(out imagepath, true);
            }
            // A successful pick stores a file URI as its local path and any other URI as its
            // absolute address. A cancelled pick clears Uri, which then fails validation. Argument
            // is used directly, so it has to exist before the command runs.
            if (result)
            {
                base.Argument.Uri = imagepath.IsFile ? imagepath.LocalPath : imagepath.AbsoluteUri;
            }
            else
            {
                base.Argument.Uri = null;
            }
        }
        public class Info : ProcessorConvert, System.ComponentModel.IDataErrorInfo
        {
            /// <summary>
            /// 选择图片命令
            /// </summary>
            public Commands.RelayCommand<string> SelectImage { get; private set; }

            #region Uri

            /// <summary>
            /// 图片路径
            /// </summary>
            private string _uri;

            /// <summary>
            /// 图片路径
            /// </summary>
            public string Uri
            {
                get { return _uri; }
                set
                {
                    if (_uri != value)
                    {
                        _uri = value;
                        OnPropertyChanged("Uri");
                    }
                }
            }

            #endregion


            #region Postion

            /// <summary>
            /// 位置
            /// </summary>
            private int _postion = 6;

            /// <summary>
            /// 位置
            /// </summary>
            public int Postion
            {
                get { return _postion; }
                set
                {
                    if (_postion != value)
                    {
                        _postion = value;
                        OnPropertyChanged("Postion");
                    }
                }
            }

            #endregion


            #region IDataErrorInfo 成员

            public string Error
            {
                get
                {
                    // Uri must be non-blank and Postion must be between 1 and 6 inclusive; the
                    // default of 6 passes. The non-empty messages are joined with
                    // Environment.NewLine, giving an empty string when both checks pass.
                    string[] errors = new string[] { this["Uri"], this["Postion"] };
                    return string.Join(Environment.NewLine, errors.Where(e => !string.IsNullOrWhiteSpace(e)));
                }
            }

            public string this[string columnName]
            {
                get
                {
                    switch (columnName)
                    {
                        case "Uri":
                            {
                                if (string.IsNullOrWhiteSpace(this.Uri))
                                    return "请选择图片";
                                break;
                            }
                        case "Postion":
                            {
                                if (Postion < 1 || Postion > 6)
                                    return "请输入1-6的数字";
                                break;
                            }
                    }
                    return string.Empty;
                }
            }
            #endregion
            public override string ToString()
            {
                return string.Format("位置：{0}，图片：{1}", Postion, Uri);
            }

            public override string SerializeObject()
            {
                // The key "Postion" follows the property's spelling, and DeserializeObject reads
                // the same two keys back.
                var content = new
                {
                    Postion,
                    Uri
                };
                return base.SerializeObject(content);
            }

            public override void DeserializeObject(string Data)
            {
                JObject jobj = JObject.Parse(Data);
                Postion = jobj.Value<int>("Postion");
                Uri = jobj.Value<string>("Uri");
            }
        }
    }
}
