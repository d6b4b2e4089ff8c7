/*
 * Event-argument types that carry OnlineShop objects for notifications about switching, adding,
 * removing and authorizing shops. Each type sets its values once in its constructor, and the
 * properties have private setters.
 */
using System;
using JSON.GTA.Entity;
using JSON.GTA.API.Contract;

namespace JSON.GTA
{
    public class CurrentShopChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Either shop may be null, because this constructor does no check.
        /// </summary>
        public CurrentShopChangedEventArgs(OnlineShop preShop, OnlineShop currentShop)
        {
            this.PreShop = preShop;
            this.CurrentShop = currentShop;
        }

        public OnlineShop PreShop { get; private set; }

        public OnlineShop CurrentShop { get; private set; }
    }

    public class AddedShopEventArgs : EventArgs
    {
        public AddedShopEventArgs(OnlineShop addedShop)
        {
            this.AddedUser = addedShop;
        }

        public OnlineShop AddedUser { get; private set; }
    }

    public class RemovedShopEventArgs : EventArgs
    {
        public RemovedShopEventArgs(OnlineShop removeShop)
        {
            this.RemovedShop = removeShop;
        }

        public OnlineShop RemovedShop { get; private set; }
    }

    public class ShopAuthorizeEventArgs : EventArgs
    {
        public OnlineShop Shop { get; private set; }

        public ShopAuthorizeEventArgs(OnlineShop shop)
        {
            // The null check means handlers can read Shop without testing it for null.
            if (shop == null)
            {
                throw new ArgumentNullException("shop");
            }

            this.Shop = shop;
        }
    }
}
