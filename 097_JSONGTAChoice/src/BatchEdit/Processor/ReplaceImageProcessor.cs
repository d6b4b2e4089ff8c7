/*
 * Replaces the main product image at a chosen 1-based position with a new image URI, as a batch
 * edit step. Process rebuilds the image list from the product's current URIs, swaps one entry and
 * caps the list at six before recreating the product images. SelectImage is the command behind the
 * image picker: it opens an online or local chooser and writes the result into the current
 * argument. The nested Info class holds a position and a URI, with IDataErrorInfo validation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using JSON.GTA.Ali.Entity;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Commands;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;

namespace JSON.GTA.Choice.BatchEdit.Processor
{

    class ReplaceImageProcessor : ProcessorBase<ChoiceProductInfo, AddImageProcessor.Info>
    {
        public ReplaceImageProcessor(OnlineShop currentShop)
        {
            SelectImage = new RelayCommand<string>(new Action<string>(this.SelectImageExected), null);
            CurrentShop = currentShop;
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

        protected override ChoiceProductInfo Process(ChoiceProductInfo product, AddImageProcessor.Info argument)
        {
            var list = new List<string>();
            // A product with no images yields an empty list, so Process then only recreates an
            // empty image set.
            var orginImages = product.Images?.Select(i => i.ImageUri).ToArray();
            if (orginImages != null) list.AddRange(orginImages);
            // Postion is 1-based. With four images, Postion 2 replaces index 1, while Postion 6
            // gives index 5, which is past the end, so nothing is replaced or appended.
            var index = argument.Postion - 1;
            if (index < list.Count)
            {
                list.RemoveAt(index);
                list.Insert(index, argument.Uri);
            }
            // Keeps at most six images by dropping everything from the seventh onward.
            while (list.Count > 6)
            {
                list.RemoveAt(6);
            }
            product.Images = AliProductImage.Create(list);
            return product;
        }

        public OnlineShop CurrentShop { get; private set; }

        public RelayCommand<string> SelectImage { get; private set; }
        private void SelectImageExected(string type)
        {
            Uri result;
            var isSelect = false;
            // Any parameter other than "Online" opens the local picker.
            if (type == "Online")
            {
                isSelect = SelectImageHelper.SelectOnlineImage(out result, true);
            }
            else
            {
                isSelect = SelectImageHelper.SelectLocalImage(out result, true);
            }

            // A cancelled selection clears Uri instead of keeping the previous choice; a
            // successful one stores the chosen Uri's LocalPath.
            if (isSelect)
            {
                Argument.Uri = result.LocalPath;
            }
            else
            {
                Argument.Uri = null;
            }
        }
        public class Info : INotifyPropertyChanged, IDataErrorInfo
        {
            [field: NonSerializedAttribute()]
            private PropertyChangedEventHandler _propertyChanged;


            private string _uri;
            public RelayCommand<string> SelectImage { get; private set; }
            public event PropertyChangedEventHandler PropertyChanged
            {
                add { this._propertyChanged += value; }
                remove { this._propertyChanged -= value; }
            }

            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (_propertyChanged != null)
                {
                    _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }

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

            /// <summary>
            /// Defaults to 6, the last slot in the accepted range of 1 to 6.
            /// </summary>
            private int _postion = 6;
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

            public string Error
            {
                get
                {
                    string[] arr = new string[]
                    {
                        this["Uri"], this["Postion"]
                    };
                    // Joins the messages of the failing columns, one per line.
                    return string.Join(Environment.NewLine, arr.Where(e => !string.IsNullOrWhiteSpace(e)));
                }
            }
            public string this[string columnName]
            {
                get
                {
                    switch (columnName)
                    {
                        case "Uri":
                            if (string.IsNullOrWhiteSpace(this.Uri)) return "请选择图片";
                            break;
                        case "Postion":
                            // Accepts only 1 to 6, matching the six-image limit that Process
                            // enforces.
                            if (this.Postion < 1 || this.Postion > 6) return "请输入1-6的数字";
                            break;
                    }
                    return string.Empty;
                }
            }
            public override string ToString()
            {
                return $"位置：{this.Postion}，图片：{this.Uri}";
            }
        }
    }
}
