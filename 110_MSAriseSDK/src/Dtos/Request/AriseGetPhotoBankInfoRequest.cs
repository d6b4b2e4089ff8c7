namespace MS.Arise.SDK.Dtos.Request
{
    /// <summary>
    /// 图片 全部分组请求参数
    /// </summary>
    public class AriseGetPhotoBankInfoRequest
    {

    }
}
