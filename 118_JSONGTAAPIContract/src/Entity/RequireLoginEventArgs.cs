namespace JSON.GTA.Entity
{
    public class RequireLoginEventArgs
    {
        public RequireLoginEventArgs(OnlineShop shop)
        {
            Shop = shop;
        }

        public OnlineShop Shop { get; private set; }

        public bool ShowWindow { get; set; }

        /// <summary>
        /// Set by the handler: whether the shop is logged in again.
        /// </summary>
        public bool Result { get; set; }

        /// <summary>
        /// The tokens a controller's login hands back go to the shop.
        /// </summary>
        public string AccessToken
        {
            get { return Shop.AccessToken; }
            set { Shop.AccessToken = value; }
        }

        public string RefreshToken
        {
            get { return Shop.RefreshToken; }
            set { Shop.RefreshToken = value; }
        }
    }
}
