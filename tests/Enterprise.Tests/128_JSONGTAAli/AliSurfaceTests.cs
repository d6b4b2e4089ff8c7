/*
 * Tests two parts of the plug-in. The first builds a colour attribute with two values and three
 * captured SKUs, then checks how MatchAttributeValue and Error follow each change to
 * SelectProperty and to the matches. The second reads an HTML detail into mobile modules and
 * checks that a save and reload keeps them.
 */
using System.Collections.Generic;
using System.Linq;
using GTA.Collect.Model.CollectBox;
using JSON.GTA.Ali.BLL;
using JSON.GTA.Ali.CaptureData;
using JSON.GTA.Ali.Controls;
using JSON.GTA.Ali.Entity;
using JSON.GTA.Ali.Views.ProductDetailsNew;
using Xunit;

namespace Enterprise.Tests.Ali
{
    // The AliExpress plug-in surface as the Choice pages use it: capture matching and the PC detail read
    // into mobile modules.
    public class AliSurfaceTests
    {
        private static AliNames2 Names(string zh) => new AliNames2(new Dictionary<string, string> { { "zh", zh } });

        private static AliProductAttributeValue2 Value(long id, string zh) => new AliProductAttributeValue2(id, Names(zh));

        private static ProductProperty Captured(string name, string value, string image = null) => new ProductProperty { PropertyName = name, PropertyValueName = value, AttrValueImage = image };

        [Fact]
        public void Captured_SKU_properties_chosen_for_an_attribute_list_each_SKUs_values_matched_by_name()
        {
            var color = new AliProductAttribute2ForSku(14, Names("颜色"), AliProductAttributeShowTypes.ListBox, "STRING", false, true, true,
                new List<AliProductAttributeValue2> { Value(1, "Red"), Value(2, "Blue") }, 1, true, true, "color");
            var data = new MatchSkuPropertyData
            {
                SkuAttribute = color,
                CaptureSkuPricePro = new[]
                {
                    new SkuPriceProperty { SkuPropertyList = new[] { Captured("Color", "Red", "http://img/red.jpg"), Captured("Size", "S") } },
                    new SkuPriceProperty { SkuPropertyList = new[] { Captured("Color", "Red", "http://img/red.jpg"), Captured("Size", "M") } },
                    new SkuPriceProperty { SkuPropertyList = new[] { Captured("Color", "Green"), Captured("Size", "S") } }
                }
            };

            // With one selected property, the matches are its values in the order given: "Red"
            // then "Green".
            data.SelectProperty = new[] { Captured("Color", "Red,Green") };
            Assert.Equal(new[] { "Red", "Green" }, data.MatchAttributeValue.Select(v => v.CaptureAttributeValue));
            // "Red" is matched by name to the attribute value with Id 1.
            Assert.Equal(1, data.MatchAttributeValue[0].SelectAliAttributeValue.Id);
            // The image comes from a captured SKU that carries "Red".
            Assert.Equal("http://img/red.jpg", data.MatchAttributeValue[0].CustomImage.ImageUri);
            // The attribute has no value named "Green", so that match stays empty.
            Assert.Null(data.MatchAttributeValue[1].SelectAliAttributeValue);

            data.SelectProperty = new[] { Captured("Color", "Red,Green"), Captured("Size", "S,M") };
            // With two selected properties, the matches are the value pairs found in the captured
            // SKUs, in SKU order. "Green,M" is not among them because no SKU carries it.
            Assert.Equal(new[] { "Red,S", "Red,M", "Green,S" }, data.MatchAttributeValue.Select(v => v.CaptureAttributeValue));
            Assert.Equal("请为颜色选择属性值", data.Error);
            data.MatchAttributeValue[0].SelectAliAttributeValue = color.Values[0];
            // Matching only the first pair empties Error, even though "Green,S" stays unmatched.
            Assert.Equal(string.Empty, data.Error);

            data.MatchAttributeValue[0].CustomAttrValName = "红色";
            // A custom value name on a match changes Error to the custom-value message.
            Assert.Equal(MatchSkuPropertyData.CustomValueMessage, data.Error);
        }

        [Fact]
        public void A_PC_detail_is_read_into_text_and_image_modules_with_titles_split_off()
        {
            // The input has a paragraph split by a line break, two images (the second 20 wide), a
            // script and an encoded ampersand.
            var html = "<p>Soft cotton<br/>Machine wash</p><img src=\"http://img/1.jpg\"/><img src=\"http://img/2.jpg\" width=\"20\"/><script>var a;</script><p>Size &amp; fit</p>";

            var details = DetailHtmlAnalysis.GetMobileDetails(html, DetailExtractType.WebToMobile, 100, 0, true);
            var modules = DeTailLocale.mobileDescribeConvert(details, true);

            // Neither the script nor the 20-wide image gives a module.
            Assert.Equal(new[] { "Text", "Image", "Text" }, modules.Select(m => m.Type.ToString()));
            var first = (ProductDetailNewForText)modules[0];
            // The text before the line break becomes the title and the rest becomes the content.
            Assert.Equal("Soft cotton", first.ContentTitle);
            Assert.Equal("Machine wash", first.Content);
            Assert.Equal(new[] { "http://img/1.jpg" }, ((ProductDetailNewForImge)modules[1]).Images.Select(i => i.ImgUrl));
            // The entity is decoded in the title.
            Assert.Equal("Size & fit", ((ProductDetailNewForText)modules[2]).ContentTitle);

            // The modules are turned into a string and read back, and the text content survives.
            var saved = ProductDetailNew.CreateInstance(ProductDetailNew.ToConvertString(modules, true));
            Assert.Equal("Machine wash", ((ProductDetailNewForText)saved[0]).Content);
        }
    }
}
