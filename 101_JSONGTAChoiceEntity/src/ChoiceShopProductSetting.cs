/*
 * Holds two on/off options for Choice platform SKU products: whether product titles are
 * synchronised and whether repeat publishing is allowed. Each is a property that calls
 * OnPropertyChanged with its own name when assigned.
 */
using JSON.GTA.Entity;

namespace JSON.GTA.Choice.Entity
{
    /// <summary>
    /// Choice平台Sku 商品设置
    /// </summary>
    public class ChoiceShopProductSetting : NotifyPropertyBase
    {
        //是否同步商品标题
        private bool _isSynchronousProduct;
        /// <summary>
        /// 是否同步商品标题
        /// </summary>
        public bool IsSynchronousProduct
        {
            get { return _isSynchronousProduct; }
            set
            {
                // Only a real change is stored and reported, so assigning the current value again
                // calls nothing.
                if (_isSynchronousProduct != value)
                {
                    _isSynchronousProduct = value;
                    OnPropertyChanged(nameof(IsSynchronousProduct));
                }
            }
        }

        /// <summary>
        ///  是否允许重复发布
        /// </summary>
        private bool _isTitleRepeat;
        /// <summary>
        /// 是否允许重复发布
        /// </summary>
        public bool IsTitleRepeat
        {
            get { return _isTitleRepeat; }
            set
            {
                if (_isTitleRepeat != value)
                {
                    _isTitleRepeat = value;
                    OnPropertyChanged(nameof(IsTitleRepeat));
                }
            }
        }

    }


}
