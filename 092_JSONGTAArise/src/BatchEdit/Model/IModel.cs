using JSON.GTA.Arise.Entity;
using JSON.GTA.BatchEditBase;
using System;

namespace JSON.GTA.Arise.BatchEdit.Model
{
    /// <summary>
    /// 上架 - 批量处理必须实现的接口。此接口与前台逻辑关联。如果以后更改批量处理方式或逻辑，只需实现此接口即可。
    /// </summary>
    public interface IModel
    {
        /// <summary>
        /// 批处理类型
        /// </summary>
        string Title { get; }
        /// <summary>
        /// 分类-基本信息、价格与库存、物流信息、多表情、自定义
        /// </summary>
        string Category { get; set; }
        bool IsCommon { get; set; }
        /// <summary>
        /// 更新产品的类别、重量、标题等等
        /// </summary>
        /// <param name="product"></param>
        /// <param name="selectedProcessorIndex"></param>
        /// <param name="argument"></param>
        void Process(ref AriseProduct product, int selectedProcessorIndex, Object argument);
        /// <summary>
        /// 规则-比如替换、附近、前面 --- 类似于阿里巴巴
        /// </summary>
        IProcessor[] Processors { get; }
        /// <summary>
        /// 唯一类型
        /// </summary>
        bool IsUnique { get; }
        /// <summary>
        /// 信息是否排在前列
        /// </summary>
        bool IsTop { get; }
        /// <summary>
        /// 选中的规则索引
        /// </summary>
        int SelectedProcessorIndex { get; set; }
        /// <summary>
        /// 获取当前选中的规则
        /// </summary>
        /// <returns></returns>
        IProcessor GetSelectedProcessor();
    }
}
