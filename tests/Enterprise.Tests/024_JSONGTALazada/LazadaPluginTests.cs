using System;
using System.Linq;
using JSON.GTA;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using JSON.GTA.Lazada.BatchEdit;
using JSON.GTA.Lazada.BatchEdit.Model;
using JSON.GTA.Lazada.Entity;
using Xunit;

namespace Enterprise.Tests.LazadaPlugin
{
    /// <summary>
    /// The Lazada plug-in's batch edit as the batch edit window hands it on: each edit an ActionItem of a
    /// field model, its chosen processor and argument, run on the product.
    /// </summary>
    public class LazadaPluginTests
    {
        private static IModel Model(string name, params object[] arguments)
        {
            return (IModel)Activator.CreateInstance(typeof(BatchEditHelper).Assembly.GetType("JSON.GTA.Lazada.BatchEdit.Model." + name), arguments);
        }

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
            var picture = Edit(Model("MainImageModel", shop), "添加主图", a => ((ProcessorConvert)a).DeserializeObject("{\"Uri\":\"https://img/new.jpg\",\"Postion\":2}"));
            var brand = Model("ProductBrand");
            brand.SelectedProcessorIndex = 0;
            brand.GetSelectedProcessor().SetArgument("No Brand");

            picture.Process(product);
            new ActionItem(brand).Process(product);

            Assert.Equal("No Brand", product.Brand);
            Assert.Equal(8, product.Images.Length);
            Assert.Equal(new[] { "https://img/1.jpg", "https://img/new.jpg", "https://img/2.jpg" }, product.Images.Take(3).Select(i => i.ImageUri));
            Assert.DoesNotContain(product.Images, i => i.ImageUri == "https://img/8.jpg");
        }
    }
}
