/*
 * Languages of product text. Aliases share a value, so 默认 and Init equal Default, and Chinese, CH
 * and zh equal zh_CN.
 */
namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// 商品文字的语言。名称按 ToString 存入数据库与接口，别名与其主名同值。
    /// </summary>
    public enum Locale
    {
        none,
        Default,
        默认 = Default,
        Init = Default,
        zh_CN,
        Chinese = zh_CN,
        CH = zh_CN,
        zh = zh_CN,
        en_US,
        en_MY
    }
}
