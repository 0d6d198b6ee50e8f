/*
 * Bridges a view event to an ICommand through reflection. On attach the behaviour copies the
 * view's binding context and follows later changes to it. It then finds the event named EventName
 * on the view's runtime type and subscribes a delegate built from OnEvent; detaching removes that
 * delegate. Changing EventName while attached moves the subscription to the new event. OnEvent
 * picks the parameter and runs the command only when CanExecute allows it.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace Shared.Behaviors
{
    /// <summary>
    /// Runs Command when the attached view raises the event named EventName. The parameter is
    /// CommandParameter when set, else the event arguments passed through Converter, else the
    /// event arguments themselves.
    /// </summary>
    public class EventToCommandBehavior : Behavior<View>
    {
        /// <summary>
        /// Only EventName has a change callback; the other properties are read each time the event
        /// fires, so changing them needs no new subscription.
        /// </summary>
        public static readonly BindableProperty EventNameProperty = BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior), null, propertyChanged: OnEventNameChanged);
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior), null);
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(EventToCommandBehavior), null);
        public static readonly BindableProperty ConverterProperty = BindableProperty.Create(nameof(Converter), typeof(IValueConverter), typeof(EventToCommandBehavior), null);

        public string EventName { get { return (string)GetValue(EventNameProperty); } set { SetValue(EventNameProperty, value); } }
        public ICommand Command { get { return (ICommand)GetValue(CommandProperty); } set { SetValue(CommandProperty, value); } }
        public object CommandParameter { get { return GetValue(CommandParameterProperty); } set { SetValue(CommandParameterProperty, value); } }
        public IValueConverter Converter { get { return (IValueConverter)GetValue(ConverterProperty); } set { SetValue(ConverterProperty, value); } }

        private View associatedObject;
        /// <summary>
        /// The delegate that was added to the event, kept so that the identical instance can be
        /// removed later.
        /// </summary>
        private Delegate eventHandler;

        protected override void OnAttachedTo(View bindable)
        {
            base.OnAttachedTo(bindable);
            associatedObject = bindable;
            // The behaviour takes the view's binding context, so Command can bind to the page's
            // view model.
            BindingContext = bindable.BindingContext;
            // Without this, a Command bound through the view model would stay tied to the first
            // binding context.
            bindable.BindingContextChanged += OnViewBindingContextChanged;
            RegisterEvent(EventName);
        }

        protected override void OnDetachingFrom(View bindable)
        {
            // Runs before associatedObject is cleared, because DeregisterEvent does nothing when
            // there is no view.
            DeregisterEvent(EventName);
            bindable.BindingContextChanged -= OnViewBindingContextChanged;
            associatedObject = null;
            base.OnDetachingFrom(bindable);
        }

        private void OnViewBindingContextChanged(object sender, EventArgs e)
        {
            BindingContext = associatedObject.BindingContext;
        }

        private void RegisterEvent(string name)
        {
            // Before attach, or with no name, nothing is subscribed; OnAttachedTo calls this again
            // once the view is known.
            if (associatedObject == null || string.IsNullOrWhiteSpace(name))
                return;

            EventInfo eventInfo = associatedObject.GetType().GetRuntimeEvent(name);
            // A name that the view's type has no event for throws instead of being ignored.
            if (eventInfo == null)
                throw new ArgumentException($"EventToCommandBehavior: can't register the '{name}' event.");

            MethodInfo methodInfo = typeof(EventToCommandBehavior).GetTypeInfo().GetDeclaredMethod(nameof(OnEvent));
            // OnEvent takes (object, object), so it binds to any handler type with reference-type
            // parameters, for example EventHandler<TextChangedEventArgs>.
            eventHandler = methodInfo.CreateDelegate(eventInfo.EventHandlerType, this);
            eventInfo.AddEventHandler(associatedObject, eventHandler);
        }

        private void DeregisterEvent(string name)
        {
            if (associatedObject == null || eventHandler == null || string.IsNullOrWhiteSpace(name))
                return;

            EventInfo eventInfo = associatedObject.GetType().GetRuntimeEvent(name);
            // An event that cannot be found is skipped, and eventHandler is cleared in either
            // case.
            eventInfo?.RemoveEventHandler(associatedObject, eventHandler);
            eventHandler = null;
        }

        private void OnEvent(object sender, object eventArgs)
        {
            if (Command == null)
                return;

            object parameter;
            if (CommandParameter != null)
                parameter = CommandParameter;
            else if (Converter != null)
                parameter = Converter.Convert(eventArgs, typeof(object), null, CultureInfo.CurrentCulture);
            else
                parameter = eventArgs;

            if (Command.CanExecute(parameter))
                Command.Execute(parameter);
        }

        private static void OnEventNameChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var behavior = (EventToCommandBehavior)bindable;
            // Before attach the new name is only stored; OnAttachedTo registers it later.
            if (behavior.associatedObject == null)
                return;

            behavior.DeregisterEvent((string)oldValue);
            behavior.RegisterEvent((string)newValue);
        }
    }
}
