/*
 * A tappable tick box in which each tap flips IsChecked. The IsChecked change callback shows or
 * hides the tick and raises OnCheckedChanged with CheckID and the new state. Because the event
 * comes from the bindable property, setting IsChecked from code or a binding raises it too.
 * Setting IsChecked to the value it already has raises nothing.
 */
using System;
using Xamarin.Forms;

namespace CallaLio.Views.GameTables.SubViews
{
    /// <summary>
    /// A tick box with a text: a tap turns it on or off and raises OnCheckedChanged(CheckID, IsChecked).
    /// </summary>
    public class CSTCheckBox : ContentView
    {
        public static readonly BindableProperty CheckIDProperty =
            BindableProperty.Create(nameof(CheckID), typeof(string), typeof(CSTCheckBox), "");

        /// <summary>
        /// A change to CheckText is copied into the inner label, which starts empty to match the
        /// empty default.
        /// </summary>
        public static readonly BindableProperty CheckTextProperty =
            BindableProperty.Create(nameof(CheckText), typeof(string), typeof(CSTCheckBox), "",
                propertyChanged: (b, o, n) => ((CSTCheckBox)b).text.Text = (string)n);

        public static readonly BindableProperty IsCheckedProperty =
            BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(CSTCheckBox), false,
                propertyChanged: (b, o, n) => ((CSTCheckBox)b).Changed((bool)n));

        public event Action<string, bool> OnCheckedChanged;

        /// <summary>
        /// The tick is always in the layout and only its opacity changes, so the box keeps the same
        /// size whether checked or not.
        /// </summary>
        readonly Image tick = new Image { Source = "IconTick3", WidthRequest = 20, HeightRequest = 20, Opacity = 0 };
        readonly Label text = new Label { TextColor = Color.White, VerticalOptions = LayoutOptions.Center };

        public CSTCheckBox()
        {
            var box = new Grid { WidthRequest = 24, HeightRequest = 24, Children = { new BoxView { Color = Color.FromHex("#303030") }, tick } };
            Content = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { box, text } };
            var tap = new TapGestureRecognizer();
            // The recognizer is on the whole view, so tapping the text toggles the box as well.
            tap.Tapped += (s, e) => IsChecked = !IsChecked;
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

        void Changed(bool isChecked)
        {
            tick.Opacity = isChecked ? 1 : 0;
            OnCheckedChanged?.Invoke(CheckID, isChecked);
        }
    }
}
