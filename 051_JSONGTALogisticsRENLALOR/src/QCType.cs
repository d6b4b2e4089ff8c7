namespace JSON.GTA.Logistics.RENLALOR
{
    /// <summary>
    /// One saved carrier account: the customer id, its token, and whether it is the one in use.
    /// </summary>
    public class QCType
    {
        public QCType(string accountName, string accountPwd, bool isOpen)
        {
            AccountName = accountName;
            AccountPwd = accountPwd;
            IsOpen = isOpen;
        }

        public string AccountName { get; set; }

        public string AccountPwd { get; set; }

        public bool IsOpen { get; set; }

        public override string ToString()
        {
            return AccountName;
        }
    }
}
