/*
 * Returns the DescriptionAttribute text of an enum value, or an empty string when the value has
 * none.
 */
using System;
using System.ComponentModel;
using System.Linq;

namespace Zalnetra.Mobile.Common.Tools
{
    public static class CustomExtentions
    {
        public static string GetDescription<T>(this T e) where T : IConvertible
        {
            string description = string.Empty;
            Type type = e.GetType();
            // Enum.GetValues throws for a type that is not an enum. Every defined value is
            // compared with the argument's Int32 form, so a number that matches no member leaves
            // the result empty.
            foreach (int value in Enum.GetValues(type))
            {
                if (value == e.ToInt32(System.Globalization.CultureInfo.InvariantCulture))
                {
                    // GetEnumName picks a single name per number, so when several members share a
                    // value, only that one name's attribute is read.
                    var descriptionAttribute = type.GetMember(type.GetEnumName(value))[0]
                        .GetCustomAttributes(typeof(DescriptionAttribute), false).FirstOrDefault() as DescriptionAttribute;
                    if (descriptionAttribute != null)
                    {
                        description = descriptionAttribute.Description;
                    }
                }
            }
            return description;
        }
    }
}
