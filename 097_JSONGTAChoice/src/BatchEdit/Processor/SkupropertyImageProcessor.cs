/*
 * Sets a custom image on the SKU properties that match a chosen category, attribute and attribute
 * value. The shop passed to the constructor is used to build the default
 * ProductSkuPropertyImageAttributeArgument. The SelectImage command fills that argument's
 * SkuImageVal from an online or a local image picker, and Process then applies the image to each
 * SkuPropertyInfo.
 */
using JSON.GTA.Ali.Entity;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Choice.BatchEdit.Model;
using JSON.GTA.Commands;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using System;
using System.Windows;

namespace JSON.GTA.Choice.BatchEdit.Processor
{
    /// <summary>
    /// 处理器：修改颜色属性图片。
    /// </summary>
    class SkupropertyImageProcessor : ProcessorBase<SkuPropertyInfo, ProductSkuPropertyImageAttributeArgument>
    {
        readonly OnlineShop _currentShop;
        public SkupropertyImageProcessor(OnlineShop currentShop)
        {
            if (currentShop == null)
            {
                throw new ArgumentNullException("currentShop");
            }
            this._currentShop = currentShop;
            // The command's string parameter selects the image source.
            this.SelectImage = new RelayCommand<string>(SelectImageExected);
        }
        public override string DataTemplateKey
        {
            get { return "SkupropertyImageProcessor"; }
        }
        public override string Title
        {
            get { return "修改属性图片"; }
        }
        protected override ProductSkuPropertyImageAttributeArgument GetArgumentDefault()
        {
            return new ProductSkuPropertyImageAttributeArgument(this._currentShop);
        }

        public RelayCommand<string> SelectImage { get; private set; }
        void SelectImageExected(string type)
        {
            Uri imageUri;
            bool retVal;
            // Only the exact string Online chooses the online picker; any other parameter,
            // including null, uses the local picker.
            if (type == "Online")
            {
                retVal = SelectImageHelper.SelectOnlineImage(out imageUri, true);
            }
            else
            {
                retVal = SelectImageHelper.SelectLocalImage(out imageUri, true);
            }
            if (retVal)
            {
                // The LocalPath of the chosen Uri is stored, while a cancelled pick clears the
                // image path.
                this.Argument.SkuImageVal = imageUri.LocalPath;
            }
            else
            {
                this.Argument.SkuImageVal = null;
            }
        }
        protected override SkuPropertyInfo Process(SkuPropertyInfo value, ProductSkuPropertyImageAttributeArgument argument)
        {
            if (argument != null)
            {
                if (value.SkuPropertyList != null)
                {
                    // Items whose category differs from the chosen one are returned unchanged.
                    if (value.CategoryId == argument.SelectedCategoryId)
                    {
                        foreach (var item in value.SkuPropertyList)
                        {
                            // Only properties that match both the attribute id and the attribute
                            // value id get the image. For example, a choice of attribute 10 and
                            // value 20 leaves an item with attribute 10 and value 21 untouched.
                            if (item.AttrId == argument.SelectedAttribute.Id && item.AttrValueId == argument.SelectedSkuAttribute.Id)
                            {
                                item.CustomImage = AliProductImage.Create(argument.SkuImageVal);
                            }
                        }
                    }
                }
            }
            return value;
        }
    }
}
