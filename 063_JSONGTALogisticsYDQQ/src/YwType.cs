/*
 * A plain holder for one account's name, password, token and open flag; GetLable selects among
 * these by AccountName and IsOpen.
 */
namespace JSON.GTA.Logistics.YDQQ
{
    public class YWType
    {
        public YWType(string accountName,string accountPwd,string accountToken, bool isOpen)
        {
            this.AccountName = accountName;
            this.AccountPwd = accountPwd;
            this.IsOpen = isOpen;
            this.AccountToken = accountToken;
        }
        public string AccountName
        {
            get;
            set;
        }

        public string AccountPwd
        {
            get;
            set;
        }

        public string AccountToken
        {
            get;
            set;
        }

        /// <summary>
        /// Marks the account used when no account name matches the label number's suffix.
        /// </summary>
        public bool IsOpen
        {
            get;
            set;
        }
    }
}
