// Substituto da biblioteca IronBug.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace IronBug.Helpers
{
    public static class Extensions
    {
        public static string ToDescriptionString(this Enum value)
        {
            var description = value.GetType().GetField(value.ToString())?.GetCustomAttribute<DescriptionAttribute>();
            return description?.Description ?? value.ToString();
        }

        public static DateTime? ToDateTimeOrNull(this string value)
        {
            return DateTime.TryParse(value, new CultureInfo("pt-BR"), DateTimeStyles.None, out var date) ? date : (DateTime?)null;
        }
    }
}
