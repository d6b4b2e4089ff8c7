/*
 * Handles the size image in one of two modes fixed at construction. Remove shows the title "清空"
 * with NullDataTemplate as its editor key. Replace shows "替换" with ReplaceSizeImageProcessor and
 * requires an image. Process returns the argument in both modes. Because the default argument is
 * null, Remove turns each value into null unless an argument is supplied.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Entity;
using System.Collections.Generic;

namespace JSON.GTA.Shopee.BatchEdit.Processor
{
    /// <summary>
    /// 替换尺码图
    /// </summary>
    class SizeImageProcessor : ProcessorBase<string, string>
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public SizeImageProcessor(SizeImageProcessorType type)
        {
            // The mode is set once here and, with a private setter, cannot be changed from
            // outside.
            this.ProcessorType = type;
        }

        /// <summary>
        /// 处理器类型
        /// </summary>
        private SizeImageProcessorType ProcessorType { get; set; }

        /// <summary>
        /// 标题
        /// </summary>
        public override string Title
        {
            get 
            {
                // Title and DataTemplateKey test only for Remove, so every other type shows the
                // replace title and editor.
                if (this.ProcessorType == SizeImageProcessorType.Remove)
                {
                    return "清空";
                }
                return "替换";
            }
        }

        /// <summary>
        /// 编辑框的DataTemplateKey
        /// </summary>
        public override string DataTemplateKey
        {
            get 
            {
                if (this.ProcessorType == SizeImageProcessorType.Remove)
                {
                    return "NullDataTemplate";
                }
                return "ReplaceSizeImageProcessor"; 
            }
        }

        /// <summary>
        /// 获取参数的默认值
        /// </summary>
        /// <returns>默认值</returns>
        protected override string GetArgumentDefault()
        {
            return null;
        }

        /// <summary>
        /// 执行转换
        /// </summary>
        /// <param name="value">输入</param>
        /// <param name="argument">参数</param>
        /// <returns>输出</returns>
        protected override string Process(string value, string argument)
        {
            // The current image is ignored; each value becomes the argument.
            return argument;
        }

        /// <summary>
        /// 验证替换参数
        /// </summary>
        /// <param name="argument">参数</param>
        /// <returns>错误信息</returns>
        protected override string VerifyArgument(string argument)
        {
            // Only Replace mode demands a chosen image. Remove mode accepts any argument,
            // including null.
            if (this.ProcessorType == SizeImageProcessorType.Replace && argument.IsEmpty())
            {
                return "请选择一张要替换的图片";
            }
            return string.Empty;
        }
    }
}
