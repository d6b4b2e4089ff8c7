using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace JSON.GTA
{
    public static class DisplayHelper
    {
        /// <summary>
        /// The [Display(Name)] of an enum value, or its name when it has none.
        /// </summary>
        public static string GetDisplayName(this Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            var display = field?.GetCustomAttribute<DisplayAttribute>();
            return display?.GetName() ?? value.ToString();
        }

        /// <summary>
        /// The [Display(Description)] of an enum value, or an empty string when it has none.
        /// </summary>
        public static string GetDisplayDescription(this Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            return field?.GetCustomAttribute<DisplayAttribute>()?.GetDescription() ?? string.Empty;
        }

        /// <summary>
        /// The [Display(ShortName)] of an enum value, or an empty string when it has none.
        /// </summary>
        public static string GetDisplayShortName(this Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            return field?.GetCustomAttribute<DisplayAttribute>()?.ShortName ?? string.Empty;
        }

        /// <summary>
        /// The [Description] of an enum value, or its name when it has none.
        /// </summary>
        public static string GetDescription(this Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            return field?.GetCustomAttribute<DescriptionAttribute>()?.Description ?? value.ToString();
        }

        /// <summary>
        /// An enum value's display name, a type's [Display(Name)], or the value's text.
        /// </summary>
        public static string GetDisplayName(object value)
        {
            if (value is Enum)
                return GetDisplayName((Enum)value);
            var type = value as Type;
            if (type != null)
                return type.GetCustomAttribute<DisplayAttribute>()?.GetName() ?? type.Name;
            return value?.ToString();
        }
    }
}
