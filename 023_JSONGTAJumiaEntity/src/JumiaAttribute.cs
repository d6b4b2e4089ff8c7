/*
 * A plain holder of three settable strings, all null until set; nothing in it fills or checks
 * Error.
 */
namespace JSON.GTA.Jumia.Entity
{
    /// <summary>
    /// 商品属性值（提交名与值）；Error 为该属性的校验信息
    /// </summary>
    public class JumiaAttribute
    {
        public string Name { get; set; }

        public string AttrValue { get; set; }

        public string Error { get; set; }
    }
}
