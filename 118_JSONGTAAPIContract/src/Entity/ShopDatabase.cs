namespace JSON.GTA.Entity
{
    /// <summary>
    /// One SQLite database file of a shop.
    /// </summary>
    public class ShopDatabase
    {
        public ShopDatabase(string filePath)
        {
            FilePath = filePath;
        }

        public string FilePath { get; private set; }

        public string ConnectionString
        {
            get { return "Data Source=" + FilePath + ";"; }
        }
    }
}
