/*
 * A reusable content view with four bindable properties for its XAML layout to bind to: a title, a
 * displayed string value, a tap command and a mandatory flag. Each wrapper reads through GetValue,
 * and its setter returns early when the value is unchanged before calling SetValue and
 * OnPropertyChanged.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ToolManagement.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ValueSelectionView : ContentView
    {
        /// <summary>
        /// Title shows "[No_Title]" until a caller assigns one.
        /// </summary>
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(ValueSelectionView), "[No_Title]");
        /// <summary>
        /// No default is given, so Value starts as null.
        /// </summary>
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(string), typeof(ValueSelectionView));
        public static readonly BindableProperty TapCommandProperty = BindableProperty.Create(nameof(TapCommand), typeof(Command), typeof(ValueSelectionView));
        public static readonly BindableProperty IsMandatoryProperty = BindableProperty.Create(nameof(IsMandatory), typeof(bool), typeof(ValueSelectionView), false);

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set
            {
                // The comparison is ordinal, so "abc" to "ABC" counts as a change and updates.
                if (string.Equals(Title, value, StringComparison.Ordinal))
                    return;

                SetValue(TitleProperty, value);
                // With no argument, the caller's member name is used, so the change is raised for
                // "Title".
                OnPropertyChanged();
            }
        }

        public string Value
        {
            get => (string)GetValue(ValueProperty);
            set
            {
                if (string.Equals(Value, value, StringComparison.Ordinal))
                    return;

                SetValue(ValueProperty, value);
                OnPropertyChanged();
            }
        }

        public Command TapCommand
        {
            get => (Command)GetValue(TapCommandProperty);
            set
            {
                if (Equals(TapCommand, value))
                    return;

                SetValue(TapCommandProperty, value);
                OnPropertyChanged();
            }
        }

        public bool IsMandatory
        {
            get => (bool)GetValue(IsMandatoryProperty);
            set
            {
                // Only a real true/false flip reaches SetValue.
                if (IsMandatory == value)
                    return;

                SetValue(IsMandatoryProperty, value);
                OnPropertyChanged();
            }
        }

        public ValueSelectionView()
        {
            // Loads the compiled XAML layout.
            InitializeComponent();
        }
    }
}
