namespace JSON.GTA.API.Contract
{
    /// <summary>
    /// A shop as the account server lists it, with whether the account bought the service for it.
    /// </summary>
    public class ShopInfo
    {
        public string Identity { get; set; }

        public bool IsPurchase { get; set; }
    }
}
