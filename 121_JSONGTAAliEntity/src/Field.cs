namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A product field: its platform name and its column.
    /// </summary>
    public class Field
    {
        public string DBName { get; set; }

        public string SmtName { get; set; }
    }
}
