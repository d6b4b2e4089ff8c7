/*
 * Adds the argument after the current value; everything else comes from AddImageInDetailProcessor.
 */
using JSON.GTA.Arise.Entity;

namespace JSON.GTA.Arise.BatchEdit.Processor
{
    internal class BehindAddImageInDetailProcessor : AddImageInDetailProcessor
    {
        public BehindAddImageInDetailProcessor()
        {
        }

        public override string Title
        {
            get
            {
                return "后面添加图片";
            }
        }

        protected override string _process(string value, string argument)
        {
            // Plain concatenation: value "<p>a</p>" with argument "<img>" gives "<p>a</p><img>". A
            // null on either side counts as empty under string +.
            return value + argument;
        }
    }
}
