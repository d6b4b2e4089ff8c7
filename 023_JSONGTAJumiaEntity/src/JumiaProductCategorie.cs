namespace JSON.GTA.Jumia.Entity
{
    /// <summary>
    /// 商品类目（树）
    /// </summary>
    public class JumiaProductCategorie
    {
        public long CategoryId { get; set; }

        public long ParentId { get; set; }

        public string GlobalIdentifier { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// 中文名
        /// </summary>
        public string CnName { get; set; }

        public JumiaProductCategorie[] Children { get; set; }
    }
}
