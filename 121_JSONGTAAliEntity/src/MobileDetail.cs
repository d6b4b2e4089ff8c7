using System.Collections.Generic;

namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A product's mobile detail: its modules as the platform gives them.
    /// </summary>
    public class MobileDetail
    {
        public static MobileDetail CreateInstance(string json)
        {
            return string.IsNullOrWhiteSpace(json) ? null : new MobileDetail { Modules = ProductDetailNew.CreateInstance(json) };
        }

        public static string ConvertTo(MobileDetail mobileDetail)
        {
            return mobileDetail == null ? null : ProductDetailNew.ToConvertString(mobileDetail.Modules, false);
        }

        public List<ProductDetailNew> Modules { get; set; }
    }
}
