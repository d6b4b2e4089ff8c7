using System;
using System.Text.RegularExpressions;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Commands;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;

#if WPF
namespace JSON.GTA.Shopyy.BatchEdit.Processor
#else
namespace GTA.Collect.BatchEdit.Processor
#endif
{
    /// <summary>
    /// 替换指定图片
    /// </summary>
    class ReplaceImageInDetailProcessor : TextProcessorBase<ReplaceImageInDetail>
    {
        readonly Func<string> _selectOnlineImage;
        public ReplaceImageInDetailProcessor(OnlineShop currentShop, Func<string> selectOnlineImage)
            : base(true)
        {
            if (selectOnlineImage == null)
                throw new ArgumentNullException("selectOnlineImage");

            _selectOnlineImage = selectOnlineImage;
            SelectImage = new RelayCommand<string>(SelectImageExected);
            CurrentShop = currentShop;
        }

        /// <summary>
        /// 当前店铺
        /// </summary>
        public OnlineShop CurrentShop { get; private set; }

        /// <summary>
        /// 标题
        /// </summary>
        public override string Title
        {
            get { return "替换指定图片"; }
        }

        /// <summary>
        /// DataTemplateKey
        /// </summary>
        public override string DataTemplateKey
        {
            get { return "ReplaceImageInDetailProcessor"; }
        }
        protected override ReplaceImageInDetail GetArgumentDefault()
        {
            return new ReplaceImageInDetail();
        }
        protected override string Process(string value, ReplaceImageInDetail argument)
        {
            return Regex.Replace(value, Regex.Escape(argument.FindValue.Src), argument.ReplaceValue, RegexOptions.IgnoreCase);
        }
        public RelayCommand<string> SelectImage { get; private set; }
        private void SelectImageExected(string type)
        {
            if (type == "OnlineBank")
            {
                Argument.ReplaceValue = _selectOnlineImage.Invoke();
                return;
            }
            // 选择本地或网络图片
            Uri file;
            bool isSelected;
            if (type == "Online")
                isSelected = SelectImageHelper.SelectOnlineImage(out file, false);
            else
                isSelected = SelectImageHelper.SelectLocalImage(out file, false);

            if (isSelected)
                Argument.ReplaceValue = type == "Online" ? file.AbsoluteUri : file.LocalPath;
            else
                Argument.ReplaceValue = null;
        }
    }

}
