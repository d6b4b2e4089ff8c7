/*
 * Reflection and parsing helpers for enums: parse text with a fallback or into null, list every
 * member, read a member's Description or Display attribute, and get its number. Parsing goes
 * through Enum.TryParse, which matches names case-sensitively and also accepts numeric text, even
 * text such as "99" that names no member.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace GTA.Collect.Model.Enum
{
    public static class EnumUtils
    {
        public static T ParseEnum<T>(string s) where T : struct
        {
            // Falls back to default(T), so text that fails to parse yields the member numbered 0.
            return ParseEnum<T>(s, default(T));
        }

        public static T ParseEnum<T>(string s, T defaultVal) where T : struct
        {
            T ret;
            // For example, ParseEnum("Count", MapType.None) gives MapType.Count, while "count"
            // gives MapType.None because matching is case-sensitive.
            return System.Enum.TryParse(s, out ret) ? ret : defaultVal;
        }

        public static T? ParseEnumOrNull<T>(string s) where T : struct
        {
            T ret;
            if (!System.Enum.TryParse(s, out ret))
                return null;

            return ret;
        }

        public static List<T> EnumToList<T>() where T : struct
        {
            //反射加载类型
            Type type = typeof(T);
            //获取字段集合
            FieldInfo[] fieldInfos = type.GetFields(BindingFlags.Public | BindingFlags.Static);
            List<T> ListData = new List<T>();

            // Reads each public static field, and an enum has one per declared name, so aliases
            // such as ImportType.API add extra entries with repeated values.
            foreach (var item in fieldInfos)
            {
                T member = (T)item.GetValue(null);
                ListData.Add(member);
            }
            return ListData;
        }

        public static string GetEnumDesc<T>(string strVal) where T : struct
        {
            //反射加载类型
            Type type = typeof(T);
            //获取字段集合
            FieldInfo[] fieldInfos = type.GetFields(BindingFlags.Public | BindingFlags.Static);
            //遍历字段集合
            foreach (var item in fieldInfos)
            {
                // Precondition: the matched member carries a Description attribute, since
                // attributes[0] is read directly.
                if (item.Name == strVal)
                {
                    //找到描述字段对象集合
                    var attributes = item.GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);
                    //比较并返第一个描述字段内容并返回
                    return ((System.ComponentModel.DescriptionAttribute)attributes[0]).Description;
                }
            }
            //没找到返回null
            return null;
        }
        public static string GetEnumDesc<T>(this T val) where T : struct
        {
            //反射加载类型
            Type type = typeof(T);
            //获取字段集合
            FieldInfo[] fieldInfos = type.GetFields(BindingFlags.Public | BindingFlags.Static);
            // ToString returns the member name, or numeric text for an undefined value, which
            // matches no field and so yields an empty string.
            string strVal = val.ToString();
            //遍历字段集合
            foreach (var item in fieldInfos)
            {
                if (item.Name == strVal)
                {
                    //找到描述字段对象集合
                    var attributes = item.GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);
                    //比较并返第一个描述字段内容并返回
                    return ((System.ComponentModel.DescriptionAttribute)attributes[0]).Description;
                }
            }
            //没找到返回空
            return string.Empty;
        }

        public static int GetEnumValue<T>(this T val) where T : struct
        {
            // Converts the enum's underlying number, so ErpPlatformType.None gives -1.
            return Convert.ToInt32(val);
        }

        public static string GetDisplayName(this System.Enum eum)
        {
            Type type = eum.GetType();
            FieldInfo fi = type.GetField(eum.ToString());
            // An undefined value's ToString is numeric text, so no field is found and the empty
            // string comes back.
            if (fi == null)
            {
                return "";
            }

            var attrs =
              fi.GetCustomAttributes(typeof(System.ComponentModel.DataAnnotations.DisplayAttribute), false)
                  as System.ComponentModel.DataAnnotations.DisplayAttribute[];
            // Precondition: the member carries a Display attribute; a Name left null comes back as
            // an empty string.
            return attrs[0].Name ?? "";
        }
    }
}
