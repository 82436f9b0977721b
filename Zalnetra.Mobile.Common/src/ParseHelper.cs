/*
 * Converts text to a nullable value type through that type's TypeConverter, returning null for
 * null, empty or blank text and for any text the converter rejects; for bool, "True" gives true
 * and "maybe" gives null.
 */
using System;
using System.ComponentModel;



namespace Zalnetra.Mobile.Common
{
    public static class ParseHelper
    {
        public static Nullable<T> ToNullable<T>(this string value) where T : struct
        {
            Nullable<T> result = default(Nullable<T>);
            try
            {
                if (!string.IsNullOrEmpty(value) && value.Trim().Length > 0)
                {
                    TypeConverter conv = TypeDescriptor.GetConverter(typeof(T));
                    result = (T)conv.ConvertFrom(value);
                }
            }
            catch (Exception) { }
            return result;
        }
    }
}
