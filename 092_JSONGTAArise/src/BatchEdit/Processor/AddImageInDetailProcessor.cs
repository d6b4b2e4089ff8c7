/*
 * Base for processors that insert an image into a detail text field. Process wraps the selected
 * image address in an <Img src="..." /> tag and passes the tag to the subclass's _process, which
 * decides where it goes. The SelectImage command fills Argument from an online or local picker.
 */
namespace JSON.GTA.Arise.BatchEdit.Processor
{
    using JSON.GTA.BatchEditBase;
    using JSON.GTA.Commands;
    using JSON.GTA.ControlLibrary;
    using System;

    /// <summary>
    /// 在详情字段任意位置插入图片.
    /// </summary>
    abstract class AddImageInDetailProcessor : TextProcessorByString
    {
        public AddImageInDetailProcessor() : base(true)
        {
            SelectImage = new RelayCommand<string>(SelectImageExected);
        }

        protected override string Process(string value, string argument)
        {

            // The argument is placed into the src attribute without escaping.
            return _process(value, $"<Img src=\"{argument}\" />");
        }

        protected abstract string _process(string value, string argument);

        public override string DataTemplateKey
        {
            get
            {
                return "AddImageInDetailProcessor";
            }
        }

        public abstract override string Title { get; }

        public RelayCommand<string> SelectImage { get; private set; }

        private void SelectImageExected(string type)
        {
            Uri uri;
            bool isOk;

            if (type == "Online")
                isOk = SelectImageHelper.SelectOnlineImage(out uri, false);
            else
                isOk = SelectImageHelper.SelectLocalImage(out uri, false);

            if (isOk)
                Argument = type == "Online" ? uri.AbsoluteUri : uri.LocalPath;
            else
                Argument = null;
        }
    }
}
