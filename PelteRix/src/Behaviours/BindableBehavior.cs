/*
 * Generic behavior that keeps its own binding context in step with the element it is attached to,
 * so bindings set on the behavior resolve against the element's context. On attach it records the
 * element, copies any existing context and subscribes to context changes. Each change re-copies
 * the context, and detach unsubscribes.
 */
using System;
using PelteRix.ViewModels.Base;
using Xamarin.Forms;

namespace PelteRix.Behaviours
{
    public class BindableBehavior<T> : Behavior<T> where T : BindableObject
    {
        T associatedObject;

        public T AssociatedObject
        {
            get { return associatedObject; }
            private set
            {
                // Assigning the same element again raises no property change.
                if (Equals(associatedObject, value)) return;
                associatedObject = value;
                OnPropertyChanged(nameof(AssociatedObject));
            }
        }

        protected override void OnAttachedTo(T visualElement)
        {
            base.OnAttachedTo(visualElement);
            AssociatedObject = visualElement;

            // A null context is skipped here. A later change event on the element still copies it
            // across.
            if (visualElement.BindingContext != null)
                BindingContext = visualElement.BindingContext;

            visualElement.BindingContextChanged += OnBindingContextChanged;
        }

        void OnBindingContextChanged(object sender, EventArgs e)
        {
            OnBindingContextChanged();
        }

        protected override void OnDetachingFrom(T view)
        {
            // Detach only removes the handler. AssociatedObject and BindingContext keep their last
            // values.
            view.BindingContextChanged -= OnBindingContextChanged;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // This relies on AssociatedObject having been set, which attach does before it
            // subscribes.
            BindingContext = AssociatedObject.BindingContext;
        }
    }
}
