/*
 * Describes one logistics service option with its platform freight estimate, timeliness, delivery
 * point and warehouse. It is marked Serializable, and ToString builds a one-line label from
 * whichever of these parts are filled.
 */
using System;
namespace JSON.GTA.Entity.Warehouse
{
    /// <summary>
    /// Smt物流服务
    /// </summary>
    [Serializable]
    public class SMTLogisticsService
    {
        /// <summary>
        ///  逻辑服务ID
        /// </summary>
        public string LogisticsServiceId { get; set; }

        /// <summary>
        ///  逻辑服务名称
        /// </summary>
        public string LogisticsServiceName { get; set; }

        /// <summary>
        ///  运费估算
        /// </summary>
        public string TrialResult { get; set; }

        /// <summary>
        /// 运费金额（平台估算）
        /// </summary>
        public double TrialResultMoney { get; set; }

        /// <summary>
        /// 时效
        /// </summary>
        public string LogisticsTimeliness { get; set; }

        /// <summary>
        /// 投送地点
        /// </summary>
        public string DeliveryAddress { get; set; }

        /// <summary>
        /// 仓库
        /// </summary>
        public string Warehouse { get; set; }

        /// <summary>
        /// 是否国内快递
        /// </summary>
        public bool IsExpress { get; set; }

        /// <summary>
        /// 重写对象方法
        /// </summary>
        public override string ToString()
        {
            // Assembles the label as "warehouse - service name(delivery address) 时效:timeliness",
            // skipping each optional part that is blank.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            if (!string.IsNullOrWhiteSpace(this.Warehouse))
            {
                sb.Append(this.Warehouse);
                sb.Append(" - ");
            }

            // The service name is always appended; a null name adds nothing, so the label may
            // begin directly with the delivery address.
            sb.Append(LogisticsServiceName);
            if (!string.IsNullOrWhiteSpace(DeliveryAddress))
            {
                // Tabs in the address become spaces to keep the label on one line. For example,
                // Warehouse "W1", name "Std", address "A\tB" and timeliness "7d" give "W1 - Std(A
                // B) 时效:7d".
                sb.AppendFormat("({0})", DeliveryAddress.Replace("\t", " "));
            }

            if (!string.IsNullOrWhiteSpace(LogisticsTimeliness))
            {
                sb.AppendFormat(" 时效:{0}", LogisticsTimeliness);
            }
            return sb.ToString();
        }
    }
}
