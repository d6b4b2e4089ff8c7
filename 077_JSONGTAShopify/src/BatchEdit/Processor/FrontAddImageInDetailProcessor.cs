using System;
using JSON.GTA.Shopyy.BatchEdit.Processor;
using JSON.GTA.Entity;

namespace JSON.GTA.Shopify.BatchEdit.Processor
{
    /// <summary>
    ///     前面添加内容。
    /// </summary>
    internal class FrontAddImageInDetailProcessor : AddImageInDetailProcessor
    {
        /// <summary>
        ///     初始化一个文本处理器实例。
        /// </summary>
        /// <param name="currentShop"> 店铺。 </param>
        /// <param name="selectOnlineImage"></param>
        public FrontAddImageInDetailProcessor(OnlineShop currentShop, Func<string> selectOnlineImage)
            : base(currentShop, selectOnlineImage)
        {
        }

        /// <summary>
        /// Display name shown in the processor list; the adding logic itself comes from
        /// AddImageInDetailProcessor.
        /// </summary>
        public override string Title { get { return "前面添加图片"; } }

        /// <summary>
        ///     获取完成对于的文本处理逻辑。
        /// </summary>
        /// <param name="value"> 操作前的值。 </param>
        /// <param name="argument"> 记录有对文本做处理需要的信息。 </param>
        /// <returns> 操作后的值。 </returns>
        protected override string _process(string value, string argument)
        {
            // The chosen image markup is placed before the existing description, so the image
            // comes first.
            return argument + value;
        }
    }
}
