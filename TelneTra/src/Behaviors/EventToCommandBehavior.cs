using System;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace TelneTra.Behaviors
{
    /// <summary>
    /// Runs Command when the attached view raises the event named by EventName; the command gets
    /// the event args when PassEventArgument is true, otherwise null.
    /// </summary>
    public class EventToCommandBehavior : BindableBehavior<View>
    {
        public static readonly BindableProperty EventNameProperty = BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior));
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior));
        public static readonly BindableProperty PassEventArgumentProperty = BindableProperty.Create(nameof(PassEventArgument), typeof(bool), typeof(EventToCommandBehavior), false);

        private EventInfo _eventInfo;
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

        public bool PassEventArgument
        {
            get { return (bool)GetValue(PassEventArgumentProperty); }
            set { SetValue(PassEventArgumentProperty, value); }
        }

        protected override void OnAttachedTo(View bindable)
        {
            base.OnAttachedTo(bindable);
            // EventName must be set before attaching. A null name throws, and an unknown name
            // leaves _eventInfo null so the next line throws.
            _eventInfo = bindable.GetType().GetRuntimeEvent(EventName);
            // OnEvent takes (object, object), so through delegate variance it fits any event
            // handler whose second argument is a reference type.
            _handler = typeof(EventToCommandBehavior).GetTypeInfo().GetDeclaredMethod(nameof(OnEvent)).CreateDelegate(_eventInfo.EventHandlerType, this);
            _eventInfo.AddEventHandler(bindable, _handler);
        }

        protected override void OnDetachingFrom(View bindable)
        {
            // Uses the event found at attach, so changing EventName later does not change which
            // event is detached.
            _eventInfo.RemoveEventHandler(bindable, _handler);
            base.OnDetachingFrom(bindable);
        }

        private void OnEvent(object sender, object eventArgs)
        {
            Execute(Command, PassEventArgument ? eventArgs : null);
        }
    }
}
