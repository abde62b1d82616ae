// Stand-in for TouchEffect: the attached properties the views set, and the tap that the platform
// reports, which runs the view's command with its parameter.
using System.Windows.Input;
using Xamarin.Forms;

namespace TouchEffect
{
    public static class TouchEff
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.CreateAttached("Command", typeof(ICommand), typeof(TouchEff), null);
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.CreateAttached("CommandParameter", typeof(object), typeof(TouchEff), null);
        public static readonly BindableProperty NativeAnimationProperty = BindableProperty.CreateAttached("NativeAnimation", typeof(bool), typeof(TouchEff), false);
        public static readonly BindableProperty PressedAnimationDurationProperty = BindableProperty.CreateAttached("PressedAnimationDuration", typeof(int), typeof(TouchEff), 0);
        public static readonly BindableProperty PressedOpacityProperty = BindableProperty.CreateAttached("PressedOpacity", typeof(double), typeof(TouchEff), 1.0);
        public static readonly BindableProperty RegularBackgroundColorProperty = BindableProperty.CreateAttached("RegularBackgroundColor", typeof(Color), typeof(TouchEff), Color.Default);
        public static readonly BindableProperty PressedBackgroundColorProperty = BindableProperty.CreateAttached("PressedBackgroundColor", typeof(Color), typeof(TouchEff), Color.Default);

        public static ICommand GetCommand(BindableObject view) => (ICommand)view.GetValue(CommandProperty);
        public static void SetCommand(BindableObject view, ICommand value) => view.SetValue(CommandProperty, value);
        public static object GetCommandParameter(BindableObject view) => view.GetValue(CommandParameterProperty);
        public static void SetCommandParameter(BindableObject view, object value) => view.SetValue(CommandParameterProperty, value);
        public static bool GetNativeAnimation(BindableObject view) => (bool)view.GetValue(NativeAnimationProperty);
        public static void SetNativeAnimation(BindableObject view, bool value) => view.SetValue(NativeAnimationProperty, value);
        public static int GetPressedAnimationDuration(BindableObject view) => (int)view.GetValue(PressedAnimationDurationProperty);
        public static void SetPressedAnimationDuration(BindableObject view, int value) => view.SetValue(PressedAnimationDurationProperty, value);
        public static double GetPressedOpacity(BindableObject view) => (double)view.GetValue(PressedOpacityProperty);
        public static void SetPressedOpacity(BindableObject view, double value) => view.SetValue(PressedOpacityProperty, value);
        public static Color GetRegularBackgroundColor(BindableObject view) => (Color)view.GetValue(RegularBackgroundColorProperty);
        public static void SetRegularBackgroundColor(BindableObject view, Color value) => view.SetValue(RegularBackgroundColorProperty, value);
        public static Color GetPressedBackgroundColor(BindableObject view) => (Color)view.GetValue(PressedBackgroundColorProperty);
        public static void SetPressedBackgroundColor(BindableObject view, Color value) => view.SetValue(PressedBackgroundColorProperty, value);

        /// <summary>
        /// The platform reports a tap on the view: an enabled view runs its command with its
        /// parameter. Returns false when the view has no command.
        /// </summary>
        public static bool OnTapped(VisualElement view)
        {
            var command = GetCommand(view);
            if (command == null)
                return false;
            var parameter = GetCommandParameter(view);
            if (view.IsEnabled && command.CanExecute(parameter))
                command.Execute(parameter);
            return true;
        }
    }
}
