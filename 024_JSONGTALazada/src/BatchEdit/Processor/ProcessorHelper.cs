/*
 * Holds three batch-edit processors for product images, each built on ProcessorBase with a typed
 * input and its own Info argument class. ReplaceImageProcessor and SimpleImagesProcessor take
 * arrays of LazadaSkuPrice and edit the images of SKUs whose first attribute value equals the
 * chosen color, or, for SKUs without attributes, when Lang.NotColor was chosen; they change those
 * SKU objects in place and return the same array. SimpleMainImagesProcessor takes a dictionary
 * from a product key to image URI arrays and returns a new dictionary. The edit type passed to a
 * constructor picks the operation, the title and the template key. Each Info class holds the
 * user's choices, raises change notifications and reports per-field messages, while VerifyArgument
 * applies its own range check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JSON.GTA.Lazada.Entity;
using JSON.GTA.BLL;
using JSON.GTA.Lazada.BLL;
using JSON.GTA.Utilities;
using JSON.GTA.Entity;
using JSON.GTA.BatchEditBase;
using System.IO;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Commands;
using System.ComponentModel;

namespace JSON.GTA.Lazada.BatchEdit.Processor
{
    /// <summary>
    /// 替换指定顺序的图片 
    /// </summary>
    class ReplaceImageProcessor : ProcessorBase<LazadaSkuPrice[], ReplaceImageProcessor.Info>
    {
        private readonly Func<string> _selectOnlineImage;

        /// <summary>
        /// Wires up the SelectImage command; the string parameter the command receives decides
        /// whether the online or the local picker opens.
        /// </summary>
        public ReplaceImageProcessor()
        {
            this.SelectImage = new RelayCommand<string>(this.SelectImageExected);
        }

        public override string Title
        {
            get { return "替换指定图片"; }
        }

        public override string DataTemplateKey
        {
            get { return "ReplaceImageProcessor"; }
        }


        /// <summary>
        /// Each run starts from a fresh Info, so Postion begins at 1 and Uri and SelectColor at
        /// null.
        /// </summary>
        protected override Info GetArgumentDefault()
        {
            return new ReplaceImageProcessor.Info();
        }

        /// <summary>
        /// Walks every SKU and, for those that pass the color test, swaps the image at Postion for
        /// the chosen Uri via setimage.
        /// </summary>
        protected override LazadaSkuPrice[] Process(LazadaSkuPrice[] value, Info argument)
        {
                foreach (var price in value)
                {
                    // A new list per SKU keeps one SKU's images from ending up in another's array;
                    // setimage fills it from this SKU alone.
                    List<LazadaProImage> list = new List<LazadaProImage>();
                    // SKUs whose image array is null or empty are left untouched.
                    if (price.ImageUrls != null && price.ImageUrls.Any())
                    {
                        if (price.SkuAttributes != null && price.SkuAttributes.Any())
                        {
                            // Only the first attribute value is compared, with ordinal string
                            // equality, so a SKU whose first value differs in case from
                            // SelectColor is skipped.
                            if (price.SkuAttributes[0].AttrValue == argument.SelectColor)
                            {
                                setimage(argument, price, list);
                            }
                        }
                        else
                        {
                            // A SKU without attributes is only edited when the user picked the
                            // Lang.NotColor entry.
                            if (argument.SelectColor == Lang.NotColor)
                            {
                                setimage(argument, price, list);
                            }
                        }
                        
                    }
                }
            // The same array comes back; the changes live in the SKU objects themselves.
            return value;
        }

        /// <summary>
        /// Copies the SKU's images into list, replaces one entry with a new LazadaProImage built
        /// from argument.Uri, caps the list at eight and stores it back as a new array.
        /// </summary>
        private static void setimage(Info argument, LazadaSkuPrice price, List<LazadaProImage> list)
        {
            list.AddRange(price.ImageUrls);
            // Postion is 1-based: Postion 2 gives index 1, the second image.
            int index = argument.Postion - 1;
            // When Postion lies past the end, e.g. Postion 5 with 3 images, nothing is replaced,
            // but the list still goes through the eight-image cap and is stored back.
            if (index < list.Count)
            {
                // RemoveAt followed by Insert at the same index swaps one element and keeps every
                // other image in its place.
                list.RemoveAt(index);
                list.Insert(index, new LazadaProImage(argument.Uri));
            }

            // Lists longer than eight are cut to their first eight; with 10 images the loop runs
            // twice, each time dropping whatever sits at index 8.
            while (list.Count > 8)
            {
                list.RemoveAt(8);
            }
            // A new array is assigned, so the SKU's previous ImageUrls array object is not written
            // to.
            price.ImageUrls = list.ToArray();
        }



        /// <summary>
        /// Command for the image picker; its parameter is the source type handed to
        /// SelectImageExected.
        /// </summary>
        public RelayCommand<string> SelectImage { get; private set; }

        private void SelectImageExected(string type)
        {
            bool isUpdateContent = false;
            Uri spath;

            // Only the exact string "Online" opens the online picker; any other parameter, null
            // included, opens the local one.
            if (type == "Online")
            {
                isUpdateContent = SelectImageHelper.SelectOnlineImage(out spath, true);
            }
            else
            {
                isUpdateContent = SelectImageHelper.SelectLocalImage(out spath, true);
            }

            if (isUpdateContent)
            {
                // On success the chosen path goes into Argument.Uri, which raises PropertyChanged
                // and clears the Uri validation message.
                this.Argument.Uri = spath.LocalPath;
            }
            else
            {
                // A cancelled or failed pick clears Uri rather than keeping the previous choice,
                // so the Uri message shows again.
                this.Argument.Uri = null;
            }

        }

        /// <summary>
        /// Argument for ReplaceImageProcessor: the new image, the color to match and the 1-based
        /// position, with change notification and per-field checks for the editing view.
        /// </summary>
        public class Info : INotifyPropertyChanged, IDataErrorInfo
        {
            #region

            /// <summary>
            /// The handler field is kept out of binary serialization, so listeners attached by a
            /// view are not stored with the argument.
            /// </summary>
            [NonSerialized]
            private PropertyChangedEventHandler _propertyChanged;

            /// <summary>
            /// Explicit accessors route subscriptions to the non-serialized field above.
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged
            {
                add { _propertyChanged += value; }
                remove { _propertyChanged -= value; }
            }

            /// <summary>
            /// Raises PropertyChanged only when at least one handler is attached.
            /// </summary>
            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (_propertyChanged != null)
                {
                    _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }
            #endregion
            private string _uri;
            /// <summary>
            /// This setter and the ones below notify only on a real change, so assigning the same
            /// value again raises no event.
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

            private string _selectColor;
            public string SelectColor
            {
                get { return _selectColor; }
                set
                {
                    if (_selectColor != value)
                    {
                        _selectColor = value;
                        OnPropertyChanged("SelectColor");
                    }
                }
            }

            /// <summary>
            /// _postion starts at 1, the first image, which already passes the Postion check.
            /// </summary>
            private int _postion = 1;
            public int Postion
            {
                get { return _postion; }
                set
                {
                    if (_postion != value)
                    {
                        _postion = value; OnPropertyChanged("Postion");
                    }

                }
            }

            /// <summary>
            /// Joins the Uri and Postion messages with line breaks and drops empty ones: with Uri
            /// unset and Postion 7 it has two lines, with both valid it is empty.
            /// </summary>
            public string Error
            {
                get
                {
                    string[] strArray = new string[] { this["Uri"], this["Postion"]};
                    return string.Join(Environment.NewLine, strArray.Where(e => !string.IsNullOrWhiteSpace(e)));
                }
            }

            /// <summary>
            /// Per-field checks; any other name, SelectColor included, gives an empty string,
            /// meaning no error.
            /// </summary>
            public string this[string columnName]
            {
                get
                {
                    switch (columnName)
                    {
                        case "Uri":
                            if (string.IsNullOrWhiteSpace(Uri))
                            {
                                return "请选择图片";
                            }
                            break;
                        case "Postion":
                            {
                                // Positions 1 to 6 pass here; 0 or 7 return the range message.
                                if (Postion < 1 || Postion > 6)
                                {
                                    return "请输入1-6的数字";
                                }
                                break;
                            }
                    }
                    return string.Empty;
                }

            }


            /// <summary>
            /// One-line summary of the current position and image path.
            /// </summary>
            public override string ToString()
            {
                return string.Format("位置：{0}，图片：{1}",this.Postion,this.Uri);
            }
        }



    }


    /// <summary>
    /// 主图相关操作,包含闪电打折,水印,删除
    /// </summary>
    class SimpleMainImagesProcessor : ProcessorBase<Dictionary<string, string[]>, SimpleMainImagesProcessor.Info>
    {
        /// <summary>
        /// Fixed per instance; it picks the branch in Process as well as the Title and the template
        /// key.
        /// </summary>
        private readonly ProductImageBatchEdit _editType;
        /// <summary>
        /// Needed to load the shop's watermark settings and to find its product image folders.
        /// </summary>
        private readonly OnlineShop _currentShop;


        public SimpleMainImagesProcessor(OnlineShop currentShop, ProductImageBatchEdit editType)
        {
            _editType = editType;
            _currentShop = currentShop;
        }

        public override string Title
        {
            // The title is the display name of the edit type.
            get { return DisplayHelper.GetDisplayName(_editType); }
        }

        public override string DataTemplateKey
        {
            // Returns a separate key for removing one image, watermarking and trimming images.
            get 
            {
                if (this._editType == ProductImageBatchEdit.RemoveAppointImages)
                {
                    return "RemoveAppointMainImagesProcessor";
                }
                else if (this._editType == ProductImageBatchEdit.Watermarking)
                {
                    return "WatermarkingMainImagesProcessor";
                }
                else if (this._editType == ProductImageBatchEdit.RemoveImages)
                {
                    return "RemoveImagesProcessor";
                }
                else 
                {
                    // Any other edit type gets an empty key.
                    return "";
                }
                
            }
        }


        /// <summary>
        /// Each run starts from a fresh Info: Postion 1, SelectIndexs null.
        /// </summary>
        protected override Info GetArgumentDefault()
        {
            return new Info();
        }

        /// <summary>
        /// Copies each product's image URIs into a list, applies the operation chosen by _editType
        /// to that copy and adds the result under the same key to a new dictionary, so the input
        /// arrays are not written to.
        /// </summary>
        protected override Dictionary<string, string[]> Process(Dictionary<string, string[]> values, Info argument)
        {
            Dictionary<string, string[]> list = new Dictionary<string, string[]>();
            foreach (var action in values)
            {
                List<string> pllist = new List<string>();
                // A null image array is treated as empty and comes out as an empty array.
                if (action.Value != null)
                {
                    pllist.AddRange(action.Value);
                }

                // Only the branch matching the fixed _editType does anything; the other two tests
                // fail.
                if (this._editType == ProductImageBatchEdit.RemoveAppointImages)
                {
                    // Postion is 1-based. With 5 images and Postion 5, index 4 is removed; with
                    // Postion 6 nothing changes. A product with no images is skipped.
                    if (argument.Postion > 0 && pllist.Count >= argument.Postion)
                    {
                        // The image at Postion goes, also when its URL is repeated.
                        pllist.RemoveAt(argument.Postion - 1);
                    }
                }
                if (this._editType == ProductImageBatchEdit.RemoveImages)
                {
                    // Keeps the first Postion images: with 5 images and Postion 3, the first three
                    // stay; with 2 images and Postion 3, or with Postion 0, the list is unchanged.
                    if (argument.Postion > 0 && pllist.Count >= argument.Postion)
                    {
                        pllist = pllist.Take(argument.Postion).ToList();
                    }
                }
                if (this._editType == ProductImageBatchEdit.Watermarking)
                {

                    // Without selected indices no image is watermarked and the product's list is
                    // copied as it was.
                    if (argument.SelectIndexs != null && argument.SelectIndexs.Any())
                    {
                        // wi counts only indices that were watermarked, so prefixes run PImg1_,
                        // PImg2_ in processing order: selecting 2 and 5 on a product with 3 images
                        // gives image 2 the prefix PImg1_ and skips 5.
                        int wi = 0;
                        foreach (int i in argument.SelectIndexs)
                        {
                            // Indices are 1-based; one past this product's image count is skipped.
                            if (pllist.Count >= i)
                            {
                                string imgUri = pllist[i - 1];

                                // The watermark helper is fetched for the current shop on each
                                // selected image, and the output folder is the product's image
                                // folder plus PImg.
                                var _watermark = ImageWaterMark.EnsureInstance(_currentShop);
                                //修改为统一在Pimg文件夹下
                                var imgPath = Path.Combine(ProductBLL.CreateInstance(_currentShop).GetProductImagePath(action.Key), "PImg");

                                // The path returned by the helper's own SaveImage replaces the URI
                                // at the same position in the copy.
                                pllist[i - 1] = _watermark.SaveImage(imgUri, _watermark, imgPath, string.Format("{0}{1}_", "PImg", (wi + 1)), 0);
                                wi++;
                            }
                        }
                    }

                }
                

                // The input dictionary has distinct keys, so each key is added here once.
                list.Add(action.Key, pllist.ToArray());

            //上面和下面的判断处理了值重复叠加的问题  
            }

            return list;
        }



        /// <summary>
        /// Watermarks the image at a 1-based index when the SKU's first attribute value equals
        /// SelectColor; it reads SkuAttributes[0] directly, so the SKU must have at least one
        /// attribute.
        /// </summary>
        private void waternarking(Info argument, int index, LazadaSkuPrice price, List<LazadaProImage> list)
        {
            if (price.SkuAttributes[0].AttrValue == argument.SelectColor && list.Count >= index)
            {
                string item = list[index - 1].ImageUri;
                Uri uri = new Uri(item);
                // Only images that are local files are watermarked; web URIs stay as they are.
                if (uri.IsFile)
                {
                    ImageWaterMark watermark = ImageWaterMark.EnsureInstance(_currentShop);
                    // The new file goes into the same folder as the source image.
                    string imgPath = Path.GetDirectoryName(item);
                    // The ImageUri of the LazadaProImage object in list is changed in place, with
                    // a position-based prefix such as PImg2_ for index 2.
                    list[index - 1].ImageUri = SaveImage(item, true, watermark, imgPath, string.Format("PImg{0}_", index), false);
                }

            }
        }




        /// <summary>
        /// list receives the SKU's images and supplies the one at Postion; pllist is a second copy
        /// from which that image is removed.
        /// </summary>
        private static void removeImage(LazadaSkuPrice[] value, Info argument, LazadaSkuPrice price, List<LazadaProImage> list)
        {

            list.AddRange(price.ImageUrls);
            var pllist = price.ImageUrls.ToList();
            // The position is checked against this SKU's image count; a SKU with fewer images than
            // Postion is left as it is.
            if (argument.Postion > 0 && list.Count >= argument.Postion)
            {
                // List.Remove deletes the first element of pllist that Equals the picked image;
                // both lists start with the same elements in the same order.
                pllist.Remove(list[argument.Postion - 1]);
            }
            // A new array replaces the SKU's ImageUrls.
            price.ImageUrls = pllist.ToArray();
        }

        /// <summary>
        /// Returns the path of a new file made from the source, watermarked or plainly copied, or
        /// returns sourceImageUri itself when nothing was written.
        /// </summary>
        private string SaveImage(string sourceImageUri, bool isWatermark, ImageWaterMark watermark, string imagePath, string prefixName, bool isDownloadImage)
        {

            Uri uri;
            // When the completed string is not an absolute URI, nothing is written and the source
            // string comes back unchanged.
            if (Uri.TryCreate(sourceImageUri.CompletionUri(), UriKind.Absolute, out uri))
            {
                // The target folder is created only when a file may be written into it: for local
                // files, or when downloading is allowed.
                if ((uri.IsFile || isDownloadImage) && !Directory.Exists(imagePath))
                {
                    Directory.CreateDirectory(imagePath);
                }

                if (uri.IsFile)
                {
                    // A local path to a missing file falls through and returns the source
                    // unchanged.
                    if (File.Exists(uri.LocalPath))
                    {
                        // Picking a name creates no file; the name is only used if a later branch
                        // writes to it.
                        string newFilePath = GetNewFileName(imagePath, prefixName, Path.GetExtension(uri.LocalPath));
                        // Case-insensitive prefix test for a source that already lies inside
                        // imagePath.
                        if (uri.LocalPath.IndexOf(imagePath, StringComparison.CurrentCultureIgnoreCase) == 0)
                        {
                            // The single & evaluates both sides; for files already in the folder
                            // only an explicit watermark request counts, and AutoWatermark is not
                            // consulted.
                            if ((watermark.Setting != null) & isWatermark)
                            {
                                using (Watermarker wm = new Watermarker(uri.LocalPath, watermark.GetWatermarkPromotion(), watermark.GetWatermarkSetting()))
                                {
                                    // The watermark is drawn with the shop's promotion and setting
                                    // into newFilePath, with 0 as the last argument.
                                    wm.DrawWatermark(watermark.GetWatermarkPromotion(), watermark.GetWatermarkSetting(), newFilePath, 0);
                                }
                                return newFilePath;
                            }
                            else if (!string.IsNullOrWhiteSpace(prefixName) && Path.GetFileName(uri.LocalPath).IndexOf(prefixName, StringComparison.CurrentCultureIgnoreCase) != 0)
                            {
                                File.Copy(uri.LocalPath, newFilePath);
                                return newFilePath;
                            }
                        }
                        else
                        {
                            // A file from outside the folder is always brought in: watermarked
                            // when a setting exists and watermarking was requested or
                            // AutoWatermark is on, otherwise copied.
                            if (watermark.Setting != null && (isWatermark || watermark.AutoWatermark))
                            {
                                using (Watermarker wm = new Watermarker(uri.LocalPath, watermark.GetWatermarkPromotion(), watermark.GetWatermarkSetting()))
                                {
                                    wm.DrawWatermark(watermark.GetWatermarkPromotion(), watermark.GetWatermarkSetting(), newFilePath, 0);
                                }
                            }
                            else
                            {
                                File.Copy(uri.LocalPath, newFilePath);
                            }
                            return newFilePath;
                        }
                    }
                }
                else if (isDownloadImage)
                {
                    // Web images are fetched only when isDownloadImage is set; the bytes are
                    // converted to JPG and written under a .jpg name.
                    try
                    {
                        var newFilePath = GetNewFileName(imagePath, prefixName, ".jpg");
                        File.WriteAllBytes(newFilePath, ImageUtility.DownloadImage(uri.OriginalString).ConvertToJPG());
                        if (watermark.Setting != null && (isWatermark || watermark.AutoWatermark))
                        {
                            // A failing watermark is swallowed, so the plain downloaded JPG stays
                            // and its path is still returned.
                            try
                            {
                                using (Watermarker wm = new Watermarker(newFilePath, watermark.GetWatermarkPromotion(), watermark.GetWatermarkSetting()))
                                {
                                    wm.DrawWatermark(watermark.GetWatermarkPromotion(), watermark.GetWatermarkSetting(), newFilePath, 0);
                                }
                            }
                            catch
                            {

                            }
                        }
                        return newFilePath;
                    }
                    catch
                    {

                    }
                }
            }
            // Reached whenever nothing was written: invalid URI, missing file, web URI without
            // download, failed download, or an in-folder file with no watermark and a matching or
            // empty prefix.
            return sourceImageUri;
        }
        /// <summary>
        /// Builds imagePath, prefix, eight random characters and the extension, e.g. PImg3_ plus
        /// eight characters plus .jpg, and draws again while that file exists; the name is not
        /// reserved until a file is written to it.
        /// </summary>
        private static string GetNewFileName(string imagePath, string prefixName, string extensionName)
        {
            string newFilePath;
            do
            {
                newFilePath = Path.Combine(imagePath, prefixName + StringUtility.BuildRandomString(8) + extensionName);
            }
            while (File.Exists(newFilePath));
            return newFilePath;
        }



        /// <summary>
        /// Both branches accept Postion from 0 to 7; -1 or 8 return Lang.InvalidValueMessage, and
        /// an empty string means the argument passes.
        /// </summary>
        protected override string VerifyArgument(Info argument)
        {
           if (_editType==ProductImageBatchEdit.RemoveImages)
            {
                if (argument.Postion >= 0 && argument.Postion < 8)
                {
                    return string.Empty;
                }
            }
            else if (argument.Postion >= 0 && argument.Postion < 8)
            {
                return string.Empty;
            }
            return Lang.InvalidValueMessage;
        }



        /// <summary>
        /// Argument for SimpleMainImagesProcessor: Postion for removing or trimming, SelectIndexs
        /// for watermarking, plus Uri and SelectColor, with change notification and per-field
        /// checks.
        /// </summary>
        public class Info : INotifyPropertyChanged, IDataErrorInfo
        {
            #region

            [NonSerialized]
            private PropertyChangedEventHandler _propertyChanged;

            public event PropertyChangedEventHandler PropertyChanged
            {
                add { _propertyChanged += value; }
                remove { _propertyChanged -= value; }
            }

            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (_propertyChanged != null)
                {
                    _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }
            #endregion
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

            private string _selectColor;
            public string SelectColor
            {
                get { return _selectColor; }
                set
                {
                    if (_selectColor != value)
                    {
                        _selectColor = value;
                        OnPropertyChanged("SelectColor");
                    }
                }
            }

            /// <summary>
            /// Starts at 1, the first image.
            /// </summary>
            private int _postion = 1;
            public int Postion
            {
                get { return _postion; }
                set
                {
                    if (_postion != value)
                    {
                        _postion = value; OnPropertyChanged("Postion");
                    }

                }
            }

            private IEnumerable<int> _selectIndexs;
            /// <summary>
            /// SelectIndexs holds 1-based positions to watermark; the setter compares references,
            /// so assigning a new sequence with the same numbers still raises PropertyChanged.
            /// </summary>
            public IEnumerable<int> SelectIndexs
            {
                get { return _selectIndexs; }
                set
                {
                    if (_selectIndexs != value)
                    {
                        _selectIndexs = value;
                        OnPropertyChanged("SelectIndexs");
                    }
                }
            }

            /// <summary>
            /// Only Uri and Postion are checked; SelectIndexs adds no message.
            /// </summary>
            public string Error
            {
                get
                {
                    string[] strArray = new string[] { this["Uri"], this["Postion"] };
                    return string.Join(Environment.NewLine, strArray.Where(e => !string.IsNullOrWhiteSpace(e)));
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
                            {
                                return "请选择图片";
                            }
                            break;
                        case "Postion":
                            {
                                // Positions 1 to 8 pass here; 0 or 9 return the range message.
                                if (Postion < 1 || Postion > 8)
                                {
                                    return "请输入1-8的数字";
                                }
                                break;
                            }
                    }
                    return string.Empty;
                }

            }

            /// <summary>
            /// With selected indices the summary lists them, e.g. 1,3; otherwise it shows Postion.
            /// </summary>
            public override string ToString()
            {

                if (SelectIndexs != null && SelectIndexs.Any())
                {
                    return string.Format("加水印位置：{0}", string.Join(",", this.SelectIndexs));
                }
                else
                {
                    return string.Format("位置：{0}", this.Postion);
                }
            }
        }


    }


    /// <summary>
    /// 简单图片处理
    /// </summary>
    class SimpleImagesProcessor : ProcessorBase<LazadaSkuPrice[], SimpleImagesProcessor.Info>
    {
        /// <summary>
        /// Fixed per instance; it picks the branch in Process, the Title and the template key.
        /// </summary>
        private readonly ProductImageBatchEdit _editType;
        /// <summary>
        /// Used to load the shop's watermark settings during watermarking.
        /// </summary>
        private readonly OnlineShop _currentShop;


        public SimpleImagesProcessor(OnlineShop currentShop, ProductImageBatchEdit editType)
        {
            _editType = editType;
            _currentShop = currentShop;
        }

        public override string Title
        {
            get { return DisplayHelper.GetDisplayName(_editType); }
        }

        public override string DataTemplateKey
        {
            get
            {
                // Only removing one image and watermarking have their own keys; any other edit
                // type gets an empty string.
                if (this._editType == ProductImageBatchEdit.RemoveAppointImages)
                {
                    return "RemoveAppointImagesProcessor";
                }
                else if (this._editType == ProductImageBatchEdit.Watermarking)
                {
                    return "WatermarkingImagesProcessor";
                }
                else
                {
                    return "";
                }

            }
        }


        /// <summary>
        /// Each run starts from a fresh Info: Postion 1, SelectIndexs null.
        /// </summary>
        protected override Info GetArgumentDefault()
        {
            return new Info();
        }

        /// <summary>
        /// Removes the image at Postion, or watermarks the selected positions, for the SKUs that
        /// pass the color test, changing them in place and returning the same array.
        /// </summary>
        protected override LazadaSkuPrice[] Process(LazadaSkuPrice[] value, Info argument)
        {
            if (this._editType == ProductImageBatchEdit.RemoveAppointImages)
            {
                foreach (var price in value)
                {
                    // Filled by removeImage from this SKU only.
                    List<LazadaProImage> list = new List<LazadaProImage>();
                    if (price.ImageUrls != null && price.ImageUrls.Any())
                    {
                        if (price.SkuAttributes != null && price.SkuAttributes.Any())
                        {
                            // Only the first attribute value is compared to SelectColor, with
                            // ordinal equality.
                            if (price.SkuAttributes[0].AttrValue == argument.SelectColor)
                            {
                                removeImage(value, argument, price, list);
                            }
                        }
                        else
                        {
                            // SKUs without attributes are only edited when Lang.NotColor was
                            // picked.
                            if (argument.SelectColor == Lang.NotColor)
                            {
                                removeImage(value, argument, price, list);
                            }
                        }

                    }
                }
            }

            if (this._editType == ProductImageBatchEdit.Watermarking)
            {
                // Without selected indices no SKU is watermarked.
                if (argument.SelectIndexs != null && argument.SelectIndexs.Any())
                {
                    // The outer loop runs over positions and the inner one over SKUs, so each
                    // position is applied to every SKU before the next position starts.
                    foreach (int i in argument.SelectIndexs)
                    {

                        foreach (var price in value)
                        {
                            // The list is rebuilt from the SKU's current ImageUrls for each
                            // position, so a path written for an earlier position is already in
                            // it.
                            List<LazadaProImage> list = new List<LazadaProImage>();
                            if (price.ImageUrls != null && price.ImageUrls.Any())
                            {
                                list.AddRange(price.ImageUrls);
                                // For SKUs with attributes the color test happens inside
                                // waternarking; for SKUs without, NotColor is checked here and
                                // again there.
                                if (price.SkuAttributes != null && price.SkuAttributes.Any())
                                {
                                    waternarking(argument, i, price, list);
                                }
                                else
                                {
                                    if (argument.SelectColor == Lang.NotColor)
                                    {
                                        waternarking(argument, i, price, list);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // The SKU objects carry the changes; the array itself is returned as given.
            return value;
        }



        /// <summary>
        /// Watermarks the local image at a 1-based index when the SKU passes the color test,
        /// storing the new path in that image object.
        /// </summary>
        private void waternarking(Info argument, int index, LazadaSkuPrice price, List<LazadaProImage> list)
        {
            // Example: with a first attribute value equal to SelectColor the SKU matches; without
            // attributes it matches only when SelectColor is Lang.NotColor.
            bool colorMatched = price.SkuAttributes != null && price.SkuAttributes.Any()
                ? price.SkuAttributes[0].AttrValue == argument.SelectColor
                : argument.SelectColor == Lang.NotColor;
            // An index past the SKU's count is skipped, e.g. index 4 on a SKU with 3 images.
            if (colorMatched && list.Count >= index)
            {
                string item = list[index - 1].ImageUri;
                // Only local file images are watermarked; web URIs stay as they are.
                Uri uri = new Uri(item);
                if (uri.IsFile)
                {
                    ImageWaterMark watermark = ImageWaterMark.EnsureInstance(_currentShop);
                    string imgPath = Path.GetDirectoryName(item);
                    // list was filled from the SKU's ImageUrls, so setting ImageUri on this class
                    // instance also changes what the SKU's own array holds; the prefix follows the
                    // position, e.g. PImg2_ for index 2, and the file goes into the source image's
                    // folder.
                    list[index - 1].ImageUri = SaveImage(item, true, watermark, imgPath, string.Format("PImg{0}_", index), false, 0);
                }

            }
        }




        /// <summary>
        /// list receives the SKU's images and supplies the one at Postion; pllist is a second copy
        /// from which that image is removed.
        /// </summary>
        private static void removeImage(LazadaSkuPrice[] value, Info argument, LazadaSkuPrice price, List<LazadaProImage> list)
        {

            list.AddRange(price.ImageUrls);
            var pllist = price.ImageUrls.ToList();
            // The bound is this SKU's image count, so a SKU with fewer images than Postion is left
            // as it is.
            if (argument.Postion > 0 && list.Count >= argument.Postion)
            {
                // List.Remove deletes the first element of pllist that Equals the picked image;
                // both lists start in the same order.
                pllist.Remove(list[argument.Postion - 1]);
            }
            // A new array replaces the SKU's ImageUrls.
            price.ImageUrls = pllist.ToArray();
        }

        /// <summary>
        /// Follows the same flow as SimpleMainImagesProcessor.SaveImage: new file or source string
        /// returned, folder created on demand, copy or watermark depending on location and
        /// settings, minPrice passed to every DrawWatermark call, and waternarking passes 0.
        /// </summary>
        private string SaveImage(string sourceImageUri, bool isWatermark, ImageWaterMark watermark, string imagePath, string prefixName, bool isDownloadImage, double minPrice)
        {

            Uri uri;
            // When the completed string is not an absolute URI, nothing is written and the source
            // string comes back unchanged.
            if (Uri.TryCreate(sourceImageUri.CompletionUri(), UriKind.Absolute, out uri))
            {
                if ((uri.IsFile || isDownloadImage) && !Directory.Exists(imagePath))
                {
                    Directory.CreateDirectory(imagePath);
                }

                if (uri.IsFile)
                {
                    if (File.Exists(uri.LocalPath))
                    {
                        string newFilePath = GetNewFileName(imagePath, prefixName, Path.GetExtension(uri.LocalPath));
                        // Case-insensitive prefix test for a source already inside imagePath; for
                        // such files AutoWatermark is not consulted.
                        if (uri.LocalPath.IndexOf(imagePath, StringComparison.CurrentCultureIgnoreCase) == 0)
                        {
                            if ((watermark.Setting != null) & isWatermark)
                            {
                                using (Watermarker wm = new Watermarker(uri.LocalPath, watermark.GetWatermarkPromotion(), watermark.GetWatermarkSetting()))
                                {
                                    wm.DrawWatermark(watermark.GetWatermarkPromotion(), watermark.GetWatermarkSetting(), newFilePath, minPrice);
                                }
                                return newFilePath;
                            }
                            else if (!string.IsNullOrWhiteSpace(prefixName) && Path.GetFileName(uri.LocalPath).IndexOf(prefixName, StringComparison.CurrentCultureIgnoreCase) != 0)
                            {
                                File.Copy(uri.LocalPath, newFilePath);
                                return newFilePath;
                            }
                        }
                        else
                        {
                            // A file from outside the folder is watermarked when a setting exists
                            // and watermarking was requested or AutoWatermark is on, otherwise
                            // copied.
                            if (watermark.Setting != null && (isWatermark || watermark.AutoWatermark))
                            {
                                using (Watermarker wm = new Watermarker(uri.LocalPath, watermark.GetWatermarkPromotion(), watermark.GetWatermarkSetting()))
                                {
                                    wm.DrawWatermark(watermark.GetWatermarkPromotion(), watermark.GetWatermarkSetting(), newFilePath, minPrice);
                                }
                            }
                            else
                            {
                                File.Copy(uri.LocalPath, newFilePath);
                            }
                            return newFilePath;
                        }
                    }
                }
                else if (isDownloadImage)
                {
                    try
                    {
                        var newFilePath = GetNewFileName(imagePath, prefixName, ".jpg");
                        File.WriteAllBytes(newFilePath, ImageUtility.DownloadImage(uri.OriginalString).ConvertToJPG());
                        // A failing watermark on a downloaded file is swallowed and the plain JPG
                        // path is still returned.
                        if (watermark.Setting != null && (isWatermark || watermark.AutoWatermark))
                        {
                            try
                            {
                                using (Watermarker wm = new Watermarker(newFilePath, watermark.GetWatermarkPromotion(), watermark.GetWatermarkSetting()))
                                {
                                    wm.DrawWatermark(watermark.GetWatermarkPromotion(), watermark.GetWatermarkSetting(), newFilePath, minPrice);
                                }
                            }
                            catch
                            {

                            }
                        }
                        return newFilePath;
                    }
                    catch
                    {

                    }
                }
            }
            // Reached whenever nothing was written, so callers keep the original path.
            return sourceImageUri;
        }
        /// <summary>
        /// Draws eight random characters per try until the combined name does not exist; the name
        /// is not reserved by this check.
        /// </summary>
        private static string GetNewFileName(string imagePath, string prefixName, string extensionName)
        {
            string newFilePath;
            do
            {
                newFilePath = Path.Combine(imagePath, prefixName + StringUtility.BuildRandomString(8) + extensionName);
            }
            while (File.Exists(newFilePath));
            return newFilePath;
        }



        /// <summary>
        /// Both branches accept Postion from 0 to 7; anything else returns
        /// Lang.InvalidValueMessage, and an empty string means the argument passes.
        /// </summary>
        protected override string VerifyArgument(Info argument)
        {
            if (_editType==ProductImageBatchEdit.RemoveImages)
            {
                if (argument.Postion >= 0 && argument.Postion < 8)
                {
                    return string.Empty;
                }
            }
            else if (argument.Postion >= 0 && argument.Postion < 8)
            {
                return string.Empty;
            }
            return Lang.InvalidValueMessage;
        }



        /// <summary>
        /// Argument for SimpleImagesProcessor: Postion for removal, SelectIndexs and SelectColor
        /// for watermarking, plus Uri, with change notification and per-field checks.
        /// </summary>
        public class Info : INotifyPropertyChanged, IDataErrorInfo
        {
            #region

            [NonSerialized]
            private PropertyChangedEventHandler _propertyChanged;

            public event PropertyChangedEventHandler PropertyChanged
            {
                add { _propertyChanged += value; }
                remove { _propertyChanged -= value; }
            }

            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (_propertyChanged != null)
                {
                    _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }
            #endregion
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

            private string _selectColor;
            public string SelectColor
            {
                get { return _selectColor; }
                set
                {
                    if (_selectColor != value)
                    {
                        _selectColor = value;
                        OnPropertyChanged("SelectColor");
                    }
                }
            }

            /// <summary>
            /// Starts at 1, the first image.
            /// </summary>
            private int _postion = 1;
            public int Postion
            {
                get { return _postion; }
                set
                {
                    if (_postion != value)
                    {
                        _postion = value; OnPropertyChanged("Postion");
                    }

                }
            }

            private IEnumerable<int> _selectIndexs;
            /// <summary>
            /// SelectIndexs holds 1-based positions; the setter compares references, so a new
            /// sequence with equal numbers still notifies.
            /// </summary>
            public IEnumerable<int> SelectIndexs
            {
                get { return _selectIndexs; }
                set
                {
                    if (_selectIndexs != value)
                    {
                        _selectIndexs = value;
                        OnPropertyChanged("SelectIndexs");
                    }
                }
            }

            /// <summary>
            /// Only Uri and Postion are checked; SelectColor and SelectIndexs add no message.
            /// </summary>
            public string Error
            {
                get
                {
                    string[] strArray = new string[] { this["Uri"], this["Postion"] };
                    return string.Join(Environment.NewLine, strArray.Where(e => !string.IsNullOrWhiteSpace(e)));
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
                            {
                                return "请选择图片";
                            }
                            break;
                        case "Postion":
                            {
                                // Positions 1 to 8 pass here; 0 or 9 return the range message.
                                if (Postion < 1 || Postion > 8)
                                {
                                    return "请输入1-8的数字";
                                }
                                break;
                            }
                    }
                    return string.Empty;
                }

            }

            /// <summary>
            /// With selected indices the summary lists them, e.g. 2,4; otherwise it shows Postion.
            /// </summary>
            public override string ToString()
            {

                if (SelectIndexs != null && SelectIndexs.Any())
                {
                    return string.Format("加水印位置：{0}", string.Join(",", this.SelectIndexs));
                }
                else
                {
                    return string.Format("位置：{0}", this.Postion);
                }
            }
        }


    }
} 
