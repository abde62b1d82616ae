/*
 * Hooks a named event of the attached view by reflection and forwards each firing to a bindable
 * command, converting the event arguments first when a converter is set. The event is looked up
 * only when the behaviour is attached, so a later change to EventName takes effect only after it
 * is attached again.
 */
using System;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace PelteRix.Behaviours
{
    /// <summary>
    /// Runs a command when the view raises the named event. The event arguments, passed through
    /// EventArgsConverter when one is set, are the command's parameter.
    /// </summary>
    public class EventToCommandBehavior : BindableBehavior<View>
    {
        public static readonly BindableProperty EventNameProperty = BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior));
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior));
        public static readonly BindableProperty EventArgsConverterProperty = BindableProperty.Create(nameof(EventArgsConverter), typeof(IValueConverter), typeof(EventToCommandBehavior));

        private EventInfo _event;
        private Delegate _handler;

        public string EventName
        {
            get { return (string)GetValue(EventNameProperty); }
            set { SetValue(EventNameProperty, value); }
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public IValueConverter EventArgsConverter
        {
            get { return (IValueConverter)GetValue(EventArgsConverterProperty); }
            set { SetValue(EventArgsConverterProperty, value); }
        }

        protected override void OnAttachedTo(View view)
        {
            base.OnAttachedTo(view);
            // Throws when the view has no event of that name, so a misspelt name shows up at
            // attach time.
            _event = view.GetType().GetRuntimeEvent(EventName)
                ?? throw new ArgumentException($"{view.GetType().Name} has no event {EventName}");
            // The private OnEvent becomes a delegate of the event's own handler type, bound to
            // this instance, so one method serves any event whose arguments derive from EventArgs.
            _handler = typeof(EventToCommandBehavior).GetTypeInfo().GetDeclaredMethod(nameof(OnEvent)).CreateDelegate(_event.EventHandlerType, this);
            _event.AddEventHandler(view, _handler);
        }

        protected override void OnDetachingFrom(View view)
        {
            // The null check lets a detach pass when no event was stored.
            _event?.RemoveEventHandler(view, _handler);
            base.OnDetachingFrom(view);
        }

        private void OnEvent(object sender, EventArgs eventArgs)
        {
            // The converter gets target type object and no parameter or culture. For example,
            // ItemTappedConverter turns ItemTappedEventArgs into the tapped item.
            var parameter = EventArgsConverter != null
                ? EventArgsConverter.Convert(eventArgs, typeof(object), null, null)
                : eventArgs;
            // With no command, or when CanExecute is false for this parameter, the event does
            // nothing.
            if (Command != null && Command.CanExecute(parameter))
                Command.Execute(parameter);
        }
    }
}
