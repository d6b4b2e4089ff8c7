/*
 * Report entity for a product detail check: counters of different problem kinds, maps from an
 * index to a failing image, and a sort key that adds up four of the counters. ImageVerify checks
 * one image by URL. It starts a download through Caching.ImageDownloader, waits by polling a
 * shared ImageItem that DownloadCompletedCallback fills, then decodes the bytes and applies size
 * and shape rules that depend on the shop type. Only LowQualityImage raises PropertyChanged; the
 * other properties change silently.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;

namespace JSON.GTA.Entity
{
    /// <summary>
    /// 详情诊断报告
    /// </summary>
    public class AliDiagnosis : IComparable, INotifyPropertyChanged
    {

        /// <summary>
        /// 属性缺失>=3
        /// </summary>
        public int KeyNumber { get; set; }

        /// <summary>
        /// Req小于5
        /// </summary>
        public int ReqNumber { get; set; }

        /// <summary>
        /// 绝对值大于4
        /// </summary>
        public int ImagesNumber { get; set; }

        /// <summary>
        /// 属性描述数量（属性描述为空）
        /// </summary>
        public int AttrImagesNumber { get; set; }

        private Dictionary<int, string> _lowQualityImage;

        /// <summary>
        /// 不合格图片
        /// </summary>
        public Dictionary<int, string> LowQualityImage
        {
            get { return _lowQualityImage; }
            set
            {
                if (_lowQualityImage != value)
                {
                    _lowQualityImage = value;
                    OnPropertyChanged("LowQualityImage");
                }
            }
        }
        /// <summary>
        /// 错误信息汇总+图片地址url
        /// </summary>
        public string ErrorDetails { get; set; }

        /// <summary>
        /// 属性图片有误
        /// </summary>

        public Dictionary<int, string> LowQualityAttrImage { get; set; }



        /// <summary>
        /// 属性描述信息过于简单
        /// </summary>
        public int AttrGeneralNumber { get; set; }

        /// <summary>
        /// 商品描述里的图片宽高均小于500
        /// </summary>
        public int ImageErr { get; set; }

        /// <summary>
        /// 排序
        /// </summary>
        public int orderby
        {
            get
            {
                // Sum of the key, req, images and attribute-image counters, e.g. 3, 1, 0 and 2
                // give 6; AttrGeneralNumber and ImageErr are not included.
                return KeyNumber + ReqNumber + ImagesNumber + AttrImagesNumber;
            }
        }

        public int CompareTo(object obj)
        {
            return 0;
        }


        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                _propertyChanged += value;
            }
            remove
            {
                _propertyChanged -= value;
            }
        }
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Returns true without downloading when imgUri is null or empty. errorMsg is written only
        /// on a download timeout, and index 1 adds the aspect-ratio rule for non-Taobao shops.
        /// </summary>
        public static bool ImageVerify(string imgUri, ref string errorMsg, API.Contract.ShopType shopType = API.Contract.ShopType.Taobao, int index = 0)
        {
            var isValid = true;
            if (!String.IsNullOrEmpty(imgUri))
            {
                var item = new ImageItem();
                // The callback receives this same ImageItem as its tag, and that shared object is
                // the only channel between the download and this method.
                Caching.ImageDownloader.Download(imgUri, new Action<Caching.ImageDownlaodResult>(DownloadCompletedCallback), item);
                // Polls every 300 ms. Once more than 30000 ms have passed, on the 101st wait, the
                // item is forced to downloaded and the timeout message is set, which ends the loop
                // without picture bytes from this method.
                var isLobo = 0;
                //图片异步加载需要等待
                while (item.IsDownloaded == false)
                {
                    System.Threading.Thread.Sleep(300);
                    isLobo += 300;
                    if (isLobo > 30000)
                    {
                        item.IsDownloaded = true;
                        errorMsg = "检测到加载图片网络超时,建议重新检测！";
                    }
                }
                try
                {
                    // A missing or undecodable picture raises an exception here, which the catch
                    // below turns into an invalid result.
                    using (var stream = new MemoryStream(item.Picture))
                    {
                        var bitmap = Image.FromStream(stream);
                        if (shopType == API.Contract.ShopType.Taobao)
                        {
                            // Taobao rule: the longer side divided by the shorter must not exceed
                            // 1.3, and both sides must be at least 800px. For example, 1000x800
                            // gives 1.25 and passes, while 1200x800 gives 1.5 and fails.
                            double proportion;
                            if (bitmap.Height > bitmap.Width)
                            {
                                proportion = (double)bitmap.Height / bitmap.Width;
                            }
                            else
                            {
                                proportion = (double)bitmap.Width / bitmap.Height;
                            }
                            if (proportion > 1.3)
                            {
                                isValid = false;
                            }
                            if (bitmap.Width < 800 || bitmap.Height < 800)
                            {
                                isValid = false;
                            }
                        }
                        else
                        {
                            ///阿里国际图片检测规则
                            if (bitmap.Width < 600 || bitmap.Height < 600)
                            {
                                isValid = false;
                            }
                            // Besides the rule that both sides be at least 600px, this size rule
                            // uses integer division, which drops the fraction: 2.9 MB gives 2 and
                            // passes, while 3 MB gives 3 and fails.
                            if (item.Picture.Length / 1024 / 1024 > 2)
                            {
                                isValid = false;
                            }
                            // For index 1 the ratio must be exactly 4:3 when landscape or exactly
                            // 3:4 otherwise, compared as doubles. So 800x600 and 600x800 pass,
                            // while a square 600x600 is compared with 0.75 and fails.
                            if (index == 1)
                            {
                                if (bitmap.Width > bitmap.Height)
                                {
                                    if ((((double)bitmap.Width) / bitmap.Height) != (4 / 3.0))
                                    {
                                        isValid = false;
                                    }
                                }
                                else
                                {
                                    if ((((double)bitmap.Width) / bitmap.Height) != (3 / 4.0))
                                    {
                                        isValid = false;
                                    }
                                }
                            }
                        }
                    }
                }
                catch { isValid = false; }
            }
            return isValid;
        }

        /// <summary>
        /// Runs when a download finishes. On success the local file's bytes become the item's
        /// picture, and a read failure is swallowed. IsDownloaded is set whenever the tag is an
        /// ImageItem, so the wait loop in ImageVerify can stop.
        /// </summary>
        private static void DownloadCompletedCallback(Caching.ImageDownlaodResult result)
        {
            var tag = result.Tag as ImageItem;
            if (tag != null)
            {
                if (result.Error == null)
                {
                    try
                    {
                        tag.Picture = File.ReadAllBytes(result.LocalFile);
                    }
                    catch { }
                }
                tag.IsDownloaded = true;
            }
        }
    }
}
