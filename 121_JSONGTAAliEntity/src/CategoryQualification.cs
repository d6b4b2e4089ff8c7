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

        public string Value { get; set; }
    }
}
