namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// Who proposed a dispute solution.
    /// </summary>
    public enum MenberType
    {
        Buyer = 0,
        Seller,
        Aliexpress,
        SystemUser
    }
}
