/*
 * Drives the Lazada plug-in's batch edit, Excel import, packet check and SKU code generation
 * directly. Internal types are reached by reflection through the assembly that holds
 * BatchEditHelper. A field model is built by type name, a processor is picked by its title and its
 * argument filled in. The edit then runs on products either through an ActionItem or by calling
 * the processor on a dictionary of product id to image links. Tests that need a current shop or a
 * template file set these up and restore or delete them in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Reflection;
using System.Linq;
using JSON.GTA;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using JSON.GTA.Lazada.BatchEdit;
using JSON.GTA.Lazada.BatchEdit.Model;
using JSON.GTA.Lazada.Entity;
using NPOI.HSSF.UserModel;
using Xunit;

namespace Enterprise.Tests.LazadaPlugin
{
    /// <summary>
    /// The Lazada plug-in's batch edit as the batch edit window hands it on: each edit an ActionItem of a
    /// field model, its chosen processor and argument, run on the product.
    /// </summary>
    public class LazadaPluginTests
    {
        /// <summary>
        /// Looks up the model type by its short name in the plug-in's model namespace. Activator
        /// then picks the constructor that matches the given arguments. A misspelt name makes
        /// GetType return null, so CreateInstance throws.
        /// </summary>
        private static IModel Model(string name, params object[] arguments)
        {
            return (IModel)Activator.CreateInstance(typeof(BatchEditHelper).Assembly.GetType("JSON.GTA.Lazada.BatchEdit.Model." + name), arguments);
        }

        /// <summary>
        /// Selects the processor whose Title matches, then hands its argument object to the caller
        /// to fill in by cast or by reflection. The ActionItem is built only after the argument is
        /// set.
        /// </summary>
        private static ActionItem Edit(IModel model, string processorTitle, Action<object> setArgument)
        {
            model.SelectedProcessorIndex = Array.FindIndex(model.Processors, p => p.Title == processorTitle);
            setArgument(model.GetSelectedProcessor().GetArgument());
            return new ActionItem(model);
        }

        [Fact]
        public void BatchEdit_MainPictureAndBrand_AreAppliedToTheProduct()
        {
            var shop = new OnlineShop(1, ShopType.Lazada, "MY_1") { ShopSite = ShopSite.MY };
            var product = new LazadaProduct
            {
                ProductIdentity = "p1",
                Brand = "Old",
                Images = Enumerable.Range(1, 8).Select(i => new LazadaProImage("https://img/" + i + ".jpg")).ToArray(),
            };
            // The argument is filled from JSON with the new picture's Uri and a Postion of 2, the
            // property name as the argument type spells it.
            var picture = Edit(Model("MainImageModel", shop), "添加主图", a => ((ProcessorConvert)a).DeserializeObject("{\"Uri\":\"https://img/new.jpg\",\"Postion\":2}"));
            // The brand model is used without Edit: its first processor takes the brand string as
            // its argument directly.
            var brand = Model("ProductBrand");
            brand.SelectedProcessorIndex = 0;
            brand.GetSelectedProcessor().SetArgument("No Brand");

            picture.Process(product);
            new ActionItem(brand).Process(product);

            Assert.Equal("No Brand", product.Brand);
            // Eight images go in and eight come out. Inserting at position 2 gives 1, new, 2 and
            // so on, which pushes 8.jpg off the end.
            Assert.Equal(8, product.Images.Length);
            Assert.Equal(new[] { "https://img/1.jpg", "https://img/new.jpg", "https://img/2.jpg" }, product.Images.Take(3).Select(i => i.ImageUri));
            Assert.DoesNotContain(product.Images, i => i.ImageUri == "https://img/8.jpg");
        }

        [Fact]
        public void BatchEdit_FindAndReplaceVideo_ChangesOnlyProductsWithThePickedLink()
        {
            var shop = new OnlineShop(1, ShopType.Lazada, "MY_1") { ShopSite = ShopSite.MY };
            var picked = new LazadaProduct { ProductIdentity = "p1", VideoUrl = "https://v/a.mp4", ThumbnailUrl = "https://v/a.jpg" };
            var other = new LazadaProduct { ProductIdentity = "p2", VideoUrl = "https://v/b.mp4", ThumbnailUrl = "https://v/b.jpg" };
            // The video model takes the products in their simplified form.
            var products = new[] { picked, other }.Select(LazadaProductSimply.ProductConverSimply).ToArray();
            var edit = Edit(Model("VideoModel", shop, products), "查找替换", a =>
            {
                // ItemType holds the link to look for; VideoUrl and ThumbnailUrl hold the
                // replacement pair. Reflection sets them because the argument's type is not
                // referenced here.
                a.GetType().GetProperty("ItemType").SetValue(a, "https://v/a.mp4");
                a.GetType().GetProperty("VideoUrl").SetValue(a, "https://v/c.mp4");
                a.GetType().GetProperty("ThumbnailUrl").SetValue(a, "https://v/c.jpg");
            });

            // The same edit runs on both products, and only the one whose video matches ItemType
            // changes.
            edit.Process(picked);
            edit.Process(other);

            Assert.Equal(new[] { "https://v/c.mp4", "https://v/c.jpg" }, new[] { picked.VideoUrl, picked.ThumbnailUrl });
            Assert.Equal(new[] { "https://v/b.mp4", "https://v/b.jpg" }, new[] { other.VideoUrl, other.ThumbnailUrl });
        }

        [Fact]
        public void MainImages_RemoveExtraImages_KeepsEveryProductOfTheValue()
        {
            // Here the processor is called directly. Process takes product id to image links and
            // returns a dictionary of the same shape.
            var processor = Model("MainImageModel", new OnlineShop(1, ShopType.Lazada, "MY_1")).Processors.First(p => p.Title == "移除多余图片");
            var argument = processor.GetArgument();
            // Postion 2 on three images keeps 1.jpg and 2.jpg. Both products share one array, and
            // both must come back trimmed.
            argument.GetType().GetProperty("Postion").SetValue(argument, 2);
            var images = new[] { "https://img/1.jpg", "https://img/2.jpg", "https://img/3.jpg" };

            var result = (Dictionary<string, string[]>)processor.Process(new Dictionary<string, string[]> { { "p1", images }, { "p2", images } }, argument);

            Assert.Equal(new[] { "p1", "p2" }, result.Keys);
            Assert.All(result.Values, v => Assert.Equal(images.Take(2), v));
        }

        [Fact]
        public void MainImages_RemoveImageAtPosition_RemovesThatOneWhenItsLinkRepeats()
        {
            var processor = Model("MainImageModel", new OnlineShop(1, ShopType.Lazada, "MY_1")).Processors.First(p => p.Title == "移除指定图片");
            var argument = processor.GetArgument();
            // Postion 3 removes the third entry even though its link repeats the first one, so [1,
            // 2, 1] becomes [1, 2]: removal goes by place, not by link.
            argument.GetType().GetProperty("Postion").SetValue(argument, 3);

            var result = (Dictionary<string, string[]>)processor.Process(new Dictionary<string, string[]> { { "p1", new[] { "https://img/1.jpg", "https://img/2.jpg", "https://img/1.jpg" } } }, argument);

            Assert.Equal(new[] { "https://img/1.jpg", "https://img/2.jpg" }, result["p1"]);
        }

        [Fact]
        public void SkuImages_RemoveImageAtPosition_CountsTheSkusImagesNotTheSkus()
        {
            var sku = new LazadaSkuPrice
            {
                SkuAttributes = new ReadOnlyCollection<LazadaAttribute>(new[] { new LazadaAttribute { AttrName = "color_family", Label = "Color", AttrValue = "Red" } }),
                ImageUrls = new[] { "https://img/1.jpg", "https://img/2.jpg", "https://img/3.jpg" }.Select(u => new LazadaProImage(u)).ToArray(),
            };
            var product = new LazadaProduct { ProductIdentity = "p1", SkuPrices = new ReadOnlyCollection<LazadaSkuPrice>(new[] { sku }) };
            var edit = Edit(Model("SkuImageModel", new OnlineShop(1, ShopType.Lazada, "MY_1")), "移除指定图片", a =>
            {
                // SelectColor picks SKUs by their color_family value. Postion 2 counts that SKU's
                // images, so 2.jpg goes; there is only one SKU, so counting SKUs would find
                // nothing at position 2.
                a.GetType().GetProperty("SelectColor").SetValue(a, "Red");
                a.GetType().GetProperty("Postion").SetValue(a, 2);
            });

            edit.Process(product);

            Assert.Equal(new[] { "https://img/1.jpg", "https://img/3.jpg" }, product.SkuPrices[0].ImageUrls.Select(i => i.ImageUri));
        }

        [Fact]
        public void ExcelImport_ReadsRowsAfterABlankRow()
        {
            // DataPacketHelper is reached by reflection, and the true flag lets Activator use a
            // non-public constructor.
            var helperType = typeof(BatchEditHelper).Assembly.GetType("JSON.GTA.Lazada.DataPacketHelper");
            var helper = Activator.CreateInstance(helperType, true);
            // Row 0 gets the helper's own header names in its own order, so the import finds every
            // column it expects.
            var heads = (List<string>)helperType.GetMethod("GetExcelHead").Invoke(helper, null);
            var workbook = new HSSFWorkbook();
            var sheet = workbook.CreateSheet("products");
            var header = sheet.CreateRow(0);
            for (int i = 0; i < heads.Count; i++)
                header.CreateCell(i).SetCellValue(heads[i]);
            // Rows 1 and 3 are created but row 2 is not, which leaves a gap between the two
            // products. Each value sits under the header at index 1, and the assertion reads that
            // column by name.
            sheet.CreateRow(1).CreateCell(1).SetCellValue("Mug");
            sheet.CreateRow(3).CreateCell(1).SetCellValue("Cup");

            var table = (DataTable)helperType.GetMethod("GenerateDataFromExcel").Invoke(helper, new object[] { workbook });

            // Both rows come back, so the missing row does not end the read.
            Assert.Equal(new[] { "Mug", "Cup" }, table.Rows.Cast<DataRow>().Select(r => r["商品名称"] as string));
        }

        [Fact]
        public void PacketCheck_FileThatIsNotAPacket_IsRefused()
        {
            // The file has an .xls extension but holds plain text; the finally block deletes it.
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xls");
            File.WriteAllText(file, "not a packet");
            try
            {
                var packetType = typeof(BatchEditHelper).Assembly.GetType("JSON.GTA.Lazada.DataPacket.LazadaProductDataPacket");
                var packet = Activator.CreateInstance(packetType, true);
                // The check is a non-public instance method, so it is found with explicit binding
                // flags and invoked on an instance built through its non-public constructor.
                var check = packetType.GetMethod("ValidatePacketIsProductPacket", BindingFlags.Instance | BindingFlags.NonPublic);

                Assert.False((bool)check.Invoke(packet, new object[] { file }));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void GenerateSku_GivesCodesToOfflineSkusAndLeavesOnlineOnes()
        {
            // The template file lives under the shop's database path. Its folder is created and
            // any old file deleted, so generation starts with no saved template.
            var shop = new OnlineShop(240240, ShopType.Lazada, "MY_1") { ShopSite = ShopSite.MY };
            var template = shop.GetShopDBPath(true) + "MerchantCodeTemplate.txt";
            Directory.CreateDirectory(Path.GetDirectoryName(template));
            File.Delete(template);
            // CurrentShop is shared state. The previous value is kept here and put back in the
            // finally block.
            var before = JSON.GTA.AppContext.CurrentShop;
            JSON.GTA.AppContext.CurrentShop = shop;
            try
            {
                // Each SKU starts with the code "OLD-" plus its colour and carries one
                // color_family attribute.
                Func<string, bool, LazadaSkuPrice> sku = (color, online) => new LazadaSkuPrice
                {
                    SellerSku = "OLD-" + color,
                    IsOnlinePro = online,
                    SkuAttributes = new ReadOnlyCollection<LazadaAttribute>(new[] { new LazadaAttribute { AttrName = "color_family", Label = "Color", AttrValue = color } }),
                };
                var skus = new[] { sku("Red", false), sku("Blue", true) };
                var viewModel = Activator.CreateInstance(typeof(BatchEditHelper).Assembly.GetType("JSON.GTA.Lazada.Views.GenerateSkuViewModel"), new ReadOnlyCollection<LazadaSkuPrice>(skus));

                viewModel.GetType().GetMethod("OK").Invoke(viewModel, null);

                // With no template file, the offline Red SKU's new code is its colour value alone,
                // while the online Blue SKU keeps OLD-Blue.
                Assert.Equal(new[] { "Red", "OLD-Blue" }, skus.Select(s => s.SellerSku));
            }
            finally
            {
                JSON.GTA.AppContext.CurrentShop = before;
                File.Delete(template);
            }
        }
    }
}
