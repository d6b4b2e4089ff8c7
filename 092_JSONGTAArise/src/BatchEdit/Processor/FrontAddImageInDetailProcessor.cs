/*
 * Puts the argument in front of the current value; everything else comes from
 * AddImageInDetailProcessor.
 */
using JSON.GTA.Arise.Entity;

namespace JSON.GTA.Arise.BatchEdit.Processor
{
    internal class FrontAddImageInDetailProcessor : AddImageInDetailProcessor
    {
        public FrontAddImageInDetailProcessor()
        {
        }

        public override string Title
        {
            get
            {
                return "前面添加图片";
            }
        }

        protected override string _process(string value, string argument)
        {
            // Value "<p>a</p>" with argument "<img>" gives "<img><p>a</p>". A null on either side
            // counts as empty.
            return argument + value;
        }
    }
}
