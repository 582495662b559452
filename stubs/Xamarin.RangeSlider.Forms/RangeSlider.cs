// Stand-in for the Xamarin.RangeSlider package (not served here): a two-thumb slider whose lower and upper
// values are kept within [MinimumValue, MaximumValue], lower <= upper, on StepValue steps, raising
// LowerValueChanged and UpperValueChanged.
using System;
using Xamarin.Forms;

namespace Xamarin.RangeSlider.Forms
{
    public class RangeSlider : View
    {
        public static readonly BindableProperty MinimumValueProperty =
            BindableProperty.Create(nameof(MinimumValue), typeof(float), typeof(RangeSlider), 0f,
                propertyChanged: (bindable, oldValue, newValue) => ((RangeSlider)bindable).OnRangeChanged());

        public static readonly BindableProperty MaximumValueProperty =
            BindableProperty.Create(nameof(MaximumValue), typeof(float), typeof(RangeSlider), 1f,
                propertyChanged: (bindable, oldValue, newValue) => ((RangeSlider)bindable).OnRangeChanged());

        public static readonly BindableProperty LowerValueProperty =
            BindableProperty.Create(nameof(LowerValue), typeof(float), typeof(RangeSlider), 0f,
                defaultBindingMode: BindingMode.TwoWay,
                coerceValue: (bindable, value) => ((RangeSlider)bindable).Fit((float)value),
                propertyChanged: (bindable, oldValue, newValue) => ((RangeSlider)bindable).OnLowerValueChanged());

        public static readonly BindableProperty UpperValueProperty =
            BindableProperty.Create(nameof(UpperValue), typeof(float), typeof(RangeSlider), 1f,
                defaultBindingMode: BindingMode.TwoWay,
                coerceValue: (bindable, value) => ((RangeSlider)bindable).Fit((float)value),
                propertyChanged: (bindable, oldValue, newValue) => ((RangeSlider)bindable).OnUpperValueChanged());

        public static readonly BindableProperty StepValueProperty =
            BindableProperty.Create(nameof(StepValue), typeof(float), typeof(RangeSlider), 0f,
                propertyChanged: (bindable, oldValue, newValue) => ((RangeSlider)bindable).OnRangeChanged());

        public static readonly BindableProperty StepValueContinuouslyProperty =
            BindableProperty.Create(nameof(StepValueContinuously), typeof(bool), typeof(RangeSlider), false);

        public static readonly BindableProperty MinThumbHiddenProperty =
            BindableProperty.Create(nameof(MinThumbHidden), typeof(bool), typeof(RangeSlider), false);

        public static readonly BindableProperty BarHeightProperty =
            BindableProperty.Create(nameof(BarHeight), typeof(int), typeof(RangeSlider), 0);

        /// <summary>Raised after LowerValue changes.</summary>
        public event EventHandler LowerValueChanged;

        /// <summary>Raised after UpperValue changes.</summary>
        public event EventHandler UpperValueChanged;

        public float MinimumValue
        {
            get => (float)GetValue(MinimumValueProperty);
            set => SetValue(MinimumValueProperty, value);
        }

        public float MaximumValue
        {
            get => (float)GetValue(MaximumValueProperty);
            set => SetValue(MaximumValueProperty, value);
        }

        public float LowerValue
        {
            get => (float)GetValue(LowerValueProperty);
            set => SetValue(LowerValueProperty, value);
        }

        public float UpperValue
        {
            get => (float)GetValue(UpperValueProperty);
            set => SetValue(UpperValueProperty, value);
        }

        /// <summary>The step the values move by, counted from MinimumValue; 0 means no steps.</summary>
        public float StepValue
        {
            get => (float)GetValue(StepValueProperty);
            set => SetValue(StepValueProperty, value);
        }

        /// <summary>Whether the thumbs snap to steps while dragged, not only when let go.</summary>
        public bool StepValueContinuously
        {
            get => (bool)GetValue(StepValueContinuouslyProperty);
            set => SetValue(StepValueContinuouslyProperty, value);
        }

        /// <summary>Hides the lower thumb, leaving a one-value slider on UpperValue.</summary>
        public bool MinThumbHidden
        {
            get => (bool)GetValue(MinThumbHiddenProperty);
            set => SetValue(MinThumbHiddenProperty, value);
        }

        public int BarHeight
        {
            get => (int)GetValue(BarHeightProperty);
            set => SetValue(BarHeightProperty, value);
        }

        /// <summary>Snaps value to the nearest step from MinimumValue, then into [MinimumValue, MaximumValue].</summary>
        float Fit(float value)
        {
            float min = MinimumValue;
            float max = MaximumValue;
            float step = StepValue;
            if (step > 0)
                value = min + (float)Math.Round((value - min) / step, MidpointRounding.AwayFromZero) * step;
            if (value > max)
                value = max;
            if (value < min)
                value = min;
            return value;
        }

        void OnLowerValueChanged()
        {
            // The lower thumb pushes the upper one along rather than stopping at it.
            if (LowerValue > UpperValue)
                UpperValue = LowerValue;
            LowerValueChanged?.Invoke(this, EventArgs.Empty);
        }

        void OnUpperValueChanged()
        {
            if (UpperValue < LowerValue)
                LowerValue = UpperValue;
            UpperValueChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>A new range or step: both values are fitted again.</summary>
        void OnRangeChanged()
        {
            LowerValue = LowerValue;
            UpperValue = UpperValue;
        }
    }
}
