namespace Ms.Lazada
{
    /// <summary>
    /// 请求模型基类
    /// </summary>
    public class BaseModel
    {
    }
}
