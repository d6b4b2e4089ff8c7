/*
 * Tests the capture module. A product link is captured through a local collect server on port
 * 18126 and the result is handed to an import delegate. The module also combines SKU property
 * values, saves detail templates, and maps captured properties and categories onto a target
 * platform. CollectServer answers the four routes a capture calls: sign-in, save, list and detail.
 * The save answer can be replaced so that a refusal can be tested.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GTA.Collect.Model.CollectBox;
using JSON.GTA.CaptureData;
using JSON.GTA.CaptureData.AIMapping;
using JSON.GTA.CaptureData.CaptureDelegate;
using JSON.GTA.CaptureData.Views;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using JSON.GTA.Entity.CaptureMapping;
using Xunit;

namespace Enterprise.Tests.CaptureData
{
    public class CaptureJobsTests
    {
        /// <summary>
        /// The same link appears as the captured URL and in the list and detail replies, so the
        /// captured product can be matched back to it.
        /// </summary>
        private const string OfferUrl = "https://detail.1688.com/offer/545618023704.html";

        /// <summary>The collect server: signs in, captures the link into the box, lists it and gives its detail.</summary>
        private static LocalServer CollectServer(string saveReply = "{\"IsSuccess\":true,\"Data\":true}")
        {
            return new LocalServer(18126, request =>
            {
                switch (request.Path)
                {
                    case "/Account/Login": return (200, "{\"IsSuccess\":true,\"Data\":{\"Token\":\"tok126\"}}");
                    case "/Collect/Save": return (200, saveReply);
                    case "/Collect/GetList": return (200, "{\"IsSuccess\":true,\"Data\":{\"TotalCount\":1,\"Data\":[{\"Id\":41,\"ProductTitle\":\"Cup\",\"ProductUrl\":\"" + OfferUrl + "\",\"Source\":3}]}}");
                    case "/Collect/GetById": return (200, "{\"IsSuccess\":true,\"Data\":{\"Id\":41,\"ProductTitle\":\"Cup\",\"Source\":3,\"ProductUrl\":\"" + OfferUrl
                        + "\",\"DetailJson\":\"{\\\"Subject\\\":\\\"Glass cup\\\",\\\"ProductPrice\\\":2.5,\\\"ProductImg\\\":[\\\"http://img/1.jpg\\\"]}\"}}");
                    default: return (404, "{}");
                }
            });
        }

        [Fact]
        public void CaptureByLink_HandsTheCapturedProductToThePartsDelegate()
        {
            var shop = new OnlineShop(5, ShopType.Shopyy, "shop5");
            var handed = new List<(CaptureProduct[] products, OnlineShop shop)>();
            // Records every call with its products and shop, so the test can check exactly what
            // was handed over.
            ImportProductToShop importDelegate = (products, currentShop, detailTemplates) => { handed.Add((products, currentShop)); return true; };
            using (var server = CollectServer())
            {
                // The trailing line break leaves an empty line, and the test expects exactly one
                // product, so the blank line yields nothing.
                var result = new CaptureViewModel(shop, importDelegate) { Urls = OfferUrl + "\r\n" }.Capture();

                Assert.True(result);
                var product = handed.Single().products.Single();
                Assert.Same(shop, handed[0].shop);
                Assert.Equal("Glass cup", product.Subject);
                // ProductLocalId is the list and detail id 41, not a number taken from the link.
                Assert.Equal(41, product.ProductLocalId);
                Assert.Equal(OfferUrl, product.CaptureUrl);
                Assert.Equal(GTA.Collect.Model.PlatFormType.CNAlibaba, product.CaptureUrlType);
                // The requests come in this order: sign-in, save, list, detail. The save carries
                // the sign-in token in the GtaToken header and the link in its body.
                Assert.Equal(new[] { "/Account/Login", "/Collect/Save", "/Collect/GetList", "/Collect/GetById" }, server.Requests.Select(r => r.Path).ToArray());
                Assert.Equal("tok126", server.Requests[1].Headers["GtaToken"]);
                Assert.Contains("\"Url\":\"" + OfferUrl + "\"", server.Requests[1].Body);
            }
        }

        [Fact]
        public void CaptureByLink_ServerRefusal_ReachesTheCallerAndNothingIsHanded()
        {
            var handed = 0;
            // This delegate type has an isDirectly flag. It counts calls, and a count still at 0
            // after the refusal proves nothing was handed on.
            ImportProduct importDelegate = (products, isDirectly, shop, detailTemplates) => { handed++; return true; };
            using (CollectServer("{\"IsSuccess\":false,\"ErrorMessage\":\"采集次数已用完\"}"))
            {
                var viewModel = new CaptureViewModel(new OnlineShop(5, ShopType.Shopyy, "shop5"), importDelegate) { Urls = OfferUrl };
                // The server's ErrorMessage reaches the caller as the message of a plain
                // Exception.
                Assert.Equal("采集次数已用完", Assert.Throws<Exception>(() => viewModel.Capture()).Message);
            }
            Assert.Equal(0, handed);
        }

        [Fact]
        public void SkuDimensions_CombineTheCapturedValues()
        {
            var colour = new ProductProperty { PropertyName = "颜色", PropertyValueName = "红,蓝" };
            var size = new ProductProperty { PropertyName = "尺码", PropertyValueName = "S,M,L" };

            // Two values by three give six combinations, with the first property varying slowest:
            // 红,S, then 红,M, and so on through 蓝,L.
            var dimension = CaptureBLL.ProductPropertyConvert(colour, size);

            Assert.Equal("颜色,尺码", dimension.Key);
            Assert.Equal(new[] { "红,S", "红,M", "红,L", "蓝,S", "蓝,M", "蓝,L" }, dimension.Value);
            // Conversion(2) gives the indexes of two values. Combining two such lists yields the
            // four index pairs in row order.
            Assert.Equal(new[] { new[] { 0, 0 }, new[] { 0, 1 }, new[] { 1, 0 }, new[] { 1, 1 } },
                CaptureBLL.AllCombinationsOf(new List<List<int>> { CaptureBLL.Conversion(2), CaptureBLL.Conversion(2) }).Select(c => c.ToArray()).ToArray());
        }

        [Fact]
        public void DetailTemplates_AreSavedUnderUniqueNamesAndDeleted()
        {
            // Removing the file first means the first save cannot clash with names saved by an
            // earlier run.
            File.Delete(TemplateViewModel.XmlFile);
            var added = new TemplateViewModel(true, null, null) { TemplateName = "Shoes", Header = "<p>head</p>", IsDefault = true };
            Assert.True(added.Save());
            var existing = new List<DetailTemplateEntity> { new DetailTemplateEntity { TemplateName = "Shoes", Guid = added.Guid } };

            // A new template whose name is already in the list is refused with an exception.
            Assert.Equal("模板名称已存在", Assert.Throws<Exception>(() => new TemplateViewModel(true, existing, null) { TemplateName = "Shoes" }.Save()).Message);
            // false opens the existing entry. Its header and default flag are read back from what
            // the first save wrote.
            var edited = new TemplateViewModel(false, existing, existing[0]);
            Assert.Equal("<p>head</p>", edited.Header);
            Assert.True(edited.IsDefault);
            Assert.True(edited.Delete());
            // A second delete of the same entry returns false because it is already gone.
            Assert.False(new TemplateViewModel(false, existing, existing[0]).Delete());
        }
    
        [Fact]
        public void SkuMapping_ChosenCapturedPropertyTakesTheTargetValuesOfTheSameName()
        {
            var colour = new ProductProperty { PropertyName = "Colour", PropertyValueName = "Red,Teal" };
            var red = new CaptureSkuMappingValue { TargeAttrValueId = 29, TargeAttrValueName = "red" };
            // The first mapping value is empty; only red carries a target id and name.
            var mapping = new CaptureSkuMapping { TargeAttrName = "Color", Values = new[] { new CaptureSkuMappingValue(), red } };

            // Colour is chosen by name from the two properties. Its values are matched by name
            // ignoring case: Red finds red (29), and Teal finds nothing.
            var data = new CaptureSkuMappingData(mapping, new[] { new ProductProperty { PropertyName = "Size", PropertyValueName = "S" }, colour }, "Colour");

            Assert.Same(colour, data.SelectProperty);
            Assert.Equal(new[] { "Red", "Teal" }, data.MatchAttributeValue.Select(v => v.Val));
            Assert.Same(red, data.MatchAttributeValue[0].Value);
            Assert.Null(data.MatchAttributeValue[1].Value);
        }

        [Fact]
        public void CaptureMapping_KeptPerSourceCategoryAndMatchedByName()
        {
            var product = new CaptureProduct { CaptureUrlType = GTA.Collect.Model.PlatFormType.CNAlibaba, CategoryId = 126,
                CagegoryProperty = new[] { new ProductProperty { PropertyName = "Material", PropertyValueName = "Glass" } } };
            var mapping = new MappingModel { SourceProductInfo = product, TargePlatFormType = GTA.Collect.Model.PlatFormType.Shopee,
                GetTargetProperties = id => new TargetPropertyInfo { AttrProperty = new List<CaptureAttrMapping> { new CaptureAttrMapping { TargeAttrName = "material", TargeAttrId = 7,
                    CaptureAttrValueMappings = new List<CaptureAttrValueMapping> { new CaptureAttrValueMapping { TargeAttrValueId = 70, TargeAttrValueName = "glass" } } } } } };

            // Fills the mapping for target category 900 from GetTargetProperties, matching
            // Material to material and Glass to glass despite the case difference.
            MappingManager.GetPropertyValueMap(mapping, new CategoryMapRecord { MapPlatformId = 900, MapCategoryName = "Cups" });
            MappingManager.SaveMapping(mapping);
            // A fresh model holding only the source product and target type finds the saved
            // mapping, with its category, attribute and value.
            var again = MappingManager.GetMapping(new MappingModel { SourceProductInfo = product, TargePlatFormType = GTA.Collect.Model.PlatFormType.Shopee });

            var attr = again.CaptureAttrMappings.Single();
            Assert.Equal(900, again.TargeCategoryId);
            Assert.Equal("Material", attr.SourceAttrName);
            Assert.Equal(70, attr.CaptureAttrValueMappings.Single().TargeAttrValueId);
            Assert.Equal("Glass", again.CaptureSourceAttr.Single().CaptureAttrValueMappings.Single().SourceAttrValueName);
        }
    }
}
