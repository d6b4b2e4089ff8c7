using JSON.GTA.Validate;
using JSON.GTA.API.Contract;

namespace JSON.GTA.ValidateHandler
{
    /// <summary>
    /// Validates a field value against the rules of one platform, either on its own or compared
    /// with a second value.
    /// </summary>
    public interface IValidateHandler
    {
        /// <summary>
        /// 校验指定平台的指定验证类型的值是否符合该渠道规定.
        /// </summary>
        /// <param name="shopType">目标平台 最好先需要验证的平台,不要多平台验证,以免返回空值.</param>
        /// <param name="PropertyType">验证类型</param>
        /// <param name="value">需要校验的值</param>
        /// <returns>结果集</returns>
        ValidateResult Validate(ShopType shopType, PropertyType PropertyType, object value);
        /// <summary>
        /// 和指定对象的某个属性值进行比对验证
        /// 使用情景: 当价格属性输入 大于如何售价或者小于如何售价时调用验证。
        /// </summary>
        /// <param name="shopType">目标平台,最好先需要验证的平台,不要多平台验证</param>
        /// <param name="PropertyType">验证类型</param>
        /// <param name="inputValue">为验证的输入值</param>
        /// <param name="validateValue">验证值,和未验证值进行比对</param>
        /// <returns>结果集</returns>
        ValidateResult Validate(ShopType shopType, PropertyType PropertyType, object inputValue, object validateValue);
    }
}
