using JSON.GTA.Choice.Entity;
using System;
using System.Collections.Generic;

namespace JSON.GTA.Choice.DAL.Entity
{
    /// <summary>
    /// Local record of a purchase order together with its lines.
    /// </summary>
    public class ChoiceOrderEntity
    {
        public ChoiceOrderEntity()
        {
            // Both local times are set to the construction time. A row loaded from the database
            // overwrites them with its stored values.
            CreateTime = DateTime.Now;
            UpdateTime = DateTime.Now;
            // The detail list starts empty, never null, so lines can be added straight away.
            OrderDetails = new List<ChoiceOrderDetailEntity>();
        }
        /// <summary> 本地Id
        /// </summary>
        public int LocalId { get; set; }

        /// <summary>
        /// 采购单Id
        /// </summary>
        public string PurchaseOrderNo { get; set; }

        /// <summary>
        /// Shop标识
        /// </summary>
        public long ShopId { get; set; }

        /// <summary>
        /// 供应商标识
        /// </summary>
        public long SupplierId { get; set; }

        /// <summary>
        /// 采购单本地状态
        /// </summary>
        public OrderLocalState LocalState { get; set; }

        /// <summary>
        /// 采购单线上状态
        /// </summary>
        public OrderOnlineState OnlineState { get; set; }


        /// <summary> 采购单类型
        /// </summary>
        public ChoiceOrderType OrderType { get; set; }


        /// <summary>
        /// 备注
        /// </summary>
        public string Marks { set; get; }

        /// <summary>
        /// 供应商名称
        /// </summary>
        public string SupplierName { get; set; }

        /// <summary>
        /// 操作人
        /// </summary>
        public string Creator { get; set; }

        /// <summary>
        /// 预计到货时间
        /// </summary>
        public DateTime? PreArriveTime { get; set; }

        /// <summary>
        /// 采购单创建时间
        /// </summary>
        public DateTime GmtCreate { get; set; }

        /// <summary>
        /// 采购单失效时间
        /// </summary>
        public DateTime? GmtExpiration { get; set; }

        /// <summary>
        /// 采购单总价
        /// </summary>
        public double TotalAmount { get; set; }

        /// <summary>
        /// 商品总数
        /// </summary>
        public int TotalQuantity { get; set; }

        /// <summary>
        /// 商品品规总数
        /// </summary>
        public int TotalSkuCount { get; set; }

        /// <summary>
        /// 收货店名称
        /// </summary>
        public string StoreName { get; set; }

        /// <summary>
        /// 收货店Code
        /// </summary>
        public string StoreCode { get; set; }

        /// <summary>
        /// 状态明细
        /// </summary>
        public string StatusDesc { get; set; }


        /// <summary>
        /// 本地备注
        /// </summary>
        public string LocalRemark { get; set; }

        /// <summary>
        /// 本地创建时间
        /// </summary>
        public DateTime CreateTime { get; set; }

        /// <summary>
        /// 本地修改时间
        /// </summary>
        public DateTime UpdateTime { get; set; }

        /// <summary>
        /// 出库单号
        /// </summary>
        public string WhcOrderNoList { get; set; }

        /// <summary>
        /// 是否有赠品
        /// </summary>
        public bool HasPacket { get; set; }

        /// <summary>
        /// 采购明细
        /// </summary>
        public List<ChoiceOrderDetailEntity> OrderDetails { get; set; }
    }
}
