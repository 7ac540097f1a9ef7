/*
 * Two binding converters, each applying the same transform in both directions.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ToolManagement.Common
{
    public class NegateBooleanConverter : IValueConverter
    {
        /// <summary>
        /// Anything that is not the boolean true, null included, becomes true.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !(value is bool b && b);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => !(value is bool b && b);
    }

    public class UpperCaseConverter : IValueConverter
    {
        /// <summary>
        /// Null stays null and other values are upper-cased with invariant rules; ConvertBack
        /// upper-cases too and does not restore the original case.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value?.ToString().ToUpperInvariant();

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => value?.ToString().ToUpperInvariant();
    }
}
