/*
 * Reads the text an enum value carries in its [Description] attribute, such as "deep_purple" for
 * MaterialPalette.Palete.DeepPurple. A value without one gives its own name.
 */
using System;
using System.ComponentModel;

namespace AdvancedUI
{
    public static class EnumExtension
    {
        public static string Description(this Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            var attribute = (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            return attribute != null ? attribute.Description : value.ToString();
        }
    }
}
