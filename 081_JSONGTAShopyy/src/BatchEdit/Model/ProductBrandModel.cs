using System;
using System.Collections.Generic;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Entity;
using JSON.GTA.Shopyy.BLL;
using JSON.GTA.Shopyy.Entity;
#if WPF
namespace JSON.GTA.Shopyy.BatchEdit.Model
#else
namespace GTA.Collect.BatchEdit.Model
#endif
{
    class ProductBrandModel : ComboModelBase<ShopyyBrand>
    {
        private readonly OnlineShop _currentShop;
        private readonly ProductBrandBLL brandBll;
        public ProductBrandModel(OnlineShop currentShop)
        {
            _currentShop = currentShop;
            brandBll = ProductBrandBLL.EnsureInstance(currentShop);
        }
        public override string Title
        {
            get { return "产品品牌"; }
        }

        protected override Func<ShopyyBrand, ShopyyBrand, bool> CreateCompareMethod()
        {
            return (obj1, obj2) =>
            {
                return object.ReferenceEquals(obj1, obj2);
            };
        }
        protected override Func<IEnumerable<ShopyyBrand>> CreateReadItemsMethod()
        {
            return () =>
            {
                return brandBll.Datas;
            };
        }
        protected override Func<IEnumerable<ShopyyBrand>> CreateRefreshItemsMethod()
        {
            return () =>
            {
                return brandBll.Datas;
            };
        }
        protected override ShopyyBrand GetValue(Entity.ShopyyProduct product)
        {
            return null;
        }
        protected override void SetValue(ref Entity.ShopyyProduct product, ShopyyBrand value)
        {
            product.BrandId = value.Id;
        }
    }
}
