namespace JSON.GTA.API.Contract
{
    /// <summary>
    /// The account as kept in the local user database.
    /// </summary>
    public class LocalAccount
    {
        public int LocalId { get; set; }

        public string AccountPassword { get; set; }
    }
}
