/*
 * Checks that a collection's element count lies in the inclusive range MinCount to MaxCount given
 * to the constructor. A null value passes only when MinCount is 0. For types that implement
 * ICollection`1, the count is read by reflection from a Count property, or from Length if there is
 * no Count. It is then replaced by the non-generic ICollection.Count when that interface is
 * present.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Reflection;
using System.Collections;

namespace JSON.GTA.Verification
{
    /// <summary>
    /// 验证集合内记录数量是否在指定的范围內
    /// </summary>
    public class CollectionCountRangeAttribute : ValidationAttribute
    {
        public CollectionCountRangeAttribute(uint minCount, uint maxCount)
        {
            this.MinCount = minCount;
            this.MaxCount = maxCount;
        }

        /// <summary>
        /// 重载父类
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public override bool IsValid(object value)
        {
            if (value == null)
            {
                if (this.MinCount > 0)
                    return false;
                else
                    return true;
            }

            int count = 0;
            // The generic interface is matched by its name. If the type has neither a Count nor a
            // Length property, validation fails outright.
            if (value.GetType().GetInterface("ICollection`1") != null)
            {
                System.Reflection.PropertyInfo propertyInfo = value.GetType().GetProperty("Count");
                if (propertyInfo == null)
                {
                    propertyInfo = value.GetType().GetProperty("Length");
                    if (propertyInfo == null)
                    {
                        return false;
                    }
                }

                object objCount = propertyInfo.GetValue(value, null);
                if (objCount == null) return false;
                count = Convert.ToInt32(objCount);
            }

            // A value that implements neither collection interface keeps count 0.
            if (value is ICollection)
            {
                count = (value as ICollection).Count;
            }
            // Example: with MinCount 1 and MaxCount 5, a list of 6 items fails the second check,
            // and a non-collection value fails the first.
            if (this.MinCount > count) return false;
            if (this.MaxCount < count) return false;
            return true;
        }

        /// <summary>
        /// 最大数量
        /// </summary>
        public uint MaxCount { get; set; }

        /// <summary>
        /// 最小数量
        /// </summary>
        public uint MinCount { get; set; }
    }
}
