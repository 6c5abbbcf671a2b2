/*
 * Reads the text of an enum value's [Description]; a value without one gives its name.
 */
using System.ComponentModel;
using System.Reflection;

namespace FenvoRa.Application.Shared.Extensions
{
    public static class EnumExtensions
    {
        public static string GetDescription(this Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            return field?.GetCustomAttribute<DescriptionAttribute>()?.Description ?? value.ToString();
        }
    }
}
