using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Entity;
using JSON.GTA.Lazada.BatchEdit.Model;
using JSON.GTA.Lazada.Entity;

namespace JSON.GTA.Lazada.BatchEdit.Processor
{
    /// <summary>The SKUs' state: "启用" enables them, "禁用" disables them (EnableModel applies it).</summary>
    public class StatusArgument : ProcessorConvert
    {
        public string Status { get; set; } = "启用";

        public string[] Statuses
        {
            get { return new[] { "启用", "禁用" }; }
        }

        public override string ToString()
        {
            return Status;
        }
    }

    /// <summary>Shared stock: "共享" shares the stock across sites, "不共享" does not (IsAutoAllocateStock applies it).</summary>
    public class StatusArgument1 : ProcessorConvert
    {
        public string Status { get; set; } = "共享";

        public string[] Statuses
        {
            get { return new[] { "共享", "不共享" }; }
        }

        public override string ToString()
        {
            return Status;
        }
    }

    /// <summary>Carries the SKU state chosen; the enable model sets it on every SKU.</summary>
    internal class EnableStatusProcessor : ProcessorBase<object, StatusArgument>
    {
        public override string Title
        {
            get { return "修改状态"; }
        }

        public override string DataTemplateKey
        {
            get { return "StatusArgument"; }
        }

        protected override StatusArgument GetArgumentDefault()
        {
            return new StatusArgument();
        }

        protected override object Process(object value, StatusArgument argument)
        {
            return value;
        }
    }

    /// <summary>Carries the shared-stock choice; the shared-stock model sets it on the product.</summary>
    internal class AutoAllocateStockStatusProcessor : ProcessorBase<object, StatusArgument1>
    {
        public override string Title
        {
            get { return "修改共享库存"; }
        }

        public override string DataTemplateKey
        {
            get { return "StatusArgument"; }
        }

        protected override StatusArgument1 GetArgumentDefault()
        {
            return new StatusArgument1();
        }

        protected override object Process(object value, StatusArgument1 argument)
        {
            return value;
        }
    }

    /// <summary>Sets the brand.</summary>
    internal class ProductBrandProcessor : ProcessorBase<string, string>
    {
        public override string Title
        {
            get { return "修改品牌"; }
        }

        public override string DataTemplateKey
        {
            get { return "ProductBrandProcessor"; }
        }

        protected override string GetArgumentDefault()
        {
            return string.Empty;
        }

        protected override string VerifyArgument(string argument)
        {
            return string.IsNullOrWhiteSpace(argument) ? "请输入品牌" : null;
        }

        protected override string Process(string value, string argument)
        {
            return argument;
        }
    }

    /// <summary>Moves the products to the category picked (the last id of its path).</summary>
    internal class AlterProductCategoryProcessor : ProcessorBase<long, long[]>
    {
        public AlterProductCategoryProcessor(OnlineShop currentShop)
        {
            CurrentShop = currentShop;
        }

        public OnlineShop CurrentShop { get; private set; }

        public override string Title
        {
            get { return "修改类目"; }
        }

        public override string DataTemplateKey
        {
            get { return "AlterProductCategoryProcessor"; }
        }

        protected override long[] GetArgumentDefault()
        {
            return new long[0];
        }

        protected override string VerifyArgument(long[] argument)
        {
            return argument == null || argument.Length == 0 ? "请选择类目" : null;
        }

        protected override long Process(long value, long[] argument)
        {
            return argument.Last();
        }
    }

    /// <summary>Sets the start or end of the special price.</summary>
    internal class AlterSaleTimeProcessor : ProcessorBase<DateTime?, DateTime?>
    {
        public override string Title
        {
            get { return "修改时间"; }
        }

        public override string DataTemplateKey
        {
            get { return "AlterSaleTimeProcessor"; }
        }

        protected override DateTime? GetArgumentDefault()
        {
            return DateTime.Now;
        }

        protected override DateTime? Process(DateTime? value, DateTime? argument)
        {
            return argument;
        }
    }

    /// <summary>
    /// Attribute values for the products of one category: the attributes given replace those of the same name.
    /// </summary>
    public class ProductAttributeArgument : ProcessorConvert, ISelectedCategoryIdArgument
    {
        public ProductAttributeArgument(OnlineShop currentShop)
        {
            CurrentShop = currentShop;
        }

        [Newtonsoft.Json.JsonIgnore]
        public OnlineShop CurrentShop { get; private set; }

        public long? SelectedCategoryId { get; set; }

        public List<LazadaAttribute> Attributes { get; set; } = new List<LazadaAttribute>();

        public override string ToString()
        {
            return string.Join("；", Attributes.Select(a => a.AttrName + "=" + a.AttrValue));
        }
    }

    /// <summary>Sets the given attributes on the products of the category chosen.</summary>
    internal class AlterProductPropertiesProcessor : ProcessorBase<PropertiesInfo, ProductAttributeArgument>
    {
        private readonly OnlineShop _currentShop;

        public AlterProductPropertiesProcessor(OnlineShop currentShop)
        {
            _currentShop = currentShop;
        }

        public override string Title
        {
            get { return "修改属性"; }
        }

        public override string DataTemplateKey
        {
            get { return "ProductAttributeArgument"; }
        }

        protected override ProductAttributeArgument GetArgumentDefault()
        {
            return new ProductAttributeArgument(_currentShop);
        }

        protected override string VerifyArgument(ProductAttributeArgument argument)
        {
            return argument.SelectedCategoryId == null ? "请选择类目" : null;
        }

        protected override PropertiesInfo Process(PropertiesInfo value, ProductAttributeArgument argument)
        {
            if (value.CategoryId != argument.SelectedCategoryId)
                return value;
            var names = argument.Attributes.Select(a => a.AttrName).ToList();
            value.ProductProperties = (value.ProductProperties ?? new LazadaAttribute[0]).Where(a => !names.Contains(a.AttrName))
                .Concat(argument.Attributes.Select(a => new LazadaAttribute { Label = a.Label, AttrName = a.AttrName, AttrValue = a.AttrValue })).ToArray();
            return value;
        }
    }

    /// <summary>Clears the named attributes of the products of the category chosen.</summary>
    internal class EmptyProductPropertiesProcessor : ProcessorBase<PropertiesInfo, ProductAttributeArgument>
    {
        private readonly OnlineShop _currentShop;

        public EmptyProductPropertiesProcessor(OnlineShop currentShop)
        {
            _currentShop = currentShop;
        }

        public override string Title
        {
            get { return "清空属性"; }
        }

        public override string DataTemplateKey
        {
            get { return "ProductAttributeArgument"; }
        }

        protected override ProductAttributeArgument GetArgumentDefault()
        {
            return new ProductAttributeArgument(_currentShop);
        }

        protected override PropertiesInfo Process(PropertiesInfo value, ProductAttributeArgument argument)
        {
            if (value.CategoryId != argument.SelectedCategoryId || value.ProductProperties == null)
                return value;
            var names = argument.Attributes.Select(a => a.AttrName).ToList();
            value.ProductProperties = value.ProductProperties.Where(a => !names.Contains(a.AttrName)).ToArray();
            return value;
        }
    }

    /// <summary>
    /// A SKU to add or remove: its sales attribute and value, seller SKU, price and stock.
    /// </summary>
    public class SkuInfo : ProcessorConvert
    {
        public SkuInfo(OnlineShop currentShop, string title)
        {
            CurrentShop = currentShop;
            Title = title;
        }

        [Newtonsoft.Json.JsonIgnore]
        public OnlineShop CurrentShop { get; private set; }

        public string Title { get; set; }

        public string AttrName { get; set; }

        public string AttrValue { get; set; }

        public string SellerSku { get; set; }

        public double Price { get; set; }

        public long Quantity { get; set; }

        public override string ToString()
        {
            return string.Format("{0}={1} {2}", AttrName, AttrValue, SellerSku);
        }
    }

    /// <summary>
    /// "Add" adds a SKU (package sizes taken from the first SKU) unless its seller SKU is there; "delete"
    /// removes the SKUs with the attribute value (or the seller SKU) given. Online products keep their SKUs.
    /// </summary>
    internal class AddLazadaSkuPrice : ProcessorBase<SkuPropertyInfo, SkuInfo>
    {
        private readonly OnlineShop _currentShop;
        private readonly string _type;

        public AddLazadaSkuPrice(OnlineShop currentShop, string type)
        {
            _currentShop = currentShop;
            _type = type;
        }

        public override string Title
        {
            get { return _type == "Add" ? "添加规格" : "删除规格"; }
        }

        public override string DataTemplateKey
        {
            get { return "SkuInfo"; }
        }

        protected override SkuInfo GetArgumentDefault()
        {
            return new SkuInfo(_currentShop, Title);
        }

        protected override string VerifyArgument(SkuInfo argument)
        {
            if (_type == "Add" && (string.IsNullOrWhiteSpace(argument.SellerSku) || argument.Price <= 0))
                return "请输入SKU编码和价格";
            return string.IsNullOrWhiteSpace(argument.AttrValue) && string.IsNullOrWhiteSpace(argument.SellerSku) ? "请输入规格值或SKU编码" : null;
        }

        protected override SkuPropertyInfo Process(SkuPropertyInfo value, SkuInfo argument)
        {
            if (value.IsOnlinePro)
                return value;
            var skus = (value.SkuPrices ?? new List<LazadaSkuPrice>().AsReadOnly()).ToList();
            if (_type == "Add")
            {
                if (skus.Any(s => s.SellerSku == argument.SellerSku))
                    return value;
                var first = skus.FirstOrDefault();
                skus.Add(new LazadaSkuPrice
                {
                    SellerSku = argument.SellerSku,
                    Price = argument.Price,
                    Quantity = argument.Quantity,
                    Status = true,
                    ProductWeight = first?.ProductWeight ?? 0,
                    ProductLength = first?.ProductLength ?? 0,
                    ProductWidth = first?.ProductWidth ?? 0,
                    ProductHeight = first?.ProductHeight ?? 0,
                    SkuAttributes = string.IsNullOrWhiteSpace(argument.AttrName) ? null
                        : new List<LazadaAttribute> { new LazadaAttribute { Label = argument.AttrName, AttrName = argument.AttrName, AttrValue = argument.AttrValue } }.AsReadOnly(),
                });
            }
            else
            {
                skus.RemoveAll(s => s.SellerSku == argument.SellerSku && !string.IsNullOrWhiteSpace(argument.SellerSku)
                    || !string.IsNullOrWhiteSpace(argument.AttrValue) && s.SkuAttributes != null && s.SkuAttributes.Any(a => a.AttrValue == argument.AttrValue && (string.IsNullOrWhiteSpace(argument.AttrName) || a.AttrName == argument.AttrName)));
            }
            value.SkuPrices = skus.AsReadOnly();
            return value;
        }
    }
}
