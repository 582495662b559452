using System;
using Xamarin.Forms;

namespace CallaLio.Views.GameTables.SubViews
{
    /// <summary>
    /// A check box with a caption; a tap on it toggles IsChecked and raises OnCheckedChanged with
    /// its CheckID and the new state.
    /// </summary>
    public class CSTCheckBox : ContentView
    {
        public static readonly BindableProperty CheckIDProperty =
            BindableProperty.Create(nameof(CheckID), typeof(string), typeof(CSTCheckBox), null);

        public static readonly BindableProperty CheckTextProperty =
            BindableProperty.Create(nameof(CheckText), typeof(string), typeof(CSTCheckBox), null,
                propertyChanged: (b, o, n) => ((CSTCheckBox)b).caption.Text = (string)n);

        public static readonly BindableProperty IsCheckedProperty =
            BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(CSTCheckBox), false,
                propertyChanged: (b, o, n) => ((CSTCheckBox)b).OnIsCheckedChanged((bool)n));

        public event Action<string, bool> OnCheckedChanged;

        readonly CheckBox box = new CheckBox { Color = Color.White, IsEnabled = false };
        readonly Label caption = new Label { TextColor = Color.White, VerticalTextAlignment = TextAlignment.Center };

        public CSTCheckBox()
        {
            Content = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { box, caption } };
            var tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) => IsChecked = !IsChecked;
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

        void OnIsCheckedChanged(bool isChecked)
        {
            box.IsChecked = isChecked;
            OnCheckedChanged?.Invoke(CheckID, isChecked);
        }
    }
}
