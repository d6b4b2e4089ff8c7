/*
 * Prepares a captured product for the Arise platform. The constructor turns the CaptureProduct
 * into an AriseProduct and an editable MainImages list. initDatas builds two SKU matching slots,
 * trims and watermarks the main images, and assembles the detail HTML and the category property
 * options. Save checks the chosen SKU properties, builds the mapping info and stores the product.
 * Execute rebuilds the product properties from the captured category properties. CapturePro and
 * Product are shared by every step, and Save reads the MatchSkus that initDatas assigns.
 */
using GTA.Collect.Model;
using GTA.Collect.Model.CollectBox;
using JSON.GTA.API.Contract;
using JSON.GTA.Arise.Entity;
using JSON.GTA.BasicLibrary;
using JSON.GTA.BLL;
using JSON.GTA.CaptureData;
using CaptureDelegate = JSON.GTA.CaptureData.CaptureDelegate;
using JSON.GTA.CaptureData.AIMapping;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Text;

namespace JSON.GTA.Arise.ViewModel
{
    public class MatchingProductViewModel : CaptureBaseViewModel
    {
        #region data
        /// <summary>
        /// The three step labels. CaptureDataSelect holds the one picked by currentVisibilityLayer.
        /// </summary>
        private string[] _captureData = new string[] { "编辑基本信息", "设置系统属性", "设置规格属性" };
        public string[] CaptureDatas
        {
            get { return _captureData; }
            set
            {
                // This is a reference comparison, so a change is raised only when a different
                // array instance is assigned.
                if (_captureData != value)
                {
                    _captureData = value;
                    OnPropertyChanged("CaptureDatas");
                }
            }
        }

        private string _captureDataSelect;
        public string CaptureDataSelect
        {
            get
            {
                return _captureDataSelect;
            }
            set
            {
                if (_captureDataSelect != value)
                {
                    _captureDataSelect = value;
                    OnPropertyChanged("CaptureDataSelect");
                }
            }
        }

        private ObservableCollection<AriseProductImage> _mainImages;
        public ObservableCollection<AriseProductImage> MainImages
        {
            get
            {
                return _mainImages;
            }
            set
            {
                if (_mainImages != value)
                {
                    _mainImages = value;
                    OnPropertyChanged("MainImages");
                }
            }
        }

        public CaptureProduct CapturePro { get; set; }

        private AriseProduct _product;
        public AriseProduct Product
        {
            get
            {
                return _product;
            }
            set
            {
                if (_product != value)
                {
                    _product = value;
                    OnPropertyChanged("Product");
                }
            }
        }


        #endregion
        /// <summary>
        /// This is an index into CaptureDatas. It is still 0 when the constructor reads it, so the
        /// first label starts out selected.
        /// </summary>
        public int currentVisibilityLayer;
        public MatchingProductViewModel(CaptureProduct capturePro,
            CaptureDelegate.CallBackDetailTemplates detailTemplates,
            params OnlineShop[] toShops)
            : base(toShops, detailTemplates)
        {
            CapturePro = capturePro;
            CaptureDataSelect = this.CaptureDatas[currentVisibilityLayer];
            // Product comes from the base ConvertData. Images are kept apart in MainImages, which
            // initDatas later copies into Product.Images.
            Product = ConvertData(capturePro);
            MainImages = new ObservableCollection<AriseProductImage>(AriseProductImage.Create(capturePro.ProductImg));
        }

        public void Save()
        {
            var Propertes = new List<ProductProperty>();//选择的标准属性
            var PropertyExceptions = new List<string>();//标准属性重复异常

            // Every selected property across all slots is collected by name. A name already
            // collected, even from the same slot, adds an error message instead. For example, two
            // slots that both pick a property named Color give one message for Color.
            foreach (MatchSku app in this.MatchSkus)
            {
                if (app.SelectProperty.IsEmptyAndGreaterThanZero())
                {
                    foreach (var item in app.SelectProperty)
                    {
                        if (!Propertes.Contains(r=>r.PropertyName==item.PropertyName))
                        {
                            Propertes.Add(item);
                        }
                        else
                        {
                            PropertyExceptions.Add(item.PropertyName + " 选择项重复");
                        }
                    }
                }
            }

            // All duplicates are reported in one exception, joined by CRLF, and nothing is saved.
            if (PropertyExceptions.IsEmptyAndGreaterThanZero())
                throw new Exception(String.Join("\r\n", PropertyExceptions));

            // Only slots whose Values pass the IsEmptyAndGreaterThanZero check take part in SKU
            // matching.
            var matchSkus = (from p in this.MatchSkus where p.Values.IsEmptyAndGreaterThanZero() select p).ToArray();

            // MatchSkuMethod starts from an empty CaptureSkuMappingss, so the first entry read
            // below cannot be left over from an earlier Save.
            CaptureSkuMappingss.Clear();
            MatchSkuMethod(matchSkus, CapturePro, Product);
            Product.CategoryId = this.Setting.SelectCategoryID;
            Product.CaptureMappingInfo = MappingManager.GetMapping(new MappingModel()
            {
                SourceProductInfo = CapturePro,
                TargePlatFormType = PlatFormType.Arise,
                TargetSite = ShopSite.Arise
            });

            // The category from Setting is written after GetMapping, so it replaces whatever
            // category the mapping carried.
            Product.CaptureMappingInfo.TargeCategoryId = this.Setting.SelectCategoryID;
            Product.CaptureMappingInfo.TargeCategoryName = this.Setting.SelectCategoryName;
            // Only the first entry of each mapping list is kept. CaptureAttrMappingss is not
            // cleared here; Execute clears it.
            Product.CaptureMappingInfo.CaptureAttrMappings = CaptureAttrMappingss.FirstOrDefault();
            Product.CaptureMappingInfo.CaptureSkuMappings = CaptureSkuMappingss.FirstOrDefault();
            // The product is stored under the capture's local id, and the success message shows
            // only if that call returns.
            this.Save(CapturePro.ProductLocalId, Product);
            MessageBoxHelper.ShowMessage("导入成功");
        }
        /// <summary>
        /// 移除图片
        /// </summary>
        /// <param name="images"></param>
        public void RemoveImage(AriseProductImage[] images)
        {
            // Removal goes through RemoveForThread on MainImages only. Product.Images is rebuilt
            // from MainImages at the end of initDatas.
            for (var i = 0; i < images.Length; i++)
            {
                this.MainImages.RemoveForThread(images[i]);
            }
        }

        /// <summary>
        /// 水印
        /// </summary>
        /// <param name="image"></param>
        public void WatermarkImages(AriseProductImage image)
        {
            try
            {
                // An image already marked is skipped. The flag is set only after CreateNew, so a
                // failure leaves it false and the image can be tried again.
                if (!image.IsWatermark)
                {
                    ImageWaterMark waterMark = ImageWaterMark.EnsureInstance(AppContext.CurrentShop);

                    Uri localUri = new Uri(image.ImageUri);
                    // The watermarked output is named after the source file without its extension,
                    // as given by GetImageName.
                    Uri newUri = waterMark.WatermarkImages(localUri, GetImageName(localUri), 0d);

                    image.CreateNew(newUri.LocalPath);

                    image.IsWatermark = true;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 根据URL返回图片名字
        /// </summary>
        /// <param name="image"></param>
        /// <returns></returns>
        public string GetImageName(Uri image)
        {
            return System.IO.Path.GetFileNameWithoutExtension(image.LocalPath);
        }
        /// <summary>
        /// 下载某一张图片
        /// </summary>
        /// <param name="image"></param>
        private void DownOneImage(AriseProductImage image)
        {
            //重复三次
            int count = 0;
            // A WebException is retried while count is below 3. Failures at counts 0, 1 and 2
            // retry, and a failure at count 3 is rethrown, so there are at most four attempts.
            // Other exceptions leave at once.
            do
            {
                try
                {
                    // The temporary folder is checked on every attempt, so it is recreated if it
                    // is missing.
                    if (!System.IO.Directory.Exists(imageTemporaryPath))
                    {
                        System.IO.Directory.CreateDirectory(imageTemporaryPath);
                    }
                    using (WebClient client = new WebClient())
                    {
                        // The file name is a new GUID, so each download gets its own file.
                        string newUri = System.IO.Path.Combine(imageTemporaryPath, Guid.NewGuid().ToString("N") + ".jpg");
                        client.DownloadFile(image.ImageUri, newUri);
                        image.CreateNew(newUri);
                    }
                    // The loop ends only on a download that succeeds; otherwise it ends by a
                    // throw.
                    break;
                }
                catch (WebException ex)
                {
                    if (count < 3)
                    {
                        count++;
                        continue;
                    }
                    else
                    {
                        throw ex;
                    }
                }
            } while (true);
        }

        /// <summary>
        /// index only decides whether extra images are moved into the detail; every other step runs
        /// for any value.
        /// </summary>
        public void initDatas(int index)
        {
            this.GetProductProperty();

            //默认获取两个规格
            var matchSkus = new List<MatchSku>()
            {
                new MatchSku(){Name="规格一",},
                new MatchSku(){Name="规格二",},
            };
            // Each default slot is replaced. Slot i is tied to SkuAttributes[i] while that
            // attribute exists; otherwise it keeps its default name and only gets the captured
            // properties and prices. With one attribute, slot 0 takes it and slot 1 stays unbound.
            // If the check fails, the two bare defaults stay.
            if (this.SkuAttributes.IsEmptyAndGreaterThanZero())
            {
                for (int i = 0; i < matchSkus.Count; i++)
                {
                    if (i < this.SkuAttributes.Count())
                    {
                        matchSkus[i] = new MatchSku()
                        {
                            AttrName = this.SkuAttributes[i],
                            Name = this.SkuAttributes[i].Name,
                            ProductPropertys = this.CapturePro.FilterSkuPropertys,
                            PriceSkuList=this.CapturePro.PriceSkuList
                        };
                    }
                    else
                    {
                        matchSkus[i] = new MatchSku()
                        {
                            Name = matchSkus[i].Name,
                            ProductPropertys = this.CapturePro.FilterSkuPropertys,
                            PriceSkuList = this.CapturePro.PriceSkuList
                        };
                    }
                }
            }
            this.MatchSkus = matchSkus;

            StringBuilder detail = new StringBuilder();
            
            //水印
            #region
            if (this.MainImages.IsEmptyAndGreaterThanZero() && this.MainImages.Count() > 8 && index == 0)
            {
                for (int i = 8; i < MainImages.Count; i++)
                {
                    detail.Append("<div style=\"text-align:center;\"><img  alt=\"" + MainImages[i].ImageUri + "\" src=\"");
                    detail.Append(MainImages[i].ImageUri + "\"");
                    detail.Append(" /></div></br>");
                }
                // Assigning a new collection raises the MainImages change instead of editing the
                // list in place.
                this.MainImages = new ObservableCollection<AriseProductImage>(MainImages.Take(8));
            }
            //加水印
            if (this.Setting.IsPlusWaterImage && this.MainImages.IsEmptyAndGreaterThanZero())
            {
                int count = this.MainImages.Count;
                for (int i = 0; i < count; i++)
                {
                    // WaitMessage shows progress, for example (1/8), before each image.
                    this.WaitMessage = string.Format("正在加水印({0}/{1})", (i + 1), count);
                    try
                    {
                        //下载图片,判断是否是本地图片
                        Uri local = new Uri(this.MainImages[i].ImageUri);
                        // Remote images are first downloaded to the temporary folder, so the
                        // watermark step works on a local file.
                        if (!local.IsLoopback)
                        {
                            this.DownOneImage(this.MainImages[i]);
                        }
                        Uri uriCheck;

                        // Only an image whose completed URI is a file URI gets watermarked.
                        Uri.TryCreate(MainImages[i].ImageUri.CompletionUri(), UriKind.Absolute, out uriCheck);
                        if (uriCheck.IsFile)
                        {
                            this.WatermarkImages(MainImages[i]);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any failure stops the loop and is rethrown with only its message.
                        throw new Exception(ex.Message);
                    }
                }
            }
            #endregion

            // The captured detail plus any moved image HTML goes through SelectTemplateChange into
            // the first detail entry.
            this.Product.Details.FirstOrDefault().WebDetail = SelectTemplateChange(CapturePro.ProductDeteil + detail.ToString());
            var cs = new Dictionary<string, List<string>>();
            // Captured category properties are grouped by name with distinct values, and blank
            // names are skipped. For example, Size=S, Size=S and Size=M give Size → [S, M].
            if (CapturePro.CagegoryProperty.IsEmptyAndGreaterThanZero())
            {
                foreach (ProductProperty pp in CapturePro.CagegoryProperty)
                {
                    if (!String.IsNullOrWhiteSpace(pp.PropertyName))
                    {
                        if (cs.ContainsKey(pp.PropertyName))
                        {
                            if (!cs[pp.PropertyName].Contains(pp.PropertyValueName))
                            {
                                cs[pp.PropertyName].Add(pp.PropertyValueName);
                            }
                        }
                        else
                        {
                            cs.Add(pp.PropertyName, new List<string> { pp.PropertyValueName });
                        }
                    }
                }
            }

            // Product.Images is taken only after trimming and watermarking, so it matches the
            // final MainImages.
            this.Product.Images = MainImages.ToArray();

            this.PropertyOptionsMethod(cs);
        }

        public void Execute()
        {
            // CaptureAttrMappingss is cleared first; Save later stores its first entry.
            this.CaptureAttrMappingss.Clear();
            //获取商品的数据
            Product.ProductPropertys = ProductPropertysMethod(CapturePro.CagegoryProperty);
        }
    }
}
