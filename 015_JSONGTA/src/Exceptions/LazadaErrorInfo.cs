namespace JSON.GTA.Exceptions
{
    /// <summary>
    /// A Lazada error reported to the account server, with the program version.
    /// </summary>
    public class LazadaErrorInfo
    {
        public string MethodName { get; set; }

        public string ErrorCode { get; set; }

        public string ErrorMessage { get; set; }

        public int Version { get; set; }
    }
}
