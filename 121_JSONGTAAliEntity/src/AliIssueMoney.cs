namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// An amount of a dispute with its currency.
    /// </summary>
    public class AliIssueMoney
    {

    }
}
