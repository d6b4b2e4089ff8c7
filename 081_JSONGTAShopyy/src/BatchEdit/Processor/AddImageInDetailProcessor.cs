using System;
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
    abstract class AddImageInDetailProcessor : TextProcessorByString
    {

        public abstract override string Title { get; }

        readonly Func<string> _selectOnlineImage;

        protected abstract string _process(string value, string argument);

        public AddImageInDetailProcessor(OnlineShop currentShop, Func<string> selectOnlineImage)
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

        protected override string Process(string value, string argument)
        {
            return _process(value, string.Format("<Img src=\"{0}\" />", argument));
        }

        public override string DataTemplateKey
        {
            get { return "AddImageInDetailProcessor"; }
        }
        public RelayCommand<string> SelectImage { get; private set; }
        private void SelectImageExected(string type)
        {
            if (type == "OnlineBank")
            {
                Argument = _selectOnlineImage.Invoke();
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
                Argument = type == "Online" ? file.AbsoluteUri : file.LocalPath;
            else
                Argument = null;
        }
    }
}
