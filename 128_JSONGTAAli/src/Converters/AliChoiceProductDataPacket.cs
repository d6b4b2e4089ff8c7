/*
 * Moves a shop's Choice products between shops or machines as one JSON file. Export looks up each
 * listed product locally and serializes the full records. Import parses the same array back and
 * saves each entry through the shop's ProductBLL.
 */
using System.IO;
using System.Linq;
using JSON.GTA.Choice.BLL;
using JSON.GTA.Choice.Entity;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using Newtonsoft.Json;

namespace JSON.GTA.Ali.Converters
{
    /// <summary>
    /// The Choice product data packet: export writes the selected products whole (JSON) to a file;
    /// import keeps the packet's products as new local products of the shop.
    /// </summary>
    public class AliChoiceProductDataPacket
    {
        public void Export(string packetFile, ChoiceProductSimply[] productList, OnlineShop currentShop)
        {
            var productBll = ProductBLL.CreateInstance(currentShop);
            // A listed product whose local id no longer resolves is skipped, so the file can hold
            // fewer products than were selected; when none resolve, an empty array is written.
            var products = productList.Select(item => productBll.QureyLocalProductById(item.ProLocalId)).Where(item => item != null).ToArray();
            File.WriteAllText(packetFile, JsonConvert.SerializeObject(products));
        }

        public void Import(string packetFile, OnlineShop currentShop)
        {
            ChoiceProductInfo[] products;
            try
            {
                products = JsonConvert.DeserializeObject<ChoiceProductInfo[]>(File.ReadAllText(packetFile));
            }
            catch (JsonException)
            {
                products = null;
            }
            // Text that is not valid JSON for this array type, or the literal null, leaves
            // products null and ends the import before anything is saved.
            if (products == null)
            {
                MessageBoxHelper.ShowMessage("暂不支持该数据包或数据文件正在使用！");
                return;
            }
            var productBll = ProductBLL.CreateInstance(currentShop);
            foreach (var product in products)
            {
                productBll.SaveAsProduct(product);
            }
        }
    }
}
