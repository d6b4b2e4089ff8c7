using System.ComponentModel;

namespace JSON.GTA.Shopee.BLL
{
    /// <summary>
    /// 产品业务逻辑
    /// </summary>
    public partial class ProductBLL : INotifyPropertyChanged
    {
    }
}
