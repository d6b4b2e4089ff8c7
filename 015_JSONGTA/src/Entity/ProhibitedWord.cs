namespace JSON.GTA.Entity
{
    /// <summary>
    /// A word a platform does not allow in products, with the kinds of prohibition it falls under.
    /// </summary>
    public class ProhibitedWord
    {
        public string Word { get; set; }

        public ProhibitedType[] Types { get; set; }
    }
}
