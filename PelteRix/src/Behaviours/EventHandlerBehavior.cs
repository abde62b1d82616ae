/*
 * Hooks a named event of the attached view by reflection and re-raises it as Clicked with the same
 * sender and arguments. Attaching binds the handler and detaching removes it.
 */
using System;
using System.Reflection;
using Xamarin.Forms;

namespace PelteRix.Behaviours
{
    /// <summary>
    /// Raises Clicked, for a handler in the page's code, when the view raises the named event.
    /// </summary>
    public class EventHandlerBehavior : BindableBehavior<View>
    {
        private EventInfo _event;
        private Delegate _handler;

        public string EventName { get; set; }

        public event EventHandler Clicked;

        protected override void OnAttachedTo(View view)
        {
            base.OnAttachedTo(view);
            // A wrong event name fails when the behaviour is attached rather than silently never
            // firing, so EventName has to be set before attaching.
            _event = view.GetType().GetRuntimeEvent(EventName)
                ?? throw new ArgumentException($"{view.GetType().Name} has no event {EventName}");
            // OnEvent takes (object, EventArgs), so it can be bound as a delegate of the event's
            // own handler type whenever that event's arguments derive from EventArgs.
            _handler = typeof(EventHandlerBehavior).GetTypeInfo().GetDeclaredMethod(nameof(OnEvent)).CreateDelegate(_event.EventHandlerType, this);
            _event.AddEventHandler(view, _handler);
        }

        protected override void OnDetachingFrom(View view)
        {
            _event?.RemoveEventHandler(view, _handler);
            base.OnDetachingFrom(view);
        }

        private void OnEvent(object sender, EventArgs eventArgs)
        {
            Clicked?.Invoke(sender, eventArgs);
        }
    }
}
