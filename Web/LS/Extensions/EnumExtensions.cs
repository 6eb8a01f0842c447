using System;
using System.ComponentModel;
using System.Reflection;

namespace LS.Extensions
{
    public static class EnumExtensions
    {
        /// <summary>The member's [Description], or its name when it has none.</summary>
        public static string GetDescription(this Enum value)
        {
            FieldInfo field = value.GetType().GetField(value.ToString());
            var attribute = field == null ? null : (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            return attribute != null ? attribute.Description : value.ToString();
        }
    }
}
