namespace JSON.GTA.API.Contract
{
    /// <summary>
    /// The kind of a template kept on the account server.
    /// </summary>
    public enum TemplateType
    {
        AliNationalQuoteTemplate,
        TikTokProductBasis,

        /// <summary>
        /// 消息中心收藏的消息
        /// </summary>
        Favorites,

        /// <summary>
        /// 产品详情模板
        /// </summary>
        DetailsTemplate,

        /// <summary>
        /// Lazada cascade-property (vehicle fitment) templates
        /// </summary>
        CascadeProp
    }
}
