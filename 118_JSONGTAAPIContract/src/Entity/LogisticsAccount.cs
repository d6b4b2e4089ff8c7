using System;

namespace JSON.GTA.API.Contract.Entity
{
    /// <summary>
    /// One saved carrier account; a carrier plug-in may keep several and mark one as the default.
    /// </summary>
    public class LogisticsAccount
    {
        /// <summary>
        /// The store's key; 0 until the account is first saved.
        /// </summary>
        public int SeqId { get; set; }

        /// <summary>
        /// The carrier, as the int value of LogisticsCompany.
        /// </summary>
        public int LogistCompany { get; set; }

        public string AccountId { get; set; }

        public string AccountPassword { get; set; }

        public string AccountName { get; set; }

        public string AccountToken { get; set; }

        public string Extend1 { get; set; }

        public string Extend2 { get; set; }

        public string Remark { get; set; }

        public bool IsDefault { get; set; }

        public DateTime CreateTime { get; set; }

        public DateTime UpdateTime { get; set; }
    }
}
