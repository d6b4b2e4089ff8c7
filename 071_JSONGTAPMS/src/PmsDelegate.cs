/*
 * Declares two delegate types: one taking a message string, and one importing products from a
 * source shop into target shops and returning a string-to-string dictionary.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using System.Collections.Generic;

namespace JSON.GTA.PMS
{
    public class PMSDelegate
    {
        public delegate void GetProductInfos(string message);
        public delegate Dictionary<string, string> ImportProduct(PMSProduct[] product,OnlineShop sourceShop, bool isDirectImport = false, params OnlineShop[] toShops);
    }
}
