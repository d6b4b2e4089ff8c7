/*
 * Carries one product as the editor works with it: the local record, the platform's online state
 * and review results, and the SKUs with their sales variants. GetMinPrice derives a price from the
 * SKUs, Clone copies the whole object, and IDataErrorInfo validation checks only the title.
 * Subject is the only property marked TranslateAble.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using JSON.GTA.TikTok.Entity.Enum;

namespace JSON.GTA.TikTok.Entity
{
    /// <summary>
    /// A product of the shop in full: local record, online state, SKUs and variants.
    /// </summary>
    public class TikTokProductInfo : NotifyPropertyBase, IDataErrorInfo, JSON.GTA.ComponentModel.ITranslate
    {
        /// <summary>
        /// Local id (Product.Id).
        /// </summary>
        public int Id { get; set; }

        public string OnlineId { get; set; }

        public string ProductIdentity { get; set; }

        [JSON.GTA.ComponentModel.TranslateAble]
        public string Subject { get; set; }

        public string Description { get; set; }

        public string Categoryid { get; set; }

        public string CategoryName { get; set; }

        public string Brandid { get; set; }

        public string BrandName { get; set; }

        /// <summary>
        /// The list image: the first image's address.
        /// </summary>
        public string Image { get; set; }

        public TikTokImageInfo[] Images { get; set; }

        public TikTokImageInfo Sizechart { get; set; }

        public TikTokVideo Video { get; set; }

        /// <summary>
        /// Nullable, so a product can be held with no warranty period chosen.
        /// </summary>
        public TikTokWarrantyPeriodEnum? Warrantyperiod { get; set; }

        public string Warrantypolicy { get; set; }

        /// <summary>
        /// The package sizes are nullable and may stay unset, while Packageweight is a plain
        /// decimal that reads 0 when it was never given.
        /// </summary>
        public int? Packagelength { get; set; }

        public int? Packagewidth { get; set; }

        public int? Packageheight { get; set; }

        public decimal Packageweight { get; set; }

        public string Packagedimensionunit { get; set; }

        public TikTokCertifications[] Certifications { get; set; }

        public bool Iscodopen { get; set; }

        public TikTokDeliveryService[] Deliveryservices { get; set; }

        /// <summary>
        /// The delivery choice of the editor: the shop's default services or the product's own.
        /// </summary>
        public string DeliveryservicesId { get; set; }

        public string Outerproductid { get; set; }

        public int[] Exemptionofidentifiercode { get; set; }

        public bool HasIdentityCode { get; set; }

        public TikTokOnlineStatus? OnlineStatus { get; set; }

        public DateTime? Onlinecreatetime { get; set; }

        public DateTime? OnlineUpdateTime { get; set; }

        public string[] GlobalSyncFailedReasons { get; set; }

        public string[] SaleRgions { get; set; }

        public TikTokQcReason[] QcReasons { get; set; }

        public TikTokAttribute[] Attributes { get; set; }

        public MarkCollection Marks { get; set; }

        public string ErrorMessage { get; set; }

        public ShopProductSource[] SourceList { get; set; }

        /// <summary>
        /// The source list as stored.
        /// </summary>
        public string Source { get; set; }

        public TikTokProductSku[] SkuInfo { get; set; }

        public ReadOnlyCollection<TikTokSaleVariant> SkuVariantInfo { get; set; }

        public string WarehouseId { get; set; }

        /// <summary>
        /// Unlike the online times, the local create and update times are not nullable, so an unset
        /// one reads DateTime.MinValue.
        /// </summary>
        public DateTime LocalCreateTime { get; set; }

        public DateTime LocalUpdateTime { get; set; }

        public TikTokLocalState LocalState { get; set; }

        /// <summary>
        /// The lowest SKU price, 0 without SKUs.
        /// </summary>
        public decimal GetMinPrice()
        {
            // Any() guards Min, which throws on an empty sequence. For example, SKU prices 12.5
            // and 9.9 give 9.9, while a null or empty SkuInfo gives 0.
            return SkuInfo != null && SkuInfo.Any() ? SkuInfo.Min(s => s.OriginalPrice) : 0;
        }

        /// <summary>
        /// A deep copy, through the product's JSON form.
        /// </summary>
        public TikTokProductInfo Clone()
        {
            return this.ToJsonData().ToJsonData<TikTokProductInfo>();
        }

        /// <summary>
        /// This is the whole-object message that IDataErrorInfo asks for, and GetError runs again
        /// on each read.
        /// </summary>
        public string Error => this.GetError();

        public string this[string columnName]
        {
            get
            {
                // Only Subject is validated. A null, empty or blank title returns the message;
                // every other column, and a filled title, returns null, which means no error.
                if (columnName == nameof(Subject) && string.IsNullOrWhiteSpace(Subject))
                    return "请输入产品标题";
                return null;
            }
        }
    }
}
