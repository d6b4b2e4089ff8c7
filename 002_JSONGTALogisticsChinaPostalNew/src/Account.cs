/*
 * Holds one account's key, warehouse code and optional custom name, set mostly through the
 * constructor, and turns itself into text that prefers the custom name.
 */
using JSON.GTA.API.Contract;

namespace JSON.GTA.Logistics.ChinaPostalNew
{
    /// <summary>
    /// 云邮账号
    /// </summary>
    public class Account : Accounts
    {
        /// <summary>
        /// CustomName and Id are not set here, so they stay null and 0 until assigned.
        /// </summary>
        public Account(string name, string key, string whCode,bool isSelected)
        {
            this.Name = name;
            this.Key = key;
            this.IsSelected = isSelected;
            this.WhCode = whCode;
        }
        /// <summary>
        /// 账号
        /// </summary>
        public string Key { get; set; }
        /// <summary>
        /// 仓库代码
        /// </summary>
        public string WhCode { get; set; }
        /// <summary>
        /// 自定义名称
        /// </summary>
        public string CustomName { get; set; }
        public int Id { get; set; }

        public override string ToString()
        {
            // A whitespace-only custom name counts as absent, so "  " falls back to Name.
            if (string.IsNullOrWhiteSpace(this.CustomName))
                return this.Name;
            else
                return this.CustomName;
        }
    }
}
