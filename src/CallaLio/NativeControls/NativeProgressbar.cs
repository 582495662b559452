/*
 * Turns two integer counts into the 0-to-1 Progress that ProgressBar draws. A change to either
 * count recomputes it.
 */
using Xamarin.Forms;

namespace CallaLio.NativeControls
{
    /// <summary>A bar filled to ProgressValue out of MaxValue (a table's seats taken).</summary>
    public class NativeProgressbar : ProgressBar
    {
        public static readonly BindableProperty MaxValueProperty =
            BindableProperty.Create(nameof(MaxValue), typeof(int), typeof(NativeProgressbar), 0,
                propertyChanged: (b, o, n) => ((NativeProgressbar)b).UpdateProgress());

        public static readonly BindableProperty ProgressValueProperty =
            BindableProperty.Create(nameof(ProgressValue), typeof(int), typeof(NativeProgressbar), 0,
                propertyChanged: (b, o, n) => ((NativeProgressbar)b).UpdateProgress());

        public int MaxValue
        {
            get => (int)GetValue(MaxValueProperty);
            set => SetValue(MaxValueProperty, value);
        }

        public int ProgressValue
        {
            get => (int)GetValue(ProgressValueProperty);
            set => SetValue(ProgressValueProperty, value);
        }

        void UpdateProgress()
        {
            // Casts to double first, so 3 of 8 seats gives 0.375 instead of integer division's 0.
            // A MaxValue of zero or less gives 0 instead of dividing by zero, which also covers
            // the default state before either count is set.
            Progress = MaxValue > 0 ? (double)ProgressValue / MaxValue : 0;
        }
    }
}
