namespace JSON.GTA.Entity
{
    /// <summary>
    /// The tokens of the distributor (DRP) product service for the logged-in account.
    /// </summary>
    public class Distributor
    {
        public string Access_token { get; set; }

        public string Refresh_token { get; set; }

        public string DRPUserName { get; set; }

        public int LocalId { get; set; }
    }
}
