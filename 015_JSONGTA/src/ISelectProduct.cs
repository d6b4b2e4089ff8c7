using JSON.GTA.Entity;
using JSON.GTA.Utilities;

using System;

namespace JSON.GTA
{
    /// <summary>
    /// 查询产品
    /// </summary>
    public interface ISelectProduct
    {
        /// <summary>
        /// 是否为选择状态，用于产品管理界面查询
        /// </summary>
        bool IsSelected { get; }

        /// <summary>
        /// 获取已选择的数据，用于产品管理界面查询
        /// 1 先传入一个ICrossPlatform[]的子类，然后就可以跨平台复制
        /// 如果有必要还可以通过IsLoadProperty选择是否要查询详情，不查询详情则不可跨平台复制
        /// </summary>
        /// <param name="isLoadProperty"></param>
        /// <param name="callback"></param>
        void AsyncGetSelectedItemsForDatail(bool isLoadProperty, Action<ThreadProxyCallbackResult> callback);

        /// <summary>
        /// 设置加载进度
        /// </summary>
        Action<int, int> SetLoadProgress { get; set; }

        /// <summary>
        /// 获取已经选择的产品Id
        /// </summary>
        int[] SelectedItemsId { get; set; }

        /// <summary>
        /// 同步获取所有选中的产品，不支持详情
        /// </summary>
        /// <returns></returns>
        ICrossPlatform[] GetSelectedItems();
    }
}
