namespace JSON.GTA.API.Contract
{
    /// <summary>
    /// A word the account allows in one shop's products (its white list).
    /// </summary>
    public class ShopWords
    {
        public long ShopId { get; set; }

        public string Word { get; set; }
    }
}
