/*
 * Keeps a nullable date in step with the base DatePicker: a picked date flows into NullableDate,
 * and a non-null NullableDate set from a binding moves the shown Date.
 */
using System;
using Xamarin.Forms;

namespace ToolManagement.Common
{
    /// <summary>
    /// A date picker whose date can be none; picking a date sets NullableDate.
    /// </summary>
    public class NullableDatePicker : DatePicker
    {
        /// <summary>
        /// Setting null leaves the shown Date as it was, since only a DateTime value is copied to
        /// Date.
        /// </summary>
        public static readonly BindableProperty NullableDateProperty = BindableProperty.Create(nameof(NullableDate), typeof(DateTime?), typeof(NullableDatePicker), null, BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => { if (newValue is DateTime date) ((NullableDatePicker)bindable).Date = date; });

        public DateTime? NullableDate
        {
            get => (DateTime?)GetValue(NullableDateProperty);
            set => SetValue(NullableDateProperty, value);
        }

        public NullableDatePicker()
        {
            // Only a DateSelected event fills NullableDate, so a picker never touched keeps it
            // null.
            DateSelected += (sender, e) => NullableDate = e.NewDate;
        }
    }
}
