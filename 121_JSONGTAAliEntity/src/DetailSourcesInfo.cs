/*
 * Pairs a detail source, computer or phone, with whether there is a detail there.
 */
namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// 某一端（电脑/手机）是否有详情
    /// </summary>
    public class DetailSourcesInfo
    {
        public DetailSourcesType SourceType { get; set; }

        public bool IsHave { get; set; }
    }
}
