namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A unit an input attribute may be given in, with its rate.
    /// </summary>
    public class AliProductAttributeUnit2
    {
        public AliProductAttributeUnit2(string rate, string unitName)
        {
            Rate = rate;
            UnitName = unitName;
        }

        public string Rate { get; }

        public string UnitName { get; }
    }
}
