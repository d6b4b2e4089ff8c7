namespace JSON.GTA.Entity
{
    /// <summary>
    /// A field an Excel import fills: its column title, the property of the row class it goes to, and
    /// the sheet's header chosen for it (ExcelName; by default the header equal to the title).
    /// </summary>
    public class ExcelMappingColumn
    {
        public ExcelMappingColumn(string title, string propertyName, string excelName, bool isRequired, bool isUnique = false, bool isNumber = false, bool isAllowEmpty = false)
        {
            Title = title;
            PropertyName = propertyName;
            ExcelName = excelName;
            IsRequired = isRequired;
            IsUnique = isUnique;
            IsNumber = isNumber;
            IsAllowEmpty = isAllowEmpty;
        }

        public string Title { get; private set; }

        public string PropertyName { get; private set; }

        public string ExcelName { get; set; }

        /// <summary>
        /// The import cannot go on without this column.
        /// </summary>
        public bool IsRequired { get; private set; }

        public bool IsUnique { get; private set; }

        public bool IsNumber { get; private set; }

        public bool IsAllowEmpty { get; private set; }
    }
}
