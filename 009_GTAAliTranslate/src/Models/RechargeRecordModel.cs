using System;

namespace GTA.AliTranslate.Models
{
    /// <summary>
    /// 买量充值实体
    /// </summary>
    public class RechargeRecordModel
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="userId">用户Id</param>
        /// <param name="userName">用户名称</param>
        public RechargeRecordModel(int userId, string userName, int rechargeAmount, string expand)
        {
            // CreateTime is not set here, so it keeps DateTime.MinValue until assigned after
            // construction.
            UserId = userId;
            UserName = userName;
            RechargeAmount = rechargeAmount;
            Expand = expand;
        }

        /// <summary>
        /// Every other property is public and settable, so callers may change these values after
        /// construction.
        /// </summary>
        public int UserId { get; set; }

        /// <summary>
        /// 用户名称
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// 充值数量
        /// </summary>
        public int RechargeAmount { get; set; }

        /// <summary>
        /// 说明
        /// </summary>
        public string Expand { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime { get; set; }
    }
}
