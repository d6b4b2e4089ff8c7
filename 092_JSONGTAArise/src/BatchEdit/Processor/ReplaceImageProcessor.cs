/*
 * Puts a chosen image at one position in a product's main image list. Process copies the current
 * image addresses, swaps the one at the 1-based Postion for the argument's Uri, keeps at most
 * eight and rebuilds product.Images. The SelectImage command lets the bound view pick the new
 * image online or from disk and writes it into the current argument. The nested Info type carries
 * an address and a position with change notification and validation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JSON.GTA.Arise.Entity;
using JSON.GTA.BatchEditBase;
using System.ComponentModel;
using JSON.GTA.Entity;
using JSON.GTA.Commands;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Arise.BatchEdit.Processor
{
    internal class ReplaceImageProcessor : ProcessorBase<AriseProduct, AddImageProcessor.Info>
    {
        public ReplaceImageProcessor(OnlineShop currentShop)
        {
            this.SelectImage = new JSON.GTA.Commands.RelayCommand<string>(this.SelectImageExected);
            this.CurrentShop = currentShop;
        }

        public override string Title
        {
            get { return "替换指定图片"; }
        }

        public override string DataTemplateKey
        {
            get { return "ReplaceImageProcessor"; }
        }

        protected override AddImageProcessor.Info GetArgumentDefault()
        {
            return new AddImageProcessor.Info();
        }
        protected override AriseProduct Process(AriseProduct product, AddImageProcessor.Info argument)
        {
            List<string> ImageList = new List<string>();
            // A product without images starts from an empty list, so no position is in range and
            // the result is an empty image set.
            string[] OldImages = product.Images != null ? product.Images.Select(i => i.ImageUri).ToArray() : null;
            if (OldImages != null) ImageList.AddRange(OldImages);

            //替换指定位置的图片
            int position = argument.Postion - 1;
            if (position < ImageList.Count)
            {
                ImageList.RemoveAt(position);
                ImageList.Insert(position, argument.Uri);
            }
            // Only the first eight addresses survive; for example, ten images become eight.
            while (ImageList.Count > 8)
            {
                //去除第9张图片
                ImageList.RemoveAt(8);
            }
            product.Images = AriseProductImage.Create(ImageList);
            return product;
        }

        public OnlineShop CurrentShop { get; private set; }

        public RelayCommand<string> SelectImage { get; private set; }

        /// <summary>
        /// "Online" opens the online picker, and any other value opens the local one. On success
        /// the argument gets the picked URI's LocalPath; on cancel or failure its Uri is reset to
        /// null.
        /// </summary>
        private void SelectImageExected(string type)
        {
            System.Uri uri;
            bool result;
            if (type == "Online")
                result = SelectImageHelper.SelectOnlineImage(out uri, true);
            else result = SelectImageHelper.SelectLocalImage(out uri, true);
            if (result)
            {
                this.Argument.Uri = uri.LocalPath;
            }
            else this.Argument.Uri = null;
        }

        public class Info : INotifyPropertyChanged, IDataErrorInfo
        {
            private string _uri;

            public string Uri
            {
                get { return _uri; }
                set
                {
                    if (_uri != value)
                    {
                        _uri = value;
                        OnPropertyChanged(nameof(Uri));
                    }
                }
            }

            public int Postion
            {
                get { return _postion; }
                set
                {
                    if (_postion != value)
                    {
                        _postion = value;
                        OnPropertyChanged(nameof(Postion));
                    }
                }
            }

            /// <summary>
            /// Starts at 8, the last position the validator accepts.
            /// </summary>
            private int _postion = 8;

            #region 属性变更通知
            [NonSerialized]
            private System.ComponentModel.PropertyChangedEventHandler _propertyChanged;

            /// <summary>
            /// 属性改变时触发
            /// </summary>
            public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
            {
                add
                {
                    this._propertyChanged += value;
                }
                remove
                {
                    this._propertyChanged -= value;
                }
            }

            /// <summary>
            /// 属性改变时触发
            /// </summary>
            /// <param name="propertyName">属性名</param>
            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (this._propertyChanged != null)
                    this._propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
            #endregion

            /// <summary>
            /// Joins the messages of both checks, one per line, skipping those that pass; the
            /// result is empty when the argument is valid.
            /// </summary>
            public string Error
            {
                get
                {
                    var p = new[] { this["Uri"], this["Postion"] };
                    return string.Join(Environment.NewLine, p.Where(e => !string.IsNullOrWhiteSpace(e)));
                }
            }

            public string this[string columnName]
            {
                get
                {
                    switch (columnName)
                    {
                        case "Uri":
                            if (string.IsNullOrWhiteSpace(this.Uri))
                                return "请选择图片";
                            break;
                        // Valid positions are 1 to 8, matching the eight-image limit that Process
                        // keeps.
                        case "Postion":
                            if (Postion < 1 || Postion > 8)
                                return "请输入1-8的数字";
                            break;
                    }
                    return string.Empty;
                }
            }

            public override string ToString()
            {
                return string.Format("位置：{0}，图片：{1}", this.Postion, this.Uri);
            }
        }
    }
}
