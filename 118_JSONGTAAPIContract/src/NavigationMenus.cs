using System;

namespace JSON.GTA.API.Contract
{
    /// <summary>
    /// The menus an account may open, as a bit mask; the server hands a sub-account its mask and a
    /// main account gets (NavigationMenus)4056.
    /// </summary>
    [Flags]
    public enum NavigationMenus
    {
        None = 0,
        Home = 1,
        Dashboard = 2,
        Products = 8,
        Orders = 16,
        Inventory = 32,
        marketing = 64,
        listing = 128,
        im = 256,
        erp = 512,
        Sku = 1024,
        AdPerformance = 2048,
        Product = 4096,
        ProductManage = 8192,
        ProductsManage = 16384,
        Order = 32768,
        order = 65536,
        ErpOrder = 131072
    }
}
