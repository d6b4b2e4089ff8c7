/*
 * Looks up a custom attribute of a given type on a named member of a type through reflection,
 * returning whether one was found.
 */
using System;
using System.Linq;

namespace JSON.GTA.Utilities
{
    using System.Reflection;

    /// <summary>
    /// 应用程序反射实用工具
    /// </summary>
    public static class ReflectionHepler
    {
        /// <summary>
        /// 尝试获取指定类型的实体属性了给定的自定义特性
        /// </summary>
        /// <typeparam name="T">要检查的自定义特性类型</typeparam>
        /// <param name="type">实体类</param>
        /// <param name="propertyName">指定实体类中属性</param>
        /// <param name="attr">作为out参数返回的自定义特性实例</param>
        /// <returns>布尔值，用于判断自定义特性是否存在</returns>
        public static bool TryGetCustomAttribute<T>(Type type, string propertyName, out T attr)
            where T : Attribute
        {
            // GetMember matches members of any kind by name, not only properties. When several
            // share the name, such as overloads, only the first is checked.
            var info = type.GetMember(propertyName);
            if (info != null && info.Length > 0)
            {
                // If more than one attribute of type T is applied, only the first one returned is
                // kept.
                attr = info[0].GetCustomAttributes(typeof(T), true).FirstOrDefault() as T;
            }
            else
            {
                attr = null;
            }
            return attr != null;
        }
    }
}
