/*
 * Per-shop storage for online-delivery data: single and batch saves, a read by package ID, an
 * update from packet info, and an order-list pass.
 */
using System;
using System.Collections.Generic;
using JSON.GTA.Ali.Entity;
using JSON.GTA.Entity;

namespace JSON.GTA.Ali.DAL
{
    public interface IOnlineDeliveryDAL
    {
        bool Save(OnlineShop currentShop, AliOnlineDelivery value);

        /// <summary>
        /// Keyed by package ID, not order ID.
        /// </summary>
        AliOnlineDelivery Read(OnlineShop currentShop, Int64 packageId);

        void Update(OnlineShop currentShop, OrderPacketInfo data);

        List<AliOrder> SetPackageDeclareValue(OnlineShop currentShop, List<AliOrder> datas);

        bool Saves(OnlineShop currentShop, List<AliOnlineDelivery> value);
    }
}
