/*
 * Wraps a remote marketing-watermark template service. Each public method posts to one endpoint
 * built from WatermarkTemplateApiHelper.ApiUrl, and counts the call as successful only when
 * WatermarkTemplateApiHelper.CheckIsSuccess accepts the reply. GetList and GetStyleList turn the
 * reply's Data array into WatermarkPromotion and MarketingWatermarkStyle objects; ConvertType
 * picks the concrete Marketing_Style subclass for each layout element from its numeric Type. Save
 * and Update first pass the template through ImagesConvert, which puts the logo image into the
 * account's OSS folder, and then post the same JSON shape. The Marketing_Style subclasses at the
 * end are the element types ConvertType deserializes into, and they raise change notifications
 * only when a value really changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using JSON.GTA.Caching;
using System.IO;
using System.Net;
using JSON.GTA.QiMenOss;
using JSON.GTA.Utilities;

namespace JSON.GTA.WatermarkTemplate
{
    public class MarketingWatermarkApi
    {
        /// <summary>
        /// The endpoint addresses are concatenated once, when the class is first initialised, from
        /// the value WatermarkTemplateApiHelper.ApiUrl has at that moment.
        /// </summary>
        public static string GetListUrl = WatermarkTemplateApiHelper.ApiUrl + "/api/MarketingWatermarkTemplate/GetList";
        public static string DeleteUrl = WatermarkTemplateApiHelper.ApiUrl + "/api/MarketingWatermarkTemplate/Delete";
        public static string GetStyleListUrl = WatermarkTemplateApiHelper.ApiUrl + "/api/MarketingWatermarkTemplate/GetStyleList";
        public static string SaveUrl = WatermarkTemplateApiHelper.ApiUrl + "/api/MarketingWatermarkTemplate/Save";
        public static string UpdateUrl = WatermarkTemplateApiHelper.ApiUrl + "/api/MarketingWatermarkTemplate/Update";
        public static string AddStyleCountUrl = WatermarkTemplateApiHelper.ApiUrl + "/api/MarketingWatermarkTemplate/AddStyleCount";

        /// <summary>
        /// Deletes the template with the given id, which is sent as a query parameter with an empty
        /// body. Returns false rather than throwing when the service reports failure.
        /// </summary>
        public bool Delete(int id)
        {
            var result = WatermarkTemplateApiHelper.Post(DeleteUrl + $"?id={id}", "");
            JObject @object;
            if (WatermarkTemplateApiHelper.CheckIsSuccess(result, out @object))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the account's templates, or an empty list when the call does not succeed. Each
        /// Data entry is mapped field by field into a new WatermarkPromotion.
        /// </summary>
        public List<WatermarkPromotion> GetList()
        {
            var result = WatermarkTemplateApiHelper.Post(GetListUrl, "");
            List<WatermarkPromotion> list = new List<WatermarkPromotion>();
            JObject @object;
            if (WatermarkTemplateApiHelper.CheckIsSuccess(result, out @object))
            {
                foreach (var item in @object["Data"].Value<JArray>())
                {
                    WatermarkPromotion watermarkPromotion = new WatermarkPromotion();
                    watermarkPromotion.Id = item.Value<int>("Id");
                    watermarkPromotion.LogoImg = item.Value<string>("LogoImg");
                    watermarkPromotion.LogoTxt = item.Value<string>("LogoTxt");
                    watermarkPromotion.StyleId = item.Value<int>("StyleId");
                    watermarkPromotion.TempName = item.Value<string>("TempName");
                    watermarkPromotion.Createtime = item.Value<DateTime>("Createtime");
                    watermarkPromotion.Updatetime = item.Value<DateTime>("Updatetime");
                    // Customs is double-encoded: the field is a string that itself holds JSON. For
                    // example, the string {"1":"New"} becomes a dictionary mapping key 1 to "New",
                    // the same form Save and Update write.
                    watermarkPromotion.Customs = JsonConvert.DeserializeObject<Dictionary<int, string>>(item.Value<string>("Customs"));
                    watermarkPromotion.Discount = item.Value<int>("Discount");
                    list.Add(watermarkPromotion);
                }
            }
            return list;
        }

        /// <summary>
        /// Fetches the available layout styles. The plain fields name, id, count and imageUrl are
        /// copied for every entry. styleFilePath is itself a JSON string describing the Logo,
        /// Discount, Price and Customs elements, and it is parsed inside a try block so that a bad
        /// layout does not drop the style from the list.
        /// </summary>
        public List<MarketingWatermarkStyle> GetStyleList()
        {
            var result = WatermarkTemplateApiHelper.Post(GetStyleListUrl, "");
            List<MarketingWatermarkStyle> list = new List<MarketingWatermarkStyle>();
            JObject @object;
            if (WatermarkTemplateApiHelper.CheckIsSuccess(result, out @object))
            {
                var styles = @object["Data"].Value<JArray>();
                if (styles != null && styles.Any())
                {
                    foreach (var item in styles)
                    {
                        MarketingWatermarkStyle marketingWatermarkStyle = new MarketingWatermarkStyle();
                        // Keys in this reply are lower case, unlike the PascalCase keys that
                        // GetList reads.
                        marketingWatermarkStyle.Name = item.Value<string>("name");
                        marketingWatermarkStyle.Id = item.Value<int>("id");
                        marketingWatermarkStyle.Count = item.Value<int>("count");
                        try
                        {
                            var _styleFilePath = JObject.Parse(item.Value<string>("styleFilePath"));
                            MarketingStyle marketingStyle = new MarketingStyle();
                            marketingStyle.BackupImage = _styleFilePath.Value<string>("BackupImage");
                            // StyleFilePath is attached before the elements are converted. If a
                            // later step throws, the style keeps a MarketingStyle holding
                            // BackupImage and whatever elements were set before the failure. If
                            // parsing itself fails, StyleFilePath is never assigned.
                            marketingWatermarkStyle.StyleFilePath = marketingStyle;

                            // A missing Logo, Discount or Price object reaches ConvertType as
                            // null, and the resulting exception ends in the empty catch below.
                            marketingStyle.Logo = ConvertType(_styleFilePath.Value<JObject>("Logo"));
                            marketingStyle.Discount = ConvertType(_styleFilePath.Value<JObject>("Discount"));
                            marketingStyle.Price = ConvertType(_styleFilePath.Value<JObject>("Price"));
                            List<Marketing_Style> styleFilePathCustoms = new List<Marketing_Style>();
                            if (_styleFilePath.Value<JArray>("Customs") != null)
                            {
                                // Every Customs element must be a JSON object. Any other token
                                // fails the cast and is caught below, which leaves Customs unset.
                                foreach (JObject jObject in _styleFilePath.Value<JArray>("Customs"))
                                {
                                    styleFilePathCustoms.Add(ConvertType(jObject));
                                }
                            }
                            marketingStyle.Customs = styleFilePathCustoms;
                        }
                        catch (Exception)
                        {
                        }

                        marketingWatermarkStyle.ImageUrl = item.Value<string>("imageUrl");
                        list.Add(marketingWatermarkStyle);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Maps a layout element to a subclass by its Type value: 1 gives Logo, 2 Discount, 3 Price
        /// and 4 Custom. Any other value returns null. The element is written back to text and
        /// deserialized again so that Json.NET fills the chosen subclass's properties.
        /// </summary>
        private Marketing_Style ConvertType(JObject @object)
        {
            Marketing_Style marketing_Style = null;
            switch (@object.Value<int>("Type"))
            {
                case 1:
                    marketing_Style = JsonConvert.DeserializeObject<Marketing_StyleLogo>(@object.ToString());
                    break;
                case 2:
                    marketing_Style = JsonConvert.DeserializeObject<Marketing_StyleDiscount>(@object.ToString());
                    break;
                case 3:
                    marketing_Style = JsonConvert.DeserializeObject<Marketing_StylePrice>(@object.ToString());
                    break;
                case 4:
                    marketing_Style = JsonConvert.DeserializeObject<Marketing_StyleCustom>(@object.ToString());
                    break;
            }

            return marketing_Style;
        }

        /// <summary>
        /// Makes sure the logo lives in this account's OSS folder and returns the path to store. A
        /// blank LogoImg is returned unchanged. A path that already contains
        /// WatermarkTemplate/{AccountId} is only checked for existence in the bucket. Any other
        /// path is read (from the local file for a loopback URI, otherwise downloaded), named by
        /// the MD5 of its bytes plus the URL's extension, and uploaded unless that name already
        /// exists. Failures throw instead of returning a value.
        /// </summary>
        private string ImagesConvert(WatermarkPromotion watermark)
        {
            if (!string.IsNullOrWhiteSpace(watermark.LogoImg))
            {
                string ossdir = $"WatermarkTemplate/{AppContext.AccountId}";
                var bucket = JSON.GTA.Entity.OssBucketName.Watermark;
                if (!watermark.LogoImg.Contains(ossdir))
                {
                    byte[] img = null;
                    if (!string.IsNullOrWhiteSpace(watermark.LogoImg))
                    {
                        // LogoImg must be an absolute URI at this point; a relative path makes the
                        // Uri constructor throw.
                        var uri = new Uri(watermark.LogoImg);
                        if (uri.IsLoopback)
                        {
                            if (File.Exists(uri.LocalPath))
                            {
                                img = ApiHelper.ProcessImage(ImageUtility.DownloadImage(watermark.LogoImg));
                            }
                            else
                                throw new Exception("水印图片不存在");
                        }
                        else
                            using (WebClient MyWebClient = new WebClient())
                            {
                                img = MyWebClient.DownloadData(watermark.LogoImg); //把文件读到缓冲区
                            }
                    }
                    else
                        throw new Exception("图片路径为空");

                    string objectName = $"{ossdir}/" + ImageUtility.GetMD5HashFromFile(img);
                    var ext = Path.GetExtension(new Uri(watermark.LogoImg).AbsolutePath);
                    if (string.IsNullOrEmpty(ext))
                    {
                        ext = ".jpg";
                    }
                    var fileName = objectName + ext;

                    // The upload is skipped when the object already exists, so identical bytes are
                    // not sent twice. In both cases the object name is returned.
                    if (!ApiHelper.GetOssImgeExist(bucket, fileName))
                    {
                        if (ApiHelper.UploadFileByGtaProduct(img, fileName, bucket))
                        {
                            return fileName;
                        }
                        else
                            throw new Exception("图片上传失败");
                    }
                    else
                        return fileName;
                }
                else
                {
                    // A path already in the account folder that no longer exists in the bucket is
                    // rejected, so it is never saved.
                    if (!ApiHelper.GetOssImgeExist(bucket, watermark.LogoImg))
                    {
                        throw new Exception( "水印图片不存在");
                    }
                }
            }

            return watermark.LogoImg;
        }

        /// <summary>
        /// Asks the service to increase the usage count of the style with this id, and returns
        /// whether the reply was judged successful.
        /// </summary>
        public bool AddStyleCount(int id)
        {
            var result = WatermarkTemplateApiHelper.Post(AddStyleCountUrl + $"?id={id}", "");
            JObject @object;
            if (WatermarkTemplateApiHelper.CheckIsSuccess(result, out @object))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Creates a template. ImagesConvert runs first, so an image that cannot be read or
        /// uploaded throws out of Save instead of producing false, and nothing is posted.
        /// </summary>
        public bool Save(WatermarkPromotion watermarkPromotion)
        {
            //将图片做合规化处理为图片地址
            string logoimg = ImagesConvert(watermarkPromotion);

            // Customs is serialized separately into a string inside the payload, which is the
            // nested form GetList parses back.
            string data =
                JsonConvert.SerializeObject(
                    new
                    {
                        Id = watermarkPromotion.Id,
                        StyleId = watermarkPromotion.StyleId,
                        TempName = watermarkPromotion.TempName,
                        LogoTxt = watermarkPromotion.LogoTxt,
                        LogoImg = logoimg,
                        Discount = watermarkPromotion.Discount,
                        Customs = JsonConvert.SerializeObject(watermarkPromotion.Customs),
                        Createtime = watermarkPromotion.Createtime,
                        Updatetime = watermarkPromotion.Updatetime
                    });

            var result = WatermarkTemplateApiHelper.Post(SaveUrl, data, "POST");
            JObject @object;
            if (WatermarkTemplateApiHelper.CheckIsSuccess(result, out @object))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Uses the same payload and image handling as Save but posts to the Update endpoint; the
        /// service receives the template's Id in the body.
        /// </summary>
        public bool Update(WatermarkPromotion watermarkPromotion)
        {
            //将图片做合规化处理为图片地址
            string logoimg = ImagesConvert(watermarkPromotion);

            string data =
                JsonConvert.SerializeObject(
                    new
                    {
                        Id = watermarkPromotion.Id,
                        StyleId = watermarkPromotion.StyleId,
                        TempName = watermarkPromotion.TempName,
                        LogoTxt = watermarkPromotion.LogoTxt,
                        LogoImg = logoimg,
                        Discount = watermarkPromotion.Discount,
                        Customs = JsonConvert.SerializeObject(watermarkPromotion.Customs),
                        Createtime = watermarkPromotion.Createtime,
                        Updatetime = watermarkPromotion.Updatetime
                    });
            var result = WatermarkTemplateApiHelper.Post(UpdateUrl, data, "POST");
            JObject @object;
            if (WatermarkTemplateApiHelper.CheckIsSuccess(result, out @object))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Discount layout element holding a backup image and a Thickness value for the discount price.
    /// Its setters notify only when the value changes.
    /// </summary>
    public class Marketing_StyleDiscount : Marketing_Style
    {
        public Marketing_StyleDiscount()
            : base(Marketing_StyleType.Discount)
        {

        }

        private string _backupImage;
        public string BackupImage
        {
            get { return this._backupImage; }
            set
            {
                if (this._backupImage != value)
                {
                    _backupImage = value;
                    this.OnPropertyChanged("BackupImage");
                }
            }
        }

        private System.Windows.Thickness _discountPrice;

        public System.Windows.Thickness DiscountPrice
        {
            get { return this._discountPrice; }
            set
            {
                // Thickness is a struct, so this comparison is by value: assigning an equal
                // Thickness raises no notification.
                if (this._discountPrice != value)
                {
                    _discountPrice = value;
                    this.OnPropertyChanged("DiscountPrice");
                }
            }
        }
    }

    /// <summary>
    /// Logo layout element holding a backup image and a Thickness value for the logo text. Its
    /// setters notify only on change.
    /// </summary>
    public class Marketing_StyleLogo : Marketing_Style
    {
        public Marketing_StyleLogo()
            : base(Marketing_StyleType.Logo)
        {

        }

        private string _backupImage;
        public string BackupImage
        {
            get
            {
                return this._backupImage;
            }
            set
            {
                if (this._backupImage != value)
                {
                    _backupImage = value;
                    this.OnPropertyChanged("BackupImage");
                }
            }
        }

        private System.Windows.Thickness _logoText;

        public System.Windows.Thickness LogoText
        {
            get
            {
                return this._logoText;
            }
            set
            {

                if (this._logoText != value)
                {
                    _logoText = value;
                    this.OnPropertyChanged("LogoText");
                }
            }
        }
    }

    /// <summary>
    /// Price layout element whose Unit and Decimals are themselves Marketing_StyleCustom elements.
    /// </summary>
    public class Marketing_StylePrice : Marketing_Style
    {
        public Marketing_StylePrice()
            : base(Marketing_StyleType.Price)
        {

        }

        private Marketing_StyleCustom _unit;
        public Marketing_StyleCustom Unit
        {
            get
            {
                return this._unit;
            }
            set
            {
                if (this._unit != value)
                {
                    _unit = value;
                    this.OnPropertyChanged("Unit");
                }
            }
        }

        private Marketing_StyleCustom _decimals;

        public Marketing_StyleCustom Decimals
        {
            get
            {
                return this._decimals;
            }
            set
            {
                if (this._decimals != value)
                {
                    _decimals = value;
                    this.OnPropertyChanged("Decimals");
                }
            }
        }
    }
}
