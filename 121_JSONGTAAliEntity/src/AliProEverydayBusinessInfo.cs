/*
 * One product's business figures for a single day. Counts are kept as long or int, and amounts and
 * rates as double. The object also records the day and the product's local id the figures belong
 * to. It has no logic; AliProduct carries an array of these in ProductBusinessInfo.
 */
using System;

namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A product's business figures of one day.
    /// </summary>
    public class AliProEverydayBusinessInfo
    {
        public double AvgStayTime { get; set; }

        public long ClickGwcByrCnt { get; set; }

        public long ClickGwcCnt { get; set; }

        public long ClickScjByrCnt { get; set; }

        public long ClickScjCnt { get; set; }

        public long CookieCnt { get; set; }

        /// <summary>
        /// This is a DateTime, so it can hold a time of day; nothing here strips the time, so
        /// callers comparing days must compare dates only.
        /// </summary>
        public DateTime Date { get; set; }

        public long ExpCnt { get; set; }

        public double OldVstCrtByrRate { get; set; }

        public long OrderByrCnt { get; set; }

        public long OrderCnt { get; set; }

        public double PayAmt { get; set; }

        public int PayByrCnt { get; set; }

        public int PayOrderCnt { get; set; }

        public long PorudctLocalID { get; set; }

        public double RefundAmt { get; set; }

        public double RiskAmt { get; set; }

        public double SrhClickRate { get; set; }

        public long StoreOldBuyerCnt { get; set; }

        public long StoreOldBuyerCrtCnt { get; set; }

        public long StoreOldBuyerPayCnt { get; set; }

        public double StoreOldBuyerPayamt { get; set; }

        public long StoreOldCookieCnt { get; set; }

        public long StoreOldOrderBuyerCnt { get; set; }

        public long TotalPv { get; set; }

        public double VstCrtByrRate { get; set; }
    }
}
