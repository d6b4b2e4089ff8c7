/*
 * Moves products between shops through a packet file. Export always writes the product packet
 * form: each selected product is read again in full from the local store, and the array is written
 * as JSON. Import tries the packet kinds in a fixed order and hands the file to the first whose
 * CanImprot accepts it. If no kind accepts it, a message is shown and nothing is imported. The
 * product packet parses the file twice, once to test it and once to import it.
 */
using System.IO;
using System.Linq;
using JSON.GTA.Arise.BLL;
using JSON.GTA.Arise.Entity;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Tasks;
using Newtonsoft.Json;

namespace JSON.GTA.Arise.DataPacket
{
    /// <summary>
    /// A product data packet: export writes the selected products whole to a file; import asks each
    /// packet kind in turn whether it can read the file (the product packet, then the Excel update).
    /// </summary>
    public abstract class ProductDataPacket
    {
        public static void Export(string packetFile, AriseProductSimply[] productList, OnlineShop currentShop)
        {
            // A null task is passed, so the export runs on the caller's thread; the product
            // packet's Export does not use the task anyway.
            new AriseProductDataPacket().Export(packetFile, productList, currentShop, null);
        }

        public static void Import(string packetFile, OnlineShop currentShop)
        {
            // Order matters here. Any file that parses as an AriseProduct array is taken by the
            // product packet and never reaches the Excel update.
            foreach (ProductDataPacket dataPacket in new ProductDataPacket[] { new AriseProductDataPacket(), new UpdateProductExcelDataPacket() })
            {
                if (dataPacket.CanImprot(packetFile))
                {
                    dataPacket.Import(packetFile, currentShop, null);
                    // Stopping at the first kind that accepts the file means only one kind ever
                    // imports it.
                    return;
                }
            }
            // The product packet's test catches every read or parse error. So a locked file fails
            // the test as well, and the message covers both cases.
            MessageBoxHelper.ShowMessage("暂不支持该数据包或数据文件正在使用！");
        }

        protected abstract void Export(string savePath, AriseProductSimply[] productList, OnlineShop currentShop, GTATask task);

        protected abstract void Import(string packetFile, OnlineShop currentShop, GTATask task);

        protected abstract bool CanImprot(string packetFile);
    }

    /// <summary>
    /// The product packet: the products as JSON; imported ones are saved as new local products.
    /// </summary>
    internal class AriseProductDataPacket : ProductDataPacket
    {
        protected override void Export(string savePath, AriseProductSimply[] productList, OnlineShop currentShop, GTATask task)
        {
            var productBll = ProductBLL.CreateInstance(currentShop);
            // Ids whose local product is no longer stored give null and are dropped. The file can
            // therefore hold fewer products than were selected, and an empty selection writes
            // "[]".
            var products = productList.Select(item => productBll.QureyLocalProductById(item.ProLocalId)).Where(item => item != null).ToArray();
            File.WriteAllText(savePath, JsonConvert.SerializeObject(products));
        }

        protected override bool CanImprot(string packetFile)
        {
            // A file whose whole text is the JSON literal null also deserializes to null, so it is
            // refused as well.
            return Read(packetFile) != null;
        }

        protected override void Import(string packetFile, OnlineShop currentShop, GTATask task)
        {
            var productBll = ProductBLL.CreateInstance(currentShop);
            // The file is read and parsed again here rather than reusing the result of CanImprot.
            foreach (var product in Read(packetFile))
            {
                productBll.SaveAsProduct(product);
            }
        }

        private static AriseProduct[] Read(string packetFile)
        {
            try
            {
                return JsonConvert.DeserializeObject<AriseProduct[]>(File.ReadAllText(packetFile));
            }
            catch
            {
                return null;
            }
        }
    }
}
