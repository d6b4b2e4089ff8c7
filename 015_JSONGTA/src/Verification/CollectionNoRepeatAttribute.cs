/*
 * Rejects a list in which two items have the same value for the property named by KeyPropertyName.
 * Values are compared as strings, optionally ignoring case. A failure is returned as a
 * CompositeValidationResult whose message is ErrorMessageString formatted with the first
 * duplicated key. Values that are not IList always pass.
 */
using System.Collections;
using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace JSON.GTA.Verification
{
    /// <summary>
    /// 验证集合内的记录是否有重复
    /// </summary>
    public class CollectionNoRepeatAttribute : ValidateCollectionAttribute
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="keyPropertyName">集合的key条件</param>
        public CollectionNoRepeatAttribute(string keyPropertyName)
        {
            this.KeyPropertyName = keyPropertyName;
        }

        /// <summary>
        /// 记录的键名
        /// </summary>
        public string KeyPropertyName { get; set; }

        /// <summary>
        /// 是否忽略大小写
        /// </summary>
        public bool IgnoreCase { get; set; }

        /// <summary>
        /// 验证
        /// </summary>
        /// <param name="value"></param>
        /// <param name="validationContext"></param>
        /// <returns></returns>
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            CompositeValidationResult validationResults = null;
            IList list = value as IList;
            if (list != null)
            {
                PropertyInfo keyPropertyInfo = null;
                for (int i = 0; i < list.Count; i++)
                {
                    if (keyPropertyInfo == null)
                    {
                        // The key property is looked up once, from the first item's runtime type,
                        // and reused for every later item.
                        keyPropertyInfo = list[i].GetType().GetProperty(this.KeyPropertyName);

                    }
                    object keyPropertityValue = keyPropertyInfo.GetValue(list[i], null);
                    // Items with a null key are never compared, so several null keys do not count
                    // as duplicates.
                    if (keyPropertityValue != null)
                    {
                        for (int k = (i + 1); k < list.Count; k++)
                        {
                            object nextKeyPropertityValue = keyPropertyInfo.GetValue(list[k], null);
                            // Each item is compared only with the items after it, so every pair is
                            // checked once.
                            if (nextKeyPropertityValue != null && string.Compare(keyPropertityValue.ToString(), nextKeyPropertityValue.ToString(), this.IgnoreCase) == 0)
                            {
                                // Only the first duplicate found is reported; later matches just
                                // leave the inner loop. Example: keys "a", "B", "b" with
                                // IgnoreCase true give i=1 matching k=2, so the message is
                                // formatted with "B".
                                if (validationResults != null)
                                    break;
                                validationResults = new CompositeValidationResult(string.Format(this.ErrorMessageString, keyPropertityValue));
                                break;
                            }
                        }
                    }

                }
            }
            if (validationResults != null)
                return validationResults;
            return ValidationResult.Success;
        }
    }
}
