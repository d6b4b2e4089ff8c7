namespace Ms.Lazada.Sdk.Model.Request
{
    /// <summary>
    /// 公共参数 (the same common parameters as Ms.Lazada.PublicParams)
    /// </summary>
    public class PublicParams : Ms.Lazada.PublicParams
    {
    }
}
