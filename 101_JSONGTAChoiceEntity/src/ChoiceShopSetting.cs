/*
 * Gathers a Choice shop's settings: the nested SKU product setting, a flag for whether all shops
 * share that setting, infringement-detection options and a list of banned words. The whole object
 * is turned into a string and back through GenericSerializer. Only ProductSetting and
 * AllShopProductSettingConsistent call OnPropertyChanged; the infringement and word-list
 * properties are plain field accessors. DeSerialization never lets an exception or a null result
 * escape, and hands back a fresh default instance instead.
 */
using JSON.GTA.Ali.Entity;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;





namespace JSON.GTA.Choice.Entity
{
    /// <summary>
    /// choice店铺的设置类
    /// </summary>
    public class ChoiceShopSetting : NotifyPropertyBase,IShopSetting
    {

        /// <summary>
        /// Choice平台Sku商品设置
        /// </summary>
        public ChoiceShopProductSetting ProductSetting
        {
            get { return _productSetting; }
            set
            {
                if (_productSetting != value)
                {
                    _productSetting = value;
                    OnPropertyChanged(nameof(ProductSetting));
                }
            }
        }
        /// <summary>
        /// Starts as a new ChoiceShopProductSetting, so ProductSetting is non-null unless a caller
        /// assigns null.
        /// </summary>
        private ChoiceShopProductSetting _productSetting = new ChoiceShopProductSetting();
        //是否全部店铺Choice平台Sku商品设置是一致的
        private bool _allShopProductSettingConsistent;

        /// <summary>
        /// 是否全部店铺Choice平台Sku商品设置是一致的
        /// </summary>
       public bool AllShopProductSettingConsistent
        {
            get { return _allShopProductSettingConsistent; }
            set
            {
                if (_allShopProductSettingConsistent != value)
                {
                    _allShopProductSettingConsistent = value;
                    OnPropertyChanged(nameof(AllShopProductSettingConsistent));
                }
            }
        }

        #region 侵权类型
        /// <summary>
        /// 侵权项
        /// </summary>
        private ChoiceTortField _tortFields = ChoiceTortField.Etc;
        public ChoiceTortField TortFields
        {
            get
            {
                return _tortFields;
            }

            set
            {
                _tortFields = value;
            }
        }
        /// <summary>
        /// 侵权匹配方法
        /// </summary>
        private DetectionType[] _detectionType = { DetectionType.All, DetectionType.Keyword};
        /// <summary>
        /// The getter hands out the array itself, so changing its elements alters this setting
        /// directly and calls no notification. The default holds two entries, All and Keyword.
        /// </summary>
        public DetectionType[] DetectionTypes
        {
            get
            {
                return _detectionType;
            }

            set
            {
                _detectionType = value;
            }
        }
        /// <summary>
        /// 是否直接放入垃圾站
        /// </summary>
       private bool _isAutoRemoveTort;
        public bool IsAutoRemoveTort
        {
            get
            {
                return _isAutoRemoveTort;
            }

            set
            {
                _isAutoRemoveTort = value;
            }
        }
        /// <summary>
        /// 选择侵权处理方式
        /// </summary>
        private TortActionType _tortActionType; 
         public TortActionType SelectTortActionType
        {
            get
            {
                return _tortActionType;
            }

            set
            {
                _tortActionType = value;
            }
        }


        #endregion

        #region 文字核对

        /// <summary>
        /// 禁词库
        /// </summary>
        private string[] _ofWordcquireData;
        /// <summary>
        /// 禁词库
        /// </summary>
        public string[] OfWordcquireData
        {
            get
            {
                // _ofWordcquireData has no initialiser, so this returns null until something
                // assigns it.
                return _ofWordcquireData;
            }

            set
            {
                _ofWordcquireData = value;
            }
        }


        #endregion



        /// <summary>
        /// 序列化
        /// </summary>
        /// <returns></returns>
        public string Serialization() {
            // The returned string is what DeSerialization expects back as settingstring.
            return GenericSerializer.Serialize(this);
        }
        /// <summary>
        /// 设置反序列化
        /// </summary>
        /// <param name="settingstring"></param>
        /// <returns></returns>
        public IShopSetting DeSerialization(string settingstring) {
            try {
                // The current instance's values are not used; the result is a separate object
                // built from settingstring alone.
                var result = GenericSerializer.Deserialize<ChoiceShopSetting>(settingstring);
                // A null result and any exception both end in a new ChoiceShopSetting with its
                // defaults. Callers therefore always receive a non-null IShopSetting, and a bad
                // string silently gives up the stored settings.
                return result == null ? new ChoiceShopSetting() : result;
            } catch {
                return new ChoiceShopSetting();
            }
        }
    }
}
