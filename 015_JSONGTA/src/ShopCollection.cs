/*
 * A WPF-observable list of OnlineShop entries that filters out duplicates and raises its own add
 * and remove events, on top of ObservableCollection's change notifications. Adding checks for an
 * existing shop with the same ShopType and a case-insensitive match on ShopIdentity. Remove and
 * Contain(int) match on ShopId instead. The list overload of Add passes each item through the
 * single-item Add, so the same filtering and events apply.
 */
using System;
using System.Collections.Generic;
using JSON.GTA.Entity;
using JSON.GTA.API.Contract;
using System.Collections.ObjectModel;

namespace JSON.GTA
{
    public class ShopCollection : ObservableCollection<OnlineShop>
    {
        public ShopCollection()
            : base()
        { }
         
        public event EventHandler<AddedShopEventArgs> AddedShopUser;
        /// <summary>
        /// Skips null and any shop whose type and identity are already present, and raises
        /// AddedShopUser only after a real insert. This method is declared with new, so a call
        /// through a base-class or interface reference skips it.
        /// </summary>
        public new void Add(OnlineShop uInfo)
        {
            if (uInfo != null && this.Contain(uInfo.ShopType, uInfo.ShopIdentity) == null)
            {
                base.Add(uInfo);

                if (this.AddedShopUser != null)
                {
                    this.AddedShopUser(this, new AddedShopEventArgs(uInfo));
                }
            }
        }

        public event EventHandler<RemovedShopEventArgs> RemovedUser;

        /// <summary>
        /// Removes only the first item with a matching ShopId. RemovedUser receives the object
        /// passed in, which may differ from the object taken out of the list.
        /// </summary>
        public new bool Remove(OnlineShop uInfo)
        {
            var isRemove = false;
            for (var i = 0; i < this.Count; i++)
            {
                if (this[i].ShopId == uInfo.ShopId)
                {
                    this.RemoveAt(i);
                    isRemove = true;
                    break;
                }
            }

            if (isRemove && this.RemovedUser != null)
            {
                this.RemovedUser(this, new RemovedShopEventArgs(uInfo));
            }
            return isRemove;
        }

        //知道类型 和 店铺 就可查找到 未知 的商铺
        public OnlineShop this[ShopType userType, string username]
        {
            get
            {
                return this.Contain(userType, username);
            }
            set
            {
            }
        }

        /// <summary>
        /// Linear scan that returns the first match or null. For example, the identity "abc"
        /// matches a stored "ABC" only when the ShopType is also equal.
        /// </summary>
        public OnlineShop Contain(ShopType userType, string shopIdentity)
        {
            for (var i = 0; i < this.Count; i++)
            {
                if (!(this[i].ShopType == userType ))
                {
                    continue;
                }

                if (string.Compare(shopIdentity, this[i].ShopIdentity, true) == 0)
                {
                    return this[i];
                }
            }
            return null;
        }

        public OnlineShop Contain(int shopId)
        {
            for (var i = 0; i < this.Count; i++)
            {
                if (this[i].ShopId == shopId)
                {
                    return this[i];
                }
            }
            return null;
        }

        /// <summary>
        /// A null list is ignored, and each element goes through the filtering Add above.
        /// </summary>
        public void Add(IList<OnlineShop> localshops)
        {
            if (localshops == null)
            {
                return;
            }

            for (var i = 0; i < localshops.Count; i++)
            {
                this.Add(localshops[i]);
            }
        }
    }
}
