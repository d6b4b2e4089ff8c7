/*
 * Applies one of two image-trimming edits chosen at construction: RemoveImages keeps only the
 * first N images, and RemoveAppointImages removes the image at a 1-based position. The edit type
 * also picks the displayed title and the data template key, and the integer argument starts at 1.
 */
using System.Collections.Generic;
using System.Linq;
using JSON.GTA.Jumia.Entity;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Entity;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;
using JSON.GTA.Commands;
using JSON.GTA.BasicLibrary;

namespace JSON.GTA.Jumia.BatchEdit.Processor
{
    class SimpleImagesProcessor : ProcessorBase<string[], int>
    {
        private readonly ProductImageBatchEdit _editType;
        private readonly OnlineShop _currentShop;

        public SimpleImagesProcessor(OnlineShop currentShop, ProductImageBatchEdit editType) { _editType = editType; _currentShop = currentShop; }

        public override string Title
        {
            get { return DisplayHelper.GetDisplayName(_editType); }
        }

        public override string DataTemplateKey
        {
            get
            {
                if (_editType == ProductImageBatchEdit.RemoveImages) return "RemoveImagesProcessor";
                if (_editType == ProductImageBatchEdit.RemoveAppointImages) return "RemoveAppointImagesProcessor";

                // Other edit types have no template.
                return string.Empty;
            }
        }

        protected override int GetArgumentDefault()
        {
            return 1;
        }
        protected override string[] Process(string[] value, int argument)
        {
            // A product with no images is skipped.
            if (value == null)
                return value;
            if (_editType == ProductImageBatchEdit.RemoveImages)
            {
                // Keeps the first argument images, so five images with argument 3 leave the first
                // three. Zero, or a count at least the list length, leaves the list as it is.
                if (argument > 0 && value.Length > argument)
                    return value.Take(argument).ToArray();
                return value;
            }
            if (_editType == ProductImageBatchEdit.RemoveAppointImages)
            {
                var images = value.ToList();
                // Removes the image at the 1-based position, so 2 drops the second, also when its
                // URI is repeated.
                if (argument > 0 && value.Length >= argument)
                    images.RemoveAt(argument - 1);
                return images.ToArray();
            }
            // Any other edit type returns the images unchanged.
            return value;
        }

        /// <summary>
        /// RemoveImages accepts 0 to 7 and the other edit type accepts 0 to 8. Zero passes the
        /// check but makes Process leave the list unchanged.
        /// </summary>
        protected override string VerifyArgument(int argument)
        {
            if (_editType == ProductImageBatchEdit.RemoveImages)
            {
                if (argument >= 0 && argument < 8)
                    return string.Empty;
            }
            else
            {
                if (argument >= 0 && argument <= 8)
                    return string.Empty;
            }
            return "无效的参数";
        }
    }
}
