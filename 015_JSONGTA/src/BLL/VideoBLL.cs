using JSON.GTA.Entity;

namespace JSON.GTA.BLL
{
    /// <summary>
    /// A shop's product videos.
    /// </summary>
    public class VideoBLL
    {
        private readonly OnlineShop _shop;

        public VideoBLL(OnlineShop shop)
        {
            _shop = shop;
        }
    }
}
