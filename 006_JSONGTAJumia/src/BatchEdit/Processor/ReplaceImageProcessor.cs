/*
 * Replaces one image in a product's image list with a chosen URI. The argument holds the URI and a
 * 1-based position. Process copies the current array, swaps the URI in at that position if the
 * list is long enough, and keeps at most eight images. The SelectImage command fills the
 * argument's URI from an image bank selector, an online picker or a local file picker, depending
 * on its parameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JSON.GTA.Jumia.Entity;
using JSON.GTA.BatchEditBase;
using System.ComponentModel;
using JSON.GTA.Entity;
using JSON.GTA.Commands;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Jumia.BatchEdit.Processor
{
    class ReplaceImageProcessor : ProcessorBase<string[], AddImageProcessor.Info>
    {
        private readonly Func<string> _selectOnlineImage;

        public ReplaceImageProcessor(OnlineShop currentShop, Func<string> selectOnlineImage)
        {
            if (selectOnlineImage == null)
                throw new ArgumentNullException("selectOnlineImage");

            _selectOnlineImage = selectOnlineImage;
            this.SelectImage = new RelayCommand<string>(SelectImageExected);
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

        protected override string[] Process(string[] value, AddImageProcessor.Info argument)
        {
            List<string> images = new List<string>();
            if (value != null)
                images.AddRange(value);

            // Postion is 1-based. With three images, Postion 2 gives index 1 and replaces the
            // second image, while Postion 5 gives index 4, which is past the end, so nothing
            // changes.
            int index = argument.Postion - 1;
            if (index < images.Count)
            {
                // RemoveAt followed by Insert at the same index keeps the other images in their
                // order.
                images.RemoveAt(index);
                images.Insert(index, argument.Uri);
            }
            // Images beyond eight are dropped from the ninth onward, even when no replacement took
            // place.
            while (images.Count > 8)
                images.RemoveAt(8);
            return images.ToArray();
        }

        public class Info : INotifyPropertyChanged, IDataErrorInfo
        {
            /// <summary>
            /// Keeps the handler list out of serialization, which is why the event uses an explicit
            /// backing field with custom add and remove.
            /// </summary>
            [NonSerialized]
            private PropertyChangedEventHandler _propertyChanged;
            private string _uri;

            public event PropertyChangedEventHandler PropertyChanged{ add{_propertyChanged+=value;}remove{_propertyChanged-=value;}}

            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (_propertyChanged != null)
                    _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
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
            /// Starts at 8, the last valid position.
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
            /// Joins the non-blank messages of both columns with newlines, so it is empty when Uri
            /// and Postion are valid.
            /// </summary>
            public string Error
            {
                get
                {
                    var properties = new[]
                    {
                        this["Uri"],
                        this["Postion"]
                    };
                    return string.Join(Environment.NewLine, properties.Where(e => !string.IsNullOrWhiteSpace(e)));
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
                            // Positions outside 1 to 8 are reported, matching the eight-image cap
                            // in Process.
                            if (Postion < 1 || Postion > 8)
                                return "请输入1-8的数字";
                            break;
                    }
                    return string.Empty;
                }
            }

            public override string ToString()
            {
                return string.Format("位置：{0}，图片：{1}", Postion, Uri);
            }
        }

        public OnlineShop CurrentShop { get; private set; }

        public RelayCommand<string> SelectImage { get; private set; }

        /// <summary>
        /// "OnlineBank" asks the injected selector, "Online" opens the online picker and stores the
        /// absolute URI, and any other value opens the local picker and stores the local file path.
        /// A cancelled or blank choice clears Argument.Uri.
        /// </summary>
        private void SelectImageExected(string type)
        {
            string newImg;
            if (type == "OnlineBank")
            {
                newImg = _selectOnlineImage();
                if (!string.IsNullOrWhiteSpace(newImg))
                    Argument.Uri = newImg;
                else
                    Argument.Uri = null;
            }
            else
            {
                bool result;
                Uri uri;
                if (type == "Online")
                    result = SelectImageHelper.SelectOnlineImage(out uri, false);
                else
                    result = SelectImageHelper.SelectLocalImage(out uri, false);

                if (result)
                    Argument.Uri = type == "Online" ? uri.AbsoluteUri : uri.LocalPath;
                else
                    Argument.Uri = null;
            }
        }
    }
}
