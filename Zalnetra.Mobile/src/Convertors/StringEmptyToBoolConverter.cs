/*
 * Turns a bound value into a bool for one-way bindings only.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Zalnetra.Mobile.Convertors
{
    /// <summary>
    /// False for a null or empty string, true otherwise.
    /// </summary>
    public class StringEmptyToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The as cast makes any value that is not a string, such as a number, give false.
            return !string.IsNullOrEmpty(value as string);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A two-way binding that writes back through this converter throws here.
            throw new NotSupportedException();
        }
    }
}
