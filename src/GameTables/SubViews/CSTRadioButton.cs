/*
 * A radio button whose mark image switches between RadioBtn1 and RadioBtn2 through the IsChecked
 * change callback. A tap always sets IsChecked to true and then raises OnCheckedChanged with
 * CheckID and true, even if the button was already checked. Nothing in this class unchecks the
 * button or any other button.
 */
using System;
using Xamarin.Forms;

namespace CallaLio.Views.GameTables.SubViews
{
    /// <summary>
    /// A radio button: a round mark and a text. A tap checks it and raises OnCheckedChanged with
    /// its CheckID; setting IsChecked from code raises nothing.
    /// </summary>
    public class CSTRadioButton : ContentView
    {
        public static readonly BindableProperty CheckIDProperty = BindableProperty.Create(nameof(CheckID), typeof(string), typeof(CSTRadioButton), null);
        public static readonly BindableProperty CheckTextProperty = BindableProperty.Create(nameof(CheckText), typeof(string), typeof(CSTRadioButton), null,
            propertyChanged: (b, o, n) => ((CSTRadioButton)b).Text.Text = (string)n);
        /// <summary>
        /// The mark follows IsChecked whether the value comes from a tap, from code or from a
        /// binding. Only the event depends on a tap.
        /// </summary>
        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(CSTRadioButton), false,
            propertyChanged: (b, o, n) => ((CSTRadioButton)b).Mark.Source = (bool)n ? "RadioBtn2" : "RadioBtn1");

        readonly Image Mark = new Image { Source = "RadioBtn1", WidthRequest = 25, HeightRequest = 25 };
        /// <summary>
        /// CheckText's change callback writes into this label, which starts with no text because
        /// the default is null and null raises no change.
        /// </summary>
        readonly Label Text = new Label { TextColor = Color.White, VerticalOptions = LayoutOptions.Center };

        public event Action<string, bool> OnCheckedChanged;

        public CSTRadioButton()
        {
            Content = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { Mark, Text } };
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) =>
            {
                IsChecked = true;
                // The event fires after IsChecked has been set, so its handlers see the button
                // already checked.
                OnCheckedChanged?.Invoke(CheckID, IsChecked);
            };
            GestureRecognizers.Add(tap);
        }

        public string CheckID
        {
            get => (string)GetValue(CheckIDProperty);
            set => SetValue(CheckIDProperty, value);
        }

        public string CheckText
        {
            get => (string)GetValue(CheckTextProperty);
            set => SetValue(CheckTextProperty, value);
        }

        public bool IsChecked
        {
            get => (bool)GetValue(IsCheckedProperty);
            set => SetValue(IsCheckedProperty, value);
        }
    }
}
