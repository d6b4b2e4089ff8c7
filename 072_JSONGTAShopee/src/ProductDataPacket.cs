/*
 * Abstract entry point for product data packets. Static Export always uses
 * ShopeeProductDataPacket. Static Import asks ShopeeProductDataPacket and then
 * UpdateProductExcelDataPacket whether each can read the file, and hands the file to the first
 * that can. If neither can, it shows a message saying the packet is unsupported or the file is in
 * use. Both entry points pass a null task.
 */
namespace JSON.GTA.Shopee
{
    using JSON.GTA.Entity;
    using JSON.GTA.Shopee.DataPacket;
    using JSON.GTA.Shopee.Entity;
    using JSON.GTA.Tasks;

    public abstract class ProductDataPacket
    {
        public static void Export(string packetFile, ShopeeProductSimply[] productList, OnlineShop currentShop)
        {
            ProductDataPacket dataPacket = new ShopeeProductDataPacket();
            dataPacket.Export(packetFile, productList, currentShop, null);
        }

        protected abstract void Export(string savePath, ShopeeProductSimply[] productList, OnlineShop currentShop, GTATask task);

        public static void Import(string packetFile, OnlineShop currentShop)
        {
            ProductDataPacket dataPacket = new ShopeeProductDataPacket();
            //判断是否能够执行数据包，识别其内在的数据包类型
            if (dataPacket.CanImprot(packetFile))
                dataPacket.Import(packetFile, currentShop, null);
            else
            {
                dataPacket = new UpdateProductExcelDataPacket();
                if (dataPacket.CanImprot(packetFile))
                    dataPacket.Import(packetFile, currentShop, null);
                else
                    UserInterfaceFactory.Message.ShowMessage("暂不支持该数据包或数据文件正在使用！");
            }
        }

        protected abstract void Import(string packetFile, OnlineShop currentShop, GTATask task);

        /// <summary>
        /// A false result moves Import on to the next packet type; an exception ends Import.
        /// </summary>
        protected abstract bool CanImprot(string packetFile);
    }
}
