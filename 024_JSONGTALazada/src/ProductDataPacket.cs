namespace JSON.GTA.Lazada
{
    using JSON.GTA.Entity;
    using JSON.GTA.Lazada.BLL;
    using JSON.GTA.Lazada.DataPacket;
    using JSON.GTA.Lazada.Entity;
    using JSON.GTA.Tasks;

    /// <summary>
    /// Export and import of product data packets; the packet kind checks on import that it can read the file.
    /// </summary>
    public abstract class ProductDataPacket
    {
        protected ProductCategoryBLL m_categoryBLL;

        public static void Export(string packetFile, LazadaProductSimply[] productList, OnlineShop currentShop)
        {
            new LazadaProductDataPacket().Export(packetFile, productList, currentShop, null);
        }

        public static void Import(string packetFile, OnlineShop currentShop)
        {
            ProductDataPacket dataPacket = new LazadaProductDataPacket();
            if (dataPacket.CanImprot(packetFile))
                dataPacket.Import(packetFile, currentShop, null);
            else
                UserInterfaceFactory.Message.ShowMessage("暂不支持该数据包或数据文件正在使用！");
        }

        protected abstract void Export(string savePath, LazadaProductSimply[] productList, OnlineShop currentShop, GTATask task);

        protected abstract void Import(string packetFile, OnlineShop currentShop, GTATask task);

        protected abstract bool CanImprot(string packetFile);
    }
}
