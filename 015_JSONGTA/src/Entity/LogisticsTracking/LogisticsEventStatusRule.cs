/*
 * Maps a tracking-event text pattern to a status ID for a shipping method. RuleID, RuleWeight and
 * ModifyTime carry JsonIgnore, so Newtonsoft leaves them out when rules are read from or written
 * to JSON. Rules loaded from the configuration file keep those three members at their defaults.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;
using System.Text.RegularExpressions;

namespace JSON.GTA.Entity.LogisticsTracking
{
    public class LogisticsEventStatusRule
    {
        [Display(Name = "规则ID")]
        [Required]
        [JsonIgnore]
        public int RuleID { get; set; }

        [Display(Name = "状态ID")]
        public byte StatusID { get; set; }

        [Display(Name = "物流方式")]
        public string LogistcsType { get; set; }

        [Display(Name = "规则内容")]
        public string RuleContent { get; set; }

        [Display(Name = "规则权重")]
        [JsonIgnore]
        public int RuleWeight { get; set; }

        [Display(Name = "ModifyTime")]
        [Required]
        [JsonIgnore]
        public DateTime ModifyTime { get; set; }

        /// <summary>
        /// 匹配内容与规则是否相符
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        public bool IsMatch(string content)
        {
            if (string.IsNullOrEmpty(content))
            {
                return false;
            }
            // RuleContent is a regular expression that may match anywhere in the text; a null or
            // malformed pattern makes Regex throw instead of returning false.
            return Regex.IsMatch(content, RuleContent);
        }
    }
}
