namespace JSON.GTA.ClearSpace.Entity
{
    /// <summary>
    /// A shop's order database: Data\Shop\&lt;ShopType&gt;\&lt;ShopId&gt;\Order.db under the program folder.
    /// </summary>
    public class ShopDB
    {
        /// <summary>File name of a shop's order database, after DatabaseType.Order.</summary>
        public const string FileName = "Order.db";

        /// <summary>The shop's folder below Data\Shop, e.g. "Ali\123".</summary>
        public string Name { get; set; }

        public string FilePath { get; set; }
    }
}
