/*
 * One-way converter that maps a bound boolean onto one of two configured objects of type T. Null
 * or any non-bool value counts as false and gives FalseObject, and ConvertBack throws.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Zalnetra.Mobile.Convertors
{
    /// <summary>
    /// Gives TrueObject for true and FalseObject for anything else.
    /// </summary>
    public class BoolToObjectConverter<T> : IValueConverter
    {
        public T TrueObject { get; set; }

        public T FalseObject { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool b && b ? TrueObject : FalseObject;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
