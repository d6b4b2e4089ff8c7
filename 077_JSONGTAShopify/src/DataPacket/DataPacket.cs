using JSON.GTA.Entity;
using JSON.GTA.Shopify.Entity;
using JSON.GTA.Tasks;

namespace JSON.GTA.Shopify.DataPacket
{
    /// <summary>
    /// A product data packet: exported from selected products, imported when the packet format can read the file.
    /// </summary>
    public abstract class DataPacket
    {
        /// <summary>
        /// Export always writes the ProductDataPacket format and runs with no task attached.
        /// </summary>
        public static void Export(string packetFile, ShopifyProductSimply[] productList, OnlineShop currentShop)
        {
            new ProductDataPacket().Export(packetFile, productList, currentShop, null);
        }

        /// <summary>
        /// A file that ProductDataPacket cannot read only gets a message; nothing is imported.
        /// </summary>
        public static void Import(string packetFile, OnlineShop currentShop)
        {
            DataPacket dataPacket = new ProductDataPacket();
            if (dataPacket.CanImprot(packetFile))
                dataPacket.Import(packetFile, currentShop, null);
            else
                UserInterfaceFactory.Message.ShowMessage("暂不支持该数据包或数据文件正在使用！");
        }

        protected abstract void Export(string savePath, ShopifyProductSimply[] productList, OnlineShop currentShop, GTATask task);

        protected abstract void Import(string packetFile, OnlineShop currentShop, GTATask task);

        protected abstract bool CanImprot(string packetFile);
    }
}
