/*
 * Provides a fixed list of domestic carriers, each with an id, display name and code that cannot
 * change after construction, plus a name-based search filter for choosing one.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace JSON.GTA.Entity.Warehouse
{
    public class WlbDomesticLogistics : IFilter
    {
        public long Id { get; private set; }
        public string Code { get; private set; }
        public string Name { get; private set; }
        /// <summary>
        /// Arguments come in id, name, code order, unlike the property order above; the list below
        /// relies on that order.
        /// </summary>
        public WlbDomesticLogistics(long id, string name, string code)
        {
            Id = id;
            Name = name;
            Code = code;
        }

        /// <summary>
        /// 是否包含自己送
        /// </summary>
        /// <returns></returns>
        public static WlbDomesticLogistics[] CreateDomesticLogistics(bool isOther = true)
        {
            // The first entry uses id -1 with code OTHER. The optional entry appended below shares
            // that code but has id -10000, so the two are told apart by Id, not by Code.
            var res = new List<WlbDomesticLogistics>() {
                                                            new WlbDomesticLogistics (-1, "其它", "OTHER"),
                                                            new WlbDomesticLogistics (505, "顺丰速运", "SF"),                   //505,   505
                                                            new WlbDomesticLogistics (100, "申通快递", "STO"),                   //100,   100
                                                            new WlbDomesticLogistics (2, "EMS", "EMS"),                        //2,     2
                                                            new WlbDomesticLogistics (102, "韵达快递", "YUNDA"),                 //102,   102
                                                            new WlbDomesticLogistics (500, "中通快递", "ZTO"),                   //500,   500
                                                            new WlbDomesticLogistics (101, "圆通速递", "YTO"),                  //101,   101
                                                            new WlbDomesticLogistics (1216, "全峰快递", "QFKD"),                 //1216,  1216
                                                            new WlbDomesticLogistics (504, "天天快递", "TTKDEX"),  
                                                            new WlbDomesticLogistics (1152, "中铁物流", "ZTKY")
                                                        };

            // isOther defaults to true, so the self-delivery entry is appended last unless a
            // caller passes false.
            if (isOther)
            {
                res.Add(new WlbDomesticLogistics(-10000, "自送", "OTHER"));
            }

            return res.ToArray();
        }

        /// <summary>
        /// Returns only Name, so the code is not part of the display text.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
        #region IFilter 成员
        /// <summary>
        /// 是否匹配搜索文本
        /// </summary>
        /// <returns></returns>
        public bool IsMatch(string searchText)
        {
            //默认都符合
            if (!string.IsNullOrWhiteSpace(searchText))
            {
                // Unlike OnlineLogisticsService.IsMatch, the whole search text must appear in Name
                // as one case-sensitive substring. Spaces are not split, and blank text matches
                // every carrier.
                if (Name.Contains(searchText)) return true;
                return false;
            }
            return true;
        }
        #endregion
    }
}
