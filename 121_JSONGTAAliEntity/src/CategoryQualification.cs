namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// 类目要求的一项资质（三证）及商品填写的值
    /// </summary>
    public class CategoryQualification
    {
        public string Key { get; set; }

        public string Label { get; set; }

        public bool Required { get; set; }

        public string Tips { get; set; }

        public CategoryQualificationsType Type { get; set; }

        private string _value;

        /// <summary>
        /// The value given; setting it raises ValueChage.
        /// </summary>
        public string Value
        {
            get { return _value; }
            set { _value = value; ValueChage?.Invoke(); }
        }

        public event System.Action ValueChage;

        /// <summary>
        /// Whether the qualification is ticked for a batch edit.
        /// </summary>
        public bool IsCheckBox { get; set; }
    }
}
