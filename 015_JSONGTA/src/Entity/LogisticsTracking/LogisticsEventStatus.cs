using System;
using System.ComponentModel.DataAnnotations;

namespace JSON.GTA.Entity.LogisticsTracking
{
    /// <summary>
    /// The constants are status IDs in stage order: not online, accepted, left the country, reached
    /// the destination country, delivered. 255 stops tracking.
    /// </summary>
    public class LogisticsEventStatus
    {
        /// <summary>
        /// 0
        /// </summary>
        public const byte None = 0;
        /// <summary>
        /// 未揽收
        /// </summary>
        public const byte NotOnline = 10;
        /// <summary>
        /// 30
        /// </summary>
        public const byte AcceptedCarrierTime = 30;

        /// <summary>
        /// 40
        /// </summary>
        public const byte LeaveCountryTime = 40;

        /// <summary>
        /// 50
        /// </summary>
        public const byte DestinationCountryTime = 50;
        /// <summary>
        /// 70
        /// </summary>
        public const byte DeliveredTime = 70;

        /// <summary>
        /// 不跟踪
        /// </summary>
        public const byte NoLongerTracking = 255;

        /// <summary>
        /// 状态ID
        /// </summary>
        [Display(Name = "状态ID")]
        [Required]
        public byte StatusID { get; set; }
        /// <summary>
        /// 状态名称
        /// </summary>
        [Display(Name = "状态名称")]
        [Required]
        public string StatusName { get; set; }
        /// <summary>
        /// 状态颜色（前端UI显示色）
        /// </summary>
        [Display(Name = "状态颜色（前端UI显示色）")]
        [Required]
        public string StatusColor { get; set; }
        /// <summary>
        /// 依赖状态IDs
        /// </summary>
        [Display(Name = "依赖状态IDs")]
        public string RelyStatusIDs { get; set; }

        /// <summary>
        /// 依赖引用类型
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public byte RelyStatusID { get; set; }

        /// <summary>
        /// 依赖天数
        /// </summary>
        [Display(Name = "依赖天数")]
        public byte? RelyDays { get; set; }
        /// <summary>
        /// 查询间隔天数
        /// </summary>
        [Display(Name = "查询间隔天数")]
        public int NextQueryDays { get; set; }
        /// <summary>
        /// 权重
        /// </summary>
        [Display(Name = "权重")]
        public short StatusWeight { get; set; }
        /// <summary>
        /// ModifyTime
        /// </summary>
        [Display(Name = "ModifyTime")]
        [Required]
        [Newtonsoft.Json.JsonIgnore]
        public DateTime ModifyTime { get; set; }
        /// <summary>
        /// 跟踪数
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public int CountNum { get; set; }


        /// <summary>
        /// True when no RelyDays is set, or when more than RelyDays days have passed; e.g. RelyDays
        /// 5 matches only 6 or more days.
        /// </summary>
        public bool IsMatch(int intervalDays)
        {
            if (RelyDays != null)
            {
                return RelyDays < intervalDays;
            }
            return true;
        }
    }
}
