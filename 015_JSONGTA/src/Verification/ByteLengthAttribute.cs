/*
 * Validates that a value's string form has a length, as measured by StringUtility.CountByteNumber,
 * between MinimumLength and MaximumLength inclusive. The constructor fixes the upper bound and
 * starts the lower bound at 0, which can be raised later through the public setter. Both IsValid
 * overloads apply the same range check; the context overload also returns early for null or empty
 * input.
 */
using System.ComponentModel.DataAnnotations;
using System.Data.SqlClient;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;

namespace JSON.GTA.Verification
{
    public class ByteLengthAttribute : ValidationAttribute
    {
        #region 构造函数
        public ByteLengthAttribute(int maximumLength)
        {
            this.MaximumLength = maximumLength;
            this.MinimumLength = 0;
        }

        #endregion

        #region 属性

        /// <summary>
        /// 最大长度
        /// </summary>
        public int MaximumLength { get; private set; }

        /// <summary>
        /// 最小长度
        /// </summary>
        public int MinimumLength { get; set; }
        #endregion

        #region 父类重载

        /// <summary>
        /// 验证
        /// </summary>
        /// <param name="value"></param>
        /// <param name="validationContext"></param>
        /// <returns></returns>
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            // Null or empty input passes only while MinimumLength is 0; otherwise it falls through
            // to the range check, with null counted as length 0.
            if (value == null || string.IsNullOrEmpty(value.ToString()))
            {
                if (MinimumLength == 0)
                {
                    return ValidationResult.Success;
                }
            }

            int length = value == null ? 0 : StringUtility.CountByteNumber(value.ToString());
            if (length < this.MinimumLength || length > this.MaximumLength)
            {
                return new ValidationResult(this.ErrorMessageString);
            }
            return ValidationResult.Success;
        }

        /// <summary>
        /// This overload has no empty-input shortcut: null becomes length 0 and passes only when
        /// MinimumLength is 0 or less.
        /// </summary>
        public override bool IsValid(object value)
        {
            int length = 0;
            if (value != null)
            {
                length = StringUtility.CountByteNumber(value.ToString());
            }
            return length >= this.MinimumLength && length <= this.MaximumLength;
        }
        #endregion
    }
}
