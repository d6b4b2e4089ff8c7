/*
 * Defines a batch processor that inserts one image into a product's image list at a chosen 1-based
 * position and keeps at most eight images. Its Info argument is validated through IDataErrorInfo:
 * a Uri is required and Postion must be 1 to 8, defaulting to 8. The SelectImage command fills
 * Info.Uri from an image bank through the injected delegate, from an online pick, or from a local
 * file pick, depending on the command parameter. A cancelled or empty pick sets Uri to null, so
 * validation reports it again.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Commands;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace JSON.GTA.Jumia.BatchEdit.Processor
{
    internal class AddImageProcessor : ProcessorBase<string[], AddImageProcessor.Info>
    {
        private readonly Func<string> _selectOnlineImage;

        public AddImageProcessor(OnlineShop currentShop, Func<string> selectOnlineImage)
        {
            // The delegate is required because the "OnlineBank" selection calls it directly.
            if (selectOnlineImage == null) throw new ArgumentNullException("selectOnlineImage");
            _selectOnlineImage = selectOnlineImage;
            SelectImage = new RelayCommand<string>(SelectImageExected);
            CurrentShop = currentShop;
        }

        public override string Title
        {
            get { return "添加产品图(自动移除超过8张)"; }
        }

        public override string DataTemplateKey
        {
            get { return "AddImageProcessor"; }
        }

        protected override Info GetArgumentDefault()
        {
            return new Info();
        }

        protected override string[] Process(string[] value, Info argument)
        {
            const int maxCount = 8;
            var images = new List<string>();
            if (value != null) images.AddRange(value);
            // Converts the 1-based position to an index. Example: with 3 existing images, Postion
            // 2 inserts at index 1, while Postion 8 gives index 7, which is past the end, so the
            // image is appended.
            var index = argument.Postion - 1;
            if (index > images.Count) images.Add(argument.Uri);
            else images.Insert(index, argument.Uri);
            while (images.Count > maxCount) images.RemoveAt(maxCount);
            return images.ToArray();
        }

        public OnlineShop CurrentShop { get; private set; }

        public RelayCommand<string> SelectImage { get; private set; }

        /// <summary>
        /// "OnlineBank" uses the injected delegate, "Online" uses the online picker, and any other
        /// parameter value falls through to the local file picker.
        /// </summary>
        private void SelectImageExected(string type)
        {
            if (type == "OnlineBank")
            {
                var uri = _selectOnlineImage();
                if (!string.IsNullOrWhiteSpace(uri))
                {
                    Argument.Uri = uri;
                    return;
                }
                Argument.Uri = null;
            }
            else
            {
                Uri uri;
                var result = type == "Online"
                    ? SelectImageHelper.SelectOnlineImage(out uri)
                    : SelectImageHelper.SelectLocalImage(out uri);
                if (result)
                {
                    // The full address is stored for online picks, LocalPath for local picks.
                    Argument.Uri = type == "Online" ? uri.AbsoluteUri : uri.LocalPath;
                    return;
                }
                Argument.Uri = null;
            }
        }

        public class Info : INotifyPropertyChanged, IDataErrorInfo
        {
            public event PropertyChangedEventHandler PropertyChanged;

            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            private string _uri;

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
            /// The default of 8 puts a new image in the last allowed slot, which is appended after
            /// any shorter list.
            /// </summary>
            private int _postion = 8;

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

            /// <summary>
            /// Joins the non-empty messages for both fields with new lines; an empty result means
            /// the argument is valid.
            /// </summary>
            public string Error
            {
                get
                {
                    var errors = new[]{this["Uri"],
                        this["Postion"]};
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
                            if (string.IsNullOrWhiteSpace(Uri))
                                return "请选择图片";
                            break;
                        case "Postion":
                            if (Postion < 1 || Postion > 8)
                                return "请输入1-8的数字";
                            break;
                        default:
                            break;
                    }
                    return string.Empty;
                }
            }

            public override string ToString()
            {
                // Used as the display text for the argument, showing its position and image.
                return string.Format("位置：{0}，图片：{1}", Postion, Uri);
            }
        }
    }
}
