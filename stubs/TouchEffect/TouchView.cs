// Stand-in for the TouchEffect package: a touchable layout that scales while pressed and runs a command when completed.
using System.Windows.Input;
using TouchEffect.Delegates;
using TouchEffect.Enums;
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

        public object Parameter { get; }
    }
}

namespace TouchEffect.Enums
{
    public enum TouchStatus
    {
        Started,
        Completed,
        Canceled
    }
}

namespace TouchEffect.Delegates
{
    public delegate void TouchViewCompletedHandler(TouchView sender, TouchCompletedEventArgs args);

    public delegate void TEffectCompletedHandler(VisualElement sender, TouchCompletedEventArgs args);
}

namespace TouchEffect
{
    public class TouchView : AbsoluteLayout
    {
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(TouchView));

        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(TouchView));

        public static readonly BindableProperty RegularScaleProperty =
            BindableProperty.Create(nameof(RegularScale), typeof(double), typeof(TouchView), 1.0,
                propertyChanged: (b, o, n) =>
                {
                    var view = (TouchView)b;
                    if (view.Status != TouchStatus.Started)
                        view.Scale = (double)n;
                });

        public static readonly BindableProperty PressedScaleProperty =
            BindableProperty.Create(nameof(PressedScale), typeof(double), typeof(TouchView), 1.0);

        public static readonly BindableProperty StatusProperty =
            BindableProperty.Create(nameof(Status), typeof(TouchStatus), typeof(TouchView), TouchStatus.Completed);

        public event TouchViewCompletedHandler Completed;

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

        public double RegularScale
        {
            get => (double)GetValue(RegularScaleProperty);
            set => SetValue(RegularScaleProperty, value);
        }

        public double PressedScale
        {
            get => (double)GetValue(PressedScaleProperty);
            set => SetValue(PressedScaleProperty, value);
        }

        public TouchStatus Status
        {
            get => (TouchStatus)GetValue(StatusProperty);
            set => SetValue(StatusProperty, value);
        }

        /// <summary>
        /// Scale jumps straight to PressedScale or RegularScale. The real package animates the
        /// change. Touches reach the view only through calls to this method.
        /// </summary>
        public void HandleTouch(TouchStatus status)
        {
            if (!IsEnabled)
                return;

            switch (status)
            {
                case TouchStatus.Started:
                    Status = status;
                    Scale = PressedScale;
                    break;
                case TouchStatus.Completed:
                    Scale = RegularScale;
                    Status = status;
                    var parameter = CommandParameter;
                    Completed?.Invoke(this, new TouchCompletedEventArgs(parameter));
                    var command = Command;
                    if (command != null && command.CanExecute(parameter))
                        command.Execute(parameter);
                    break;
                case TouchStatus.Canceled:
                    Scale = RegularScale;
                    break;
            }
        }
    }
}
