/*
 * Represents one selectable online logistics channel with its trial fee, delivery time and source
 * warehouse, for display and filtering in a list. The full constructor normalizes its inputs. It
 * parses the fee into TrialResultMoney, trims the warehouse text to start at a known city name and
 * prefixes it with that city's initial letter from GetChineseSpell. ToString and ChannelName build
 * display text from these values, IsMatch searches the ToString text, and CompareTo orders by
 * LogisticsServiceId. Empty is a shared placeholder instance meaning no logistics was chosen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace JSON.GTA.Entity.Warehouse
{
    public class OnlineLogisticsService : IComparable, IFilter
    {

        /// <summary>
        /// 获取一个空的值
        /// </summary>
        public static OnlineLogisticsService Empty { get; } = new OnlineLogisticsService() { IsEmpty = true, LogisticsServiceName = "请选择" };
        /// <summary>
        /// 创建一个空的对象
        /// </summary>
        public OnlineLogisticsService()
        {
        }

        /// <summary>
        /// 是否不选择物流
        /// </summary>
        public bool IsEmpty
        {
            // Empty is the shared instance with this set to true and a prompt as its name, so it
            // has no id, fee or warehouse.
            get;
            set;
        }

        /// <summary>
        /// 物流服务id
        /// </summary>
        public string LogisticsServiceId
        {
            get;
            private set;
        }
        /// <summary>
        /// 物流服务名
        /// </summary>
        public string LogisticsServiceName
        {
            get;
            private set;
        }
        /// <summary>
        /// 试算费用
        /// </summary>
        public string TrialResult
        {
            get { return _trialResult; }
            private set
            {
                if (_trialResult != value)
                {
                    _trialResult = value;
                    if (!String.IsNullOrWhiteSpace(value))
                    {
                        if (value.IndexOf("CN¥") == 0
                            || value.IndexOf("CN￥") == 0)
                        {
                            var data = value.Remove(0, 3);
                            _trialResultMoney = Convert.ToDouble(data);
                        }
                    }
                    else
                    {
                        _trialResultMoney = 0.0;
                    }
                }
            }
        }

        private string _trialResult;
        /// <summary>
        /// Derived from TrialResult and written only by its setter, so it stays 0 until a parsable
        /// fee arrives.
        /// </summary>
        private double _trialResultMoney;

        /// <summary>
        /// 试算金额
        /// </summary>
        public double TrialResultMoney
        {
            get { return _trialResultMoney; }
        }
        /// <summary>
        /// 物流时效
        /// </summary>
        public string LogisticsTimeliness
        {
            get;
            private set;
        }
        /// <summary>
        /// 推荐地址
        /// </summary>
        public string DeliveryAddress
        {
            get;
            private set;
        }

        /// <summary>
        /// 推荐地址
        /// </summary>
        public string DeliveryAddress1
        {
            // Returns the same parenthesized address as the second line of ToString, with tabs
            // turned into spaces, or null when there is no address; the setter discards
            // assignments.
            get
            {
                StringBuilder sb = new StringBuilder();
                if (!String.IsNullOrWhiteSpace(DeliveryAddress))
                {
                    sb.AppendFormat("({0})", DeliveryAddress.Replace("\t", " "));
                    return sb.ToString();
                }
                else
                    return null;
            }
            private set
            {
            }
        }
        /// <summary>
        /// 仓库
        /// </summary>
        public string Warehouse
        {
            get;
            private set;
        }
        /// <summary>
        /// 是否是快递物流
        /// </summary>
        public bool IsExpressLogisticsService
        {
            get;
            private set;
        }
        /// <summary>
        /// 物流服务构造函数
        /// </summary>
        /// <param name="logisticsServiceId">物流服务id</param>
        /// <param name="logisticsServiceName">物流服务名</param>
        /// <param name="trialResult">试算费用</param>
        /// <param name="logisticsTimeliness">物流时效</param>
        /// <param name="deliveryAddress">推荐地址</param>
        /// <param name="warehouse"></param>
        ///<param name="isExpress">是否是快递物流</param>
        public OnlineLogisticsService(string logisticsServiceId, string logisticsServiceName, string trialResult, string logisticsTimeliness, string deliveryAddress, string warehouse, bool isExpress)
        {

            LogisticsServiceId = logisticsServiceId;
            LogisticsServiceName = logisticsServiceName;
            TrialResult = trialResult;
            // Replaces every 団 with 天 in the timeliness text; null stays null.
            LogisticsTimeliness = logisticsTimeliness?.Replace("団", "天");
            DeliveryAddress = deliveryAddress;
            IsExpressLogisticsService = isExpress;
            // A blank warehouse leaves Warehouse null, so the display texts get no warehouse part.
            if (!string.IsNullOrWhiteSpace(warehouse))
            {
                this.Warehouse = warehouse;
                foreach (var item in new string[] { "北京仓", "上海仓", "深圳仓", "广州仓", "佛山仓", "中山仓", "汕头仓", "东莞仓", "杭州仓", "金华仓", "宁波仓", "义乌仓", "温州仓", "南京仓", "苏州仓", "无锡仓", "南通仓", "泰州仓", "福州仓", "厦门仓", "泉州仓", "漳州仓", "合肥仓", "南昌仓", "武汉仓", "成都仓", "郑州仓", "长沙仓", "重庆仓", "青岛仓", "天津仓", "晋江仓", "石狮仓", "龙岩仓", "莆田仓", "烟台仓", "威海仓", "江门仓", "保定仓", "葫芦岛仓", "许昌仓", "南宁仓", "昆明仓", "香港仓", "珠海仓", "镇海仓", "新余仓", "襄阳仓", "衢州仓", "浦江仓", "平顶山仓", "漯河仓", "开封仓", "焦作仓", "淮安仓", "慈溪仓", "惠州仓", "昆山仓", "安阳仓", "蚌埠仓", "沧州仓", "常德仓", "常熟仓", "常州仓", "郴州仓", "池州仓", "滁州仓", "大连仓", "赣州仓", "贵阳仓", "衡水仓", "衡阳仓", "侯马仓", "湖州仓", "济南仓", "嘉兴仓", "江阴仓", "荆州仓", "景德镇仓", "景洪仓", "丽水仓", "连云港仓", "临沂仓", "六安仓", "洛阳仓", "绵阳仓", "南充仓", "南平仓", "南阳仓", "宁德仓", "萍乡仓", "三明仓", "商丘仓", "上饶仓", "邵东仓", "绍兴仓", "沈阳仓", "石家庄仓", "台州仓", "潍坊仓", "芜湖仓", "吴江仓", "梧州仓", "西安仓", "咸宁仓", "新乡仓", "信阳仓", "邢台仓", "宿迁仓", "徐州仓", "盐城仓", "扬州仓", "宜昌仓", "宜春仓", "宜兴仓", "余姚仓", "岳阳仓", "漳浦仓", "长春仓", "镇江仓", "周口仓", "株洲仓" })
                {
                    // Names are scanned in list order, and the first one found after the start of
                    // the text wins, so list order matters when one name could occur inside
                    // another text.
                    var cityIndex = warehouse.IndexOf(item);
                    // A match at index 0 is skipped (cityIndex > 0), so a warehouse string that starts
                    // with the city name keeps its full text and gets no prefix from this loop.
                    if (cityIndex > 0)
                    {
                        // Example: "ab上海仓" finds 上海仓 at index 2, prefixes the service name with
                        // "[a]" and shortens Warehouse to "上海仓"; a single leading character (index
                        // 1) gets only the shortening. Warehouse still holds the full input when
                        // Substring(0, 1) runs, so the bracketed character is the input's first.
                        if (cityIndex > 1)
                            LogisticsServiceName = "[" + this.Warehouse.Substring(0, 1) + "]" + LogisticsServiceName;
                        this.Warehouse = warehouse.Substring(cityIndex);
                        break;
                    }
                }
                // After the loop, Warehouse holds either the full input or the text from the
                // matched city onward. Its first character picks the letter prefix, so "上海仓"
                // becomes "S上海仓", while a character GetChineseSpell does not know adds nothing.
                var first = warehouse;

                if (!string.IsNullOrWhiteSpace(this.Warehouse))
                {
                    first = this.Warehouse.ToString().Substring(0, 1);
                    this.Warehouse = GetChineseSpell(first) + this.Warehouse;
                }
            }
        }

        /// <summary>
        /// Maps a single character to an uppercase initial letter by exact match; any other text,
        /// including longer strings, returns an empty string. A city added to the constructor's
        /// list gets a prefix only if its first character is listed here.
        /// </summary>
        public string GetChineseSpell(string strText)
        {
            switch (strText)
            {
                case "安":
                    return "A";
                case "北":
                case "保":
                case "蚌":
                    return "B";
                case "上":
                case "深":
                case "汕":
                case "苏":
                case "石":
                case "顺":
                case "三":
                case "商":
                case "邵":
                case "绍":
                case "沈":
                    return "S";
                case "广":
                case "赣":
                case "贵":
                    return "G";
                case "佛":
                case "福":
                    return "F";
                case "中":
                case "漳":
                case "郑":
                case "珠":
                case "镇":
                case "株":
                case "周":
                    return "Z";
                case "东":
                case "递":
                case "大":
                    return "D";

                case "杭":
                case "合":
                case "葫":
                case "淮":
                case "惠":
                case "衡":
                case "侯":
                case "湖":
                    return "H";
                case "金":
                case "晋":
                case "江":
                case "焦":
                case "济":
                case "嘉":
                case "荆":
                case "景":
                    return "J";
                case "龙":
                case "漯":
                case "丽":
                case "连":
                case "临":
                case "六":
                case "洛":
                    return "L";
                case "义":
                case "烟":
                case "邮":
                case "燕":
                case "盐":
                case "扬":
                case "宜":
                case "余":
                case "岳":
                    return "Y";
                case "温":
                case "无":
                case "武":
                case "威":
                case "潍":
                case "芜":
                case "吴":
                case "梧":
                    return "W";
                case "南":
                case "宁":
                    return "N";

                case "泰":
                case "天":
                case "台":
                    return "T";

                case "厦":
                case "许":
                case "香":
                case "新":
                case "襄":
                case "西":
                case "咸":
                case "信":
                case "宿":
                case "邢":
                case "徐":
                    return "X";

                case "泉":
                case "青":
                case "衢":
                    return "Q";

                case "成":
                case "长":
                case "重":
                case "慈":
                case "沧":
                case "常":
                case "郴":
                case "池":
                case "滁":
                    return "C";

                case "莆":
                case "浦":
                case "平":
                case "萍":
                    return "P";

                case "昆":
                case "开":
                    return "K";

                case "绵":
                    return "M";

                default:
                    return string.Empty;
            }
        }
        #region 物流服务方法
        /// <summary>
        /// 获取字符串内容
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // Layout is "<Warehouse> - <service name> 时效:<timeliness>", followed by a new line
            // with the address in parentheses when an address exists. Timeliness containing 未知 is
            // left out. This text is also what IsMatch searches.
            if (!string.IsNullOrWhiteSpace(this.Warehouse))
            {
                sb.Append(this.Warehouse);//发货地
                sb.Append(" - ");
            }
            sb.Append(LogisticsServiceName);
            if (!String.IsNullOrWhiteSpace(LogisticsTimeliness) && !LogisticsTimeliness.Contains("未知"))
            {
                sb.AppendFormat(" 时效:{0}", LogisticsTimeliness);
            }
            if (!String.IsNullOrWhiteSpace(DeliveryAddress))
            {
                sb.AppendLine();
                sb.AppendFormat("({0})", DeliveryAddress.Replace("\t", " "));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Like ToString but without the address, and timeliness is shown even when unknown.
        /// Reading it replaces a stored timeliness containing "null - null天" with "未知". When
        /// timeliness is non-blank and the service name contains ARAMEX, only the timeliness text
        /// is returned.
        /// </summary>
        public string ChannelName
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                if (!string.IsNullOrWhiteSpace(this.Warehouse))
                {
                    sb.Append(this.Warehouse);//发货地
                    sb.Append(" - ");
                }
                sb.Append(LogisticsServiceName);
                if (!string.IsNullOrWhiteSpace(LogisticsTimeliness))
                {
                    if (LogisticsTimeliness.Contains("null - null天"))
                    {
                        LogisticsTimeliness = "未知";
                    }
                    sb.AppendFormat(" 时效:{0}", LogisticsTimeliness);
                    if (LogisticsServiceName.Contains("ARAMEX"))
                    {
                        return LogisticsTimeliness;
                    }
                }

                return sb.ToString();
            }
            private set { }
        }

        #endregion

        #region IComparable 成员
        /// <summary>
        /// 比较
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public int CompareTo(object other)
        {
            // An argument that is not an OnlineLogisticsService becomes null here and so compares
            // as -1.
            return CompareTo(other as OnlineLogisticsService);
        }
        /// <summary>
        /// 比较
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public int CompareTo(OnlineLogisticsService other)
        {
            // A null other sorts after this instance; otherwise LogisticsServiceId decides, using
            // string.CompareTo, which is culture-sensitive.
            if (other == null) return -1;
            return this.LogisticsServiceId.CompareTo(other.LogisticsServiceId);
        }
        #endregion
        #region IFilter 成员
        /// <summary>
        /// 是否匹配搜索文本
        /// </summary>
        /// <returns></returns>
        public bool IsMatch(string searchText)
        {
            //默认都符合
            if (String.IsNullOrWhiteSpace(searchText))
            {
                return true;
            }
            // Every space-separated word must occur in the ToString text, case-sensitively, so "上海
            // 顺丰" matches only when both appear. Double spaces create empty words, which always
            // match.
            bool allWordsFound = true;
            var seachs = searchText.Split(' ');
            foreach (var item in seachs)
            {
                if (!ToString().Contains(item))
                {
                    allWordsFound = false;
                }
            }
            return allWordsFound;
        }
        #endregion
    }
}
