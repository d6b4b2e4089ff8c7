namespace JSON.GTA.Arise.DAL.Entity
{
    /// <summary>
    ///  产品属性实体类
    /// </summary>
    class AriseProductPropertyEntity
    {
        /// <summary>
        /// 属性LocalId
        /// </summary>
        public int LocalId { get; set; }
        /// <summary>
        /// 属性名称Id
        /// </summary>
        public long AttrNameId { get; set; }
        /// <summary>
        /// 产品LocalId
        /// </summary>
        public int ProLocalId { get; set; }
        /// <summary>
        /// 属性值Id
        /// </summary>
        public long AttrValueId { get; set; }
        /// <summary>
        /// 属性名称
        /// </summary>
        public string AttrName { get; set; }
        /// <summary>
        /// 属性值
        /// </summary>
        public string AttrValue { get; set; }
    }
}
