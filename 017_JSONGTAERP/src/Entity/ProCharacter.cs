/*
 * Converts product traits between nullable bool properties and one bitmask stored as int?, with
 * null standing for no traits. ChannelProDto builds a ChannelLogisticsProEnum mask from three
 * flags. ProductCharacterDto_Obsolete maps in both directions by reflection, pairing each property
 * with the ProductCharacterEnum member of the same name. ProductCharacterDto maps its five current
 * traits explicitly and still accepts the legacy IsLiquid and IsCosmetic inputs, folding "cosmetic
 * but not liquid" into IncludeNonLiquidCosmetic whichever of the two is set first.
 */
using JSON.GTA.ERP.Enum;
using System;
using System.Reflection;

namespace JSON.GTA.ERP.Entity
{
    [Obsolete("使用ProductCharacterDto")]
    public class ChannelProDto
    {
        /// <summary>
        /// 是否含电
        /// </summary>
        public bool? InCludeBattery { get; set; }
        /// <summary>
        /// 是否液体
        /// </summary>
        public bool? IsLquid { get; set; }
        /// <summary>
        /// 是否化妆品
        /// </summary>
        public bool? IsCosmetic { get; set; }
        /// <summary>
        /// 包裹属性
        /// </summary>
        public int? ChannelLogisticsPro()
        {
            // Only true values add a bit; false and null leave the mask unchanged. The first test
            // may assign directly because pro is still None.
            ChannelLogisticsProEnum pro = ChannelLogisticsProEnum.None;
            if (InCludeBattery.HasValue && InCludeBattery.Value)
            {
                pro = ChannelLogisticsProEnum.InCludeBattery;
            }
            if (IsLquid.HasValue && IsLquid.Value)
            {
                pro |= ChannelLogisticsProEnum.Lquid;
            }
            if (IsCosmetic.HasValue && IsCosmetic.Value)
            {
                pro |= ChannelLogisticsProEnum.Cosmetic;
            }
            // An empty mask is returned as null rather than 0, so callers see null for a product
            // with no traits.
            return pro != ChannelLogisticsProEnum.None ? (int?)pro : null;
        }
    }

    /// <summary>
    /// 商品特性 存储 LU等太暴力了 所有的属性都得在数据库字典里插入枚举值
    /// 不过DB端的枚举值不能用纯正的001 运算 否则程序端转换成枚举后 id不会移位
    /// PS:新版本的直接在数据库端 加移位计算
    /// </summary>
    [Obsolete("使用ProductCharacterDto")]
    public class ProductCharacterDto_Obsolete
    {
        /// <summary>
        /// 是否含电
        /// </summary>
        public bool? IncludeBattery { get; set; }

        /// <summary>
        /// 是否液体
        /// </summary>
        public bool? IsLiquid { get; set; }

        /// <summary>
        /// 是否化妆品
        /// </summary>
        public bool? IsCosmetic { get; set; }

        /// <summary>
        /// 是否纯电
        /// </summary>
        public bool? IsPureBattery { get; set; }

        /// <summary>
        /// 是否易碎
        /// </summary>
        public bool? IsFragile { get; set; }

        /// <summary>
        /// 是否粉末
        /// </summary>
        public bool? IsPowder { get; set; }

        /// <summary>
        /// 是否含金属
        /// </summary>
        public bool? IncludeMetal { get; set; }

        /// <summary>
        /// 是否易燃
        /// </summary>
        public bool? IsFlammable { get; set; }

        /// <summary>
        /// 得到商品特性
        /// </summary>
        /// <returns></returns>
        public int? GetProductCharacter()
        {
            // Delegates to the reflection-based builder below.
            return GetProductCharacterNew();
        }

        /// <summary>
        /// 获取商品特性(新版)
        /// 加新特性 切记需要特殊处理的话 要改这边的代码
        /// </summary>
        /// <returns></returns>
        private int? GetProductCharacterNew()
        {
            ProductCharacterEnum pro = ProductCharacterEnum.None;
            // Every readable and writable property whose exact name parses as a
            // ProductCharacterEnum member takes part. Renaming a property or an enum member drops
            // it from the mask, and a new property with a matching name joins without code
            // changes.
            foreach (var propertyInfo in GetType().GetProperties())
            {
                ProductCharacterEnum e;
                if (propertyInfo.CanRead && propertyInfo.CanWrite && System.Enum.TryParse(propertyInfo.Name, out e))
                {
                    // A null bool? boxes to null, so unset properties give null here and add
                    // nothing, the same as false.
                    bool? isSet = propertyInfo.GetValue(this, null) as bool?;
                    if (isSet != null && isSet.Value)
                    {
                        pro |= e;
                    }
                }
            }
            return pro != ProductCharacterEnum.None ? (int?)pro : null;
        }

        /// <summary>
        /// 获取商品特性(老版)
        /// </summary>
        /// <returns></returns>
        private int? GetProductCharacterOld()
        {
            // Builds the same mask from the eight named properties one by one; unlike the
            // reflection version, it ignores any other property that matches an enum name.
            ProductCharacterEnum pro = ProductCharacterEnum.None;
            if (IncludeBattery != null && IncludeBattery.Value)
            {
                pro = ProductCharacterEnum.IncludeBattery;
            }
            if (IsLiquid != null && IsLiquid.Value)
            {
                pro |= ProductCharacterEnum.IsLiquid;
            }
            if (IsCosmetic != null && IsCosmetic.Value)
            {
                pro |= ProductCharacterEnum.IsCosmetic;
            }
            if (IsPureBattery != null && IsPureBattery.Value)
            {
                pro |= ProductCharacterEnum.IsPureBattery;
            }
            if (IsFragile != null && IsFragile.Value)
            {
                pro |= ProductCharacterEnum.IsFragile;
            }
            if (IsPowder != null && IsPowder.Value)
            {
                pro |= ProductCharacterEnum.IsPowder;
            }
            if (IncludeMetal != null && IncludeMetal.Value)
            {
                pro |= ProductCharacterEnum.IncludeMetal;
            }
            if (IsFlammable != null && IsFlammable.Value)
            {
                pro |= ProductCharacterEnum.IsFlammable;
            }
            return pro != ProductCharacterEnum.None ? (int?)pro : null;
        }

        /// <summary>
        /// 获取商品的实例
        /// </summary>
        /// <param name="productCharacter"></param>
        /// <returns></returns>
        public static ProductCharacterDto GetInstance(int? productCharacter)
        {
            // Builds the current ProductCharacterDto type, not this obsolete class.
            return GetInstance<ProductCharacterDto>(productCharacter);
        }

        /// <summary>
        /// 获取商品的实例
        /// </summary>
        /// <param name="productCharacter"></param>
        /// <returns></returns>
        public static T GetInstance<T>(int? productCharacter) where T : ProductCharacterDto, new()
        {
            T productCharacterDto = null;
            // Null, zero and negative values give null instead of an empty DTO.
            if (productCharacter.HasValue && productCharacter.Value > 0)
            {
                ProductCharacterEnum pc = (ProductCharacterEnum)productCharacter.Value;
                if (pc != ProductCharacterEnum.None)
                {
                    productCharacterDto = new T();
                    // Each matched property is set to true or false, never left null. On
                    // ProductCharacterDto this also reaches the obsolete compatibility setters
                    // such as IsLiquid and IsCosmetic, which then run their legacy logic.
                    foreach (var p in productCharacterDto.GetType().GetProperties())
                    {
                        ProductCharacterEnum e;
                        if (p.CanRead && p.CanWrite && System.Enum.TryParse(p.Name, out e))
                        {
                            // A trait counts only when all of its bits are present: for pc =
                            // IncludeBattery | IsFragile, those two become true and every other
                            // matched property becomes false.
                            var isSet = (pc & e) == e;
                            p.SetValue(productCharacterDto, isSet, null);
                        }
                    }
                }
            }

            return productCharacterDto;
        }

        /// <summary>
        /// 用来兼容之前的字段名称（全局配置的地方是直接存储属性名称的）最新使用IsLiquid
        /// </summary>
        [Obsolete("用来兼容之前的字段名称（全局配置的地方是直接存储属性名称的）最新使用IsLiquid")]
        public bool? IsLquid
        {
            get
            {
                // Always null, so the reflection builder never counts this alias; its value only
                // flows into IsLiquid.
                return null;
            }
            set
            {
                //优先使用新字段(否则假如用户用了全局配置到的商品属性设置的话，默认取到是IsLquid，会把原先IsLiquid设置为空，却没有赋值，就会导致后续的打疤商品不正常）
                if (IsLiquid == null)
                {
                    // An explicit IsLiquid wins in either order: if set first it blocks this copy,
                    // and if set later it overwrites it.
                    IsLiquid = value;
                }
            }
        }
    }

    /// <summary>
    /// 商品特性 存储 LU等太暴力了 所有的属性都得在数据库字典里插入枚举值
    /// 不过DB端的枚举值不能用纯正的001 运算 否则程序端转换成枚举后 id不会移位
    /// PS:DB端的枚举值是4 8 16 32 64这样计算的 到时候读取的时候移动时就
    /// </summary>
    public class ProductCharacterDto
    {
        /// <summary>
        /// 包含电池
        /// </summary>
        public bool? IncludeBattery { get; set; }

        /// <summary>
        /// 包含非液态化妆品 
        /// 老：IsCosmetic && !IsLiquid
        /// 如果设置为包含了非液态化妆品，将不再是液态/膏状物（无粉质） 
        /// </summary>
        public bool? IncludeNonLiquidCosmetic { get; set; }

        /// <summary>
        /// 纯电池
        /// </summary>
        public bool? IsPureBattery { get; set; }

        /// <summary>
        /// 易碎
        /// </summary>
        public bool? IsFragile { get; set; }

        /// <summary>
        /// 包含特货
        /// </summary>
        public bool? IncludeSpecialItem { get; set; }

        /// <summary>
        /// 得到商品特性
        /// </summary>
        /// <returns></returns>
        public int? GetProductCharacter()
        {
            // Only the five current traits build the mask. GetValueOrDefault treats null as false,
            // and the obsolete compatibility properties never contribute.
            ProductCharacterEnum pro = ProductCharacterEnum.None;
            if (IncludeBattery.GetValueOrDefault())
            {
                pro = ProductCharacterEnum.IncludeBattery;
            }

            if (IncludeNonLiquidCosmetic.GetValueOrDefault())
            {
                pro |= ProductCharacterEnum.IncludeNonLiquidCosmetic;
            }

            if (IsPureBattery.GetValueOrDefault())
            {
                pro |= ProductCharacterEnum.IsPureBattery;
            }

            if (IsFragile.GetValueOrDefault())
            {
                pro |= ProductCharacterEnum.IsFragile;
            }

            if (IncludeSpecialItem.GetValueOrDefault())
            {
                pro |= ProductCharacterEnum.IncludeSpecialItem;
            }

            // For example, IncludeBattery and IsFragile give their combined bits, and no true
            // trait gives null.
            return pro != ProductCharacterEnum.None ? (int?)pro : null;
        }

        /// <summary>
        /// 获取商品的实例
        /// </summary>
        /// <param name="productCharacter"></param>
        /// <returns></returns>
        public static ProductCharacterDto GetInstance(int? productCharacter)
        {
            return GetInstance<ProductCharacterDto>(productCharacter);
        }

        /// <summary>
        /// 获取商品的实例
        /// </summary>
        /// <param name="productCharacter"></param>
        /// <returns></returns>
        public static T GetInstance<T>(int? productCharacter) where T : ProductCharacterDto, new()
        {
            T productCharacterDto = null;
            // Unlike the obsolete version, only traits found in the mask are set to true and the
            // rest stay null. Null, zero or negative input gives null.
            if (productCharacter.HasValue && productCharacter.Value > 0)
            {
                ProductCharacterEnum pc = (ProductCharacterEnum)productCharacter.Value;
                productCharacterDto = new T();

                if (BitAndOperation(pc, ProductCharacterEnum.IncludeBattery))
                {
                    productCharacterDto.IncludeBattery = true;
                }

                if (BitAndOperation(pc, ProductCharacterEnum.IsPureBattery))
                {
                    productCharacterDto.IsPureBattery = true;
                }

                // The current bit wins. Otherwise an older mask with IsCosmetic but not IsLiquid
                // still maps to IncludeNonLiquidCosmetic, while IsCosmetic together with IsLiquid
                // leaves it null.
                if (BitAndOperation(pc, ProductCharacterEnum.IncludeNonLiquidCosmetic))
                {
                    productCharacterDto.IncludeNonLiquidCosmetic = true;
                }
                else if (BitAndOperation(pc, ProductCharacterEnum.IsCosmetic) && !BitAndOperation(pc, ProductCharacterEnum.IsLiquid))
                {
                    //老：true && !false ->即：含化妆品并且不是液态/膏状物 转换为包含非液态化妆品
                    productCharacterDto.IncludeNonLiquidCosmetic = true;
                }

                if (BitAndOperation(pc, ProductCharacterEnum.IsFragile))
                {
                    productCharacterDto.IsFragile = true;
                }

                if (BitAndOperation(pc, ProductCharacterEnum.IncludeSpecialItem))
                {
                    productCharacterDto.IncludeSpecialItem = true;
                }
            }

            return productCharacterDto;
        }

        private static bool BitAndOperation(ProductCharacterEnum main, ProductCharacterEnum data)
        {
            // True only when every bit of data is in main, so a member spanning several bits needs
            // all of them.
            return (main & data) == data;
        }

        /// <summary>
        /// 兼容处理
        /// </summary>
        [Obsolete("兼容处理")]
        public bool? IsLiquid
        {
            // Reads as false whatever was set; the set value is kept in _isLiquid for the pairing
            // logic.
            get { return false; }
            set
            {
                // Null counts as not liquid.
                _isLiquid = value.GetValueOrDefault();
                // Either setter can complete the pair, so the result does not depend on which of
                // IsLiquid and IsCosmetic is deserialized first. A true value set here only by the
                // old pair is cleared again when IsLiquid turns out true.
                if (_isCosmetic && !_isLiquid)
                {
                    // Marks the flag as set by the legacy pair only if it was not already true. A
                    // true already present when the pair completes stays unmarked, so a later
                    // IsLiquid = true leaves it alone.
                    _legacySetNonLiquidCosmetic |= IncludeNonLiquidCosmetic != true;
                    IncludeNonLiquidCosmetic = true;
                }
                else if (_legacySetNonLiquidCosmetic)
                {
                    _legacySetNonLiquidCosmetic = false;
                    // Example: IsCosmetic = true arrives first while _isLiquid is still false, so
                    // the flag is turned on and marked; IsLiquid = true then lands here and resets
                    // it to null.
                    IncludeNonLiquidCosmetic = null;
                }
            }
        }

        private bool _isLiquid;

        /// <summary>
        /// 兼容处理
        /// </summary>
        [Obsolete("兼容处理")]
        public bool? IsCosmetic
        {
            // Reads as false; the set value is kept in _isCosmetic.
            get { return false; }
            set
            {
                _isCosmetic = value.GetValueOrDefault();
                // This setter only turns the flag on. A later IsCosmetic = false leaves it
                // unchanged, and only the IsLiquid setter clears it.
                if (_isCosmetic && !_isLiquid)
                {
                    _legacySetNonLiquidCosmetic |= IncludeNonLiquidCosmetic != true;
                    IncludeNonLiquidCosmetic = true;
                }
            }
        }

        private bool _isCosmetic;

        /// <summary>
        /// True while IncludeNonLiquidCosmetic holds a true that came from the legacy pair rather
        /// than from direct assignment.
        /// </summary>
        private bool _legacySetNonLiquidCosmetic;

        //兼容之前旧的逻辑 
        /// <summary>
        /// 兼容处理
        /// </summary>
        [Obsolete("兼容处理")]
        public bool? IsPowder { get; set; }
        /// <summary>
        /// 兼容之前旧的逻辑
        /// </summary>
        [Obsolete("兼容处理")]
        public bool? IncludeMetal { get; set; }
        /// <summary>
        /// 兼容之前旧的逻辑
        /// </summary>
        [Obsolete("兼容处理")]
        public bool? IsFlammable { get; set; }
    }

}
