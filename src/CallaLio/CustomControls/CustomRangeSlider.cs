/*
 * Keeps a whole-number value in bindable properties. Coercion rounds and clamps every assignment,
 * and the change callback turns each real change into RightValueChanged.
 */
using System;
using Xamarin.Forms;

namespace CallaLio.CustomControls
{
    /// <summary>
    /// A slider over whole steps Minimum..Maximum (an index into a list of presets): RightValue is
    /// rounded and kept in range, and each change raises RightValueChanged.
    /// </summary>
    public class CustomRangeSlider : ContentView
    {
        /// <summary>
        /// Changing Minimum or Maximum does not re-coerce RightValue, so a value set earlier stays
        /// as it was until it is set again.
        /// </summary>
        public static readonly BindableProperty MinimumProperty =
            BindableProperty.Create(nameof(Minimum), typeof(double), typeof(CustomRangeSlider), 0.0);

        public static readonly BindableProperty MaximumProperty =
            BindableProperty.Create(nameof(Maximum), typeof(double), typeof(CustomRangeSlider), 1.0);

        public static readonly BindableProperty RightValueProperty =
            BindableProperty.Create(nameof(RightValue), typeof(double), typeof(CustomRangeSlider), 0.0,
                coerceValue: (bindable, value) =>
                {
                    var slider = (CustomRangeSlider)bindable;
                    // Rounds first, then clamps. With range 0..4, 2.6 becomes 3 and 7.2 becomes 7
                    // and then 4. Math.Round sends halves to the even number, so 2.5 gives 2. If
                    // Minimum exceeds Maximum, the result is Minimum.
                    return Math.Max(slider.Minimum, Math.Min(slider.Maximum, Math.Round((double)value)));
                },
                propertyChanged: (bindable, oldValue, newValue) => ((CustomRangeSlider)bindable).RightValueChanged?.Invoke(bindable, EventArgs.Empty));

        public event EventHandler RightValueChanged;

        public double Minimum
        {
            get { return (double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public double Maximum
        {
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        public double RightValue
        {
            get { return (double)GetValue(RightValueProperty); }
            set { SetValue(RightValueProperty, value); }
        }
    }
}
