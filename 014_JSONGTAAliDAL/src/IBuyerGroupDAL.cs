using System;
using JSON.GTA.Ali.Entity;
using System.Collections.ObjectModel;

namespace JSON.GTA.Ali.DAL
{
    /// <summary>
    /// Buyer tags are exposed as an ObservableCollection, so bound views see its changes. Save
    /// takes the new name and description as separate arguments beside the group.
    /// </summary>
    public interface IBuyerGroupDAL
    {
        /// <summary>
        /// 买家标签
        /// </summary>
        ObservableCollection<AliBuyerGroup> Datas { get; }

        /// <summary>
        /// 保存买家标签
        /// </summary>
        /// <param name="group">买家标签</param>
        void Save(AliBuyerGroup group, String groupName, string groupDesc);

        /// <summary>
        /// 删除买家标签
        /// </summary>
        void Delete(AliBuyerGroup group);
    }
}
