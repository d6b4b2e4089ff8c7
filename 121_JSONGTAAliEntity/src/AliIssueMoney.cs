namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// An amount of a dispute with its currency.
    /// </summary>
    public class AliIssueMoney
    {
        public AliIssueMoney()
        {
        }

        public AliIssueMoney(double? amount, string currency)
        {
            Amount = amount ?? 0;
            Currency = currency;
        }

        public double Amount { get; set; }

        public string Currency { get; set; }
    }
}
