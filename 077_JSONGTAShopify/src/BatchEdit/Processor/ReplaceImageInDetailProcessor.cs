/*
 * Replaces one image address with another throughout the description text, and provides a command
 * the editor can bind to for choosing the replacement. Process does a case-insensitive literal
 * replacement of the argument's FindValue.Src with ReplaceValue. SelectImage fills ReplaceValue
 * from the image-bank delegate, the online picker or the local file picker, depending on the
 * string passed to the command.
 */
using System;
using JSON.GTA.Shopyy.BatchEdit;
using System.Text.RegularExpressions;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Commands;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;

namespace JSON.GTA.Shopify.BatchEdit.Processor
{
    /// <summary>
    ///     替换图片的文本处理器。
    /// </summary>
    internal class ReplaceImageInDetailProcessor : TextProcessorBase<ReplaceImageInDetail>
    {
        private readonly Func<string> _selectOnlineImage;

        /// <summary>
        ///     初始化一个文本处理器实例。
        /// </summary>
        /// <param name="currentShop"> 店铺。 </param>
        /// <param name="selectOnlineImage"></param>
        public ReplaceImageInDetailProcessor(OnlineShop currentShop, Func<string> selectOnlineImage)
            : base(true)
        {
            // Checked in the constructor, so a missing picker fails when the processor is built
            // rather than when the command runs.
            if (selectOnlineImage is null)
            {
                throw new ArgumentNullException(nameof(selectOnlineImage));
            }

            _selectOnlineImage = selectOnlineImage;
            SelectImage = new RelayCommand<string>(SelectImageExected);
            CurrentShop = currentShop;
        }

        public OnlineShop CurrentShop { get; private set; }

        public override string Title { get { return "替换指定图片"; } }

        /// <summary>
        ///     获取处理文本的编辑控件的数据模板键值。
        /// </summary>
        public override string DataTemplateKey { get { return "ReplaceImageInDetailProcessor"; } }

        /// <summary>
        ///     获取参数的默认值。
        /// </summary>
        /// <returns> 参数的默认值。 </returns>
        protected override ReplaceImageInDetail GetArgumentDefault()
        {
            return new ReplaceImageInDetail();
        }

        /// <summary>
        ///     获取完成对于的文本处理逻辑。
        /// </summary>
        /// <param name="value"> 操作前的值。 </param>
        /// <param name="argument"> 记录有对文本做处理需要的信息。 </param>
        /// <returns> 操作后的值。 </returns>
        protected override string Process(string value, ReplaceImageInDetail argument)
        {
            // Regex.Escape turns the src into a literal pattern. ReplaceValue is still read as a
            // replacement pattern, so a $ in it is treated as a substitution token.
            return Regex.Replace(value, Regex.Escape(argument.FindValue.Src), argument.ReplaceValue, RegexOptions.IgnoreCase);
        }

        public RelayCommand<string> SelectImage { get; private set; }

        /// <summary>
        /// The type string "OnlineBank" selects the injected delegate, "Online" selects the online
        /// picker, and any other value selects the local file picker.
        /// </summary>
        private void SelectImageExected(string type)
        {
            if (type == "OnlineBank")
                Argument.ReplaceValue = _selectOnlineImage();
            else
            {
                // A cancelled or failed pick sets ReplaceValue to null.
                bool result;
                Uri uri;
                if (type == "Online")
                {
                    result = SelectImageHelper.SelectOnlineImage(out uri);
                }
                else
                {
                    result = SelectImageHelper.SelectLocalImage(out uri);
                }

                // The full address is kept for online picks, LocalPath for local picks.
                if (result) Argument.ReplaceValue = type == "Online" ? uri.AbsoluteUri : uri.LocalPath;
                else Argument.ReplaceValue = null;

            }

        }
    }
}
