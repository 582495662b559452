// Stand-in for the XamForms.Controls.Calendar package (not served here): a month calendar's look settings,
// the selected date and the DateClicked event.
using System;
using Xamarin.Forms;

namespace XamForms.Controls
{
    public class DateTimeEventArgs : EventArgs
    {
        public DateTime DateTime { get; set; }
    }

    /// <summary>
    /// This stub's ContentView has no content, so every look property here is only stored and shows
    /// nothing, unlike the package's Calendar, which draws a month of dates that these settings
    /// style.
    /// </summary>
    public class Calendar : ContentView
    {
        public static readonly BindableProperty BorderWidthProperty =
            BindableProperty.Create(nameof(BorderWidth), typeof(int), typeof(Calendar), 0);

        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(Calendar), Color.Default);

        public static readonly BindableProperty DatesBackgroundColorProperty =
            BindableProperty.Create(nameof(DatesBackgroundColor), typeof(Color), typeof(Calendar), Color.Default);

        public static readonly BindableProperty DatesTextColorProperty =
            BindableProperty.Create(nameof(DatesTextColor), typeof(Color), typeof(Calendar), Color.Default);

        public static readonly BindableProperty DatesFontSizeProperty =
            BindableProperty.Create(nameof(DatesFontSize), typeof(double), typeof(Calendar), 12.0);

        public static readonly BindableProperty DatesBackgroundColorOutsideMonthProperty =
            BindableProperty.Create(nameof(DatesBackgroundColorOutsideMonth), typeof(Color), typeof(Calendar), Color.Default);

        public static readonly BindableProperty DatesTextColorOutsideMonthProperty =
            BindableProperty.Create(nameof(DatesTextColorOutsideMonth), typeof(Color), typeof(Calendar), Color.Default);

        public static readonly BindableProperty WeekdaysBackgroundColorProperty =
            BindableProperty.Create(nameof(WeekdaysBackgroundColor), typeof(Color), typeof(Calendar), Color.Default);

        public static readonly BindableProperty WeekdaysTextColorProperty =
            BindableProperty.Create(nameof(WeekdaysTextColor), typeof(Color), typeof(Calendar), Color.Default);

        public static readonly BindableProperty WeekdaysFontSizeProperty =
            BindableProperty.Create(nameof(WeekdaysFontSize), typeof(double), typeof(Calendar), 12.0);

        public static readonly BindableProperty TitleLabelTextColorProperty =
            BindableProperty.Create(nameof(TitleLabelTextColor), typeof(Color), typeof(Calendar), Color.Default);

        public static readonly BindableProperty TitleLabelFontSizeProperty =
            BindableProperty.Create(nameof(TitleLabelFontSize), typeof(double), typeof(Calendar), 14.0);

        public static readonly BindableProperty TitleLeftArrowTextColorProperty =
            BindableProperty.Create(nameof(TitleLeftArrowTextColor), typeof(Color), typeof(Calendar), Color.Default);

        public static readonly BindableProperty TitleRightArrowTextColorProperty =
            BindableProperty.Create(nameof(TitleRightArrowTextColor), typeof(Color), typeof(Calendar), Color.Default);

        public static readonly BindableProperty SelectedBorderWidthProperty =
            BindableProperty.Create(nameof(SelectedBorderWidth), typeof(int), typeof(Calendar), 0);

        public static readonly BindableProperty SelectedBorderColorProperty =
            BindableProperty.Create(nameof(SelectedBorderColor), typeof(Color), typeof(Calendar), Color.Default);

        public static readonly BindableProperty SelectedTextColorProperty =
            BindableProperty.Create(nameof(SelectedTextColor), typeof(Color), typeof(Calendar), Color.Default);

        public static readonly BindableProperty SelectedFontSizeProperty =
            BindableProperty.Create(nameof(SelectedFontSize), typeof(double), typeof(Calendar), 12.0);

        public static readonly BindableProperty DisabledBorderWidthProperty =
            BindableProperty.Create(nameof(DisabledBorderWidth), typeof(int), typeof(Calendar), 0);

        public static readonly BindableProperty DisabledBorderColorProperty =
            BindableProperty.Create(nameof(DisabledBorderColor), typeof(Color), typeof(Calendar), Color.Default);

        public static readonly BindableProperty DisabledBackgroundColorProperty =
            BindableProperty.Create(nameof(DisabledBackgroundColor), typeof(Color), typeof(Calendar), Color.Default);

        public static readonly BindableProperty DisabledTextColorProperty =
            BindableProperty.Create(nameof(DisabledTextColor), typeof(Color), typeof(Calendar), Color.Default);

        public static readonly BindableProperty DisabledFontSizeProperty =
            BindableProperty.Create(nameof(DisabledFontSize), typeof(double), typeof(Calendar), 12.0);

        public static readonly BindableProperty DisableDatesLimitToMaxMinRangeProperty =
            BindableProperty.Create(nameof(DisableDatesLimitToMaxMinRange), typeof(bool), typeof(Calendar), false);

        public static readonly BindableProperty SelectedDateProperty =
            BindableProperty.Create(nameof(SelectedDate), typeof(DateTime?), typeof(Calendar), null, BindingMode.TwoWay);

        /// <summary>Raised when a date is clicked, after SelectedDate is set to it.</summary>
        public event EventHandler<DateTimeEventArgs> DateClicked;

        public int BorderWidth
        {
            get => (int)GetValue(BorderWidthProperty);
            set => SetValue(BorderWidthProperty, value);
        }

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        public Color DatesBackgroundColor
        {
            get => (Color)GetValue(DatesBackgroundColorProperty);
            set => SetValue(DatesBackgroundColorProperty, value);
        }

        public Color DatesTextColor
        {
            get => (Color)GetValue(DatesTextColorProperty);
            set => SetValue(DatesTextColorProperty, value);
        }

        public double DatesFontSize
        {
            get => (double)GetValue(DatesFontSizeProperty);
            set => SetValue(DatesFontSizeProperty, value);
        }

        public Color DatesBackgroundColorOutsideMonth
        {
            get => (Color)GetValue(DatesBackgroundColorOutsideMonthProperty);
            set => SetValue(DatesBackgroundColorOutsideMonthProperty, value);
        }

        public Color DatesTextColorOutsideMonth
        {
            get => (Color)GetValue(DatesTextColorOutsideMonthProperty);
            set => SetValue(DatesTextColorOutsideMonthProperty, value);
        }

        public Color WeekdaysBackgroundColor
        {
            get => (Color)GetValue(WeekdaysBackgroundColorProperty);
            set => SetValue(WeekdaysBackgroundColorProperty, value);
        }

        public Color WeekdaysTextColor
        {
            get => (Color)GetValue(WeekdaysTextColorProperty);
            set => SetValue(WeekdaysTextColorProperty, value);
        }

        public double WeekdaysFontSize
        {
            get => (double)GetValue(WeekdaysFontSizeProperty);
            set => SetValue(WeekdaysFontSizeProperty, value);
        }

        public Color TitleLabelTextColor
        {
            get => (Color)GetValue(TitleLabelTextColorProperty);
            set => SetValue(TitleLabelTextColorProperty, value);
        }

        public double TitleLabelFontSize
        {
            get => (double)GetValue(TitleLabelFontSizeProperty);
            set => SetValue(TitleLabelFontSizeProperty, value);
        }

        public Color TitleLeftArrowTextColor
        {
            get => (Color)GetValue(TitleLeftArrowTextColorProperty);
            set => SetValue(TitleLeftArrowTextColorProperty, value);
        }

        public Color TitleRightArrowTextColor
        {
            get => (Color)GetValue(TitleRightArrowTextColorProperty);
            set => SetValue(TitleRightArrowTextColorProperty, value);
        }

        public int SelectedBorderWidth
        {
            get => (int)GetValue(SelectedBorderWidthProperty);
            set => SetValue(SelectedBorderWidthProperty, value);
        }

        public Color SelectedBorderColor
        {
            get => (Color)GetValue(SelectedBorderColorProperty);
            set => SetValue(SelectedBorderColorProperty, value);
        }

        public Color SelectedTextColor
        {
            get => (Color)GetValue(SelectedTextColorProperty);
            set => SetValue(SelectedTextColorProperty, value);
        }

        public double SelectedFontSize
        {
            get => (double)GetValue(SelectedFontSizeProperty);
            set => SetValue(SelectedFontSizeProperty, value);
        }

        public int DisabledBorderWidth
        {
            get => (int)GetValue(DisabledBorderWidthProperty);
            set => SetValue(DisabledBorderWidthProperty, value);
        }

        public Color DisabledBorderColor
        {
            get => (Color)GetValue(DisabledBorderColorProperty);
            set => SetValue(DisabledBorderColorProperty, value);
        }

        public Color DisabledBackgroundColor
        {
            get => (Color)GetValue(DisabledBackgroundColorProperty);
            set => SetValue(DisabledBackgroundColorProperty, value);
        }

        public Color DisabledTextColor
        {
            get => (Color)GetValue(DisabledTextColorProperty);
            set => SetValue(DisabledTextColorProperty, value);
        }

        public double DisabledFontSize
        {
            get => (double)GetValue(DisabledFontSizeProperty);
            set => SetValue(DisabledFontSizeProperty, value);
        }

        public bool DisableDatesLimitToMaxMinRange
        {
            get => (bool)GetValue(DisableDatesLimitToMaxMinRangeProperty);
            set => SetValue(DisableDatesLimitToMaxMinRangeProperty, value);
        }

        public DateTime? SelectedDate
        {
            get => (DateTime?)GetValue(SelectedDateProperty);
            set => SetValue(SelectedDateProperty, value);
        }

        /// <summary>For a host: a click on date. Selects it and raises DateClicked.</summary>
        public void SendDateClicked(DateTime date)
        {
            SelectedDate = date.Date;
            DateClicked?.Invoke(this, new DateTimeEventArgs { DateTime = date.Date });
        }
    }
}
