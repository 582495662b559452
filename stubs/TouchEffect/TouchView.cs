// Stand-in for the TouchEffect package (not served here): a view that raises Completed when it is tapped,
// with the scale it shows at rest and while pressed.
using System.Windows.Input;
using TouchEffect.EventArgs;
using Xamarin.Forms;

namespace TouchEffect.EventArgs
{
    public class TouchCompletedEventArgs : System.EventArgs
    {
        public TouchCompletedEventArgs(object parameter)
        {
            Parameter = parameter;
        }

        /// <summary>The view's CommandParameter at the time of the tap.</summary>
        public object Parameter { get; }
    }
}

namespace TouchEffect
{
    /// <summary>A handler may take the sender as TouchView or as any base of it (VisualElement).</summary>
    public delegate void TouchCompletedEventHandler(TouchView sender, TouchCompletedEventArgs args);

    public class TouchView : ContentView
    {
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(TouchView), null);

        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(TouchView), null);

        public static readonly BindableProperty RegularScaleProperty =
            BindableProperty.Create(nameof(RegularScale), typeof(double), typeof(TouchView), 1.0);

        public static readonly BindableProperty PressedScaleProperty =
            BindableProperty.Create(nameof(PressedScale), typeof(double), typeof(TouchView), 1.0);

        /// <summary>Raised once a tap on the view is over.</summary>
        public event TouchCompletedEventHandler Completed;

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        /// <summary>The view's scale at rest.</summary>
        public double RegularScale
        {
            get => (double)GetValue(RegularScaleProperty);
            set => SetValue(RegularScaleProperty, value);
        }

        /// <summary>The view's scale while a finger is on it.</summary>
        public double PressedScale
        {
            get => (double)GetValue(PressedScaleProperty);
            set => SetValue(PressedScaleProperty, value);
        }

        /// <summary>
        /// For a host: a whole tap. Does nothing on a disabled view; otherwise raises Completed
        /// with CommandParameter and runs Command.
        /// </summary>
        public void RaiseCompleted()
        {
            if (!IsEnabled)
                return;
            var parameter = CommandParameter;
            Completed?.Invoke(this, new TouchCompletedEventArgs(parameter));
            var command = Command;
            if (command != null && command.CanExecute(parameter))
                command.Execute(parameter);
        }
    }
}
