using System;
using Avalonia;
using Avalonia.Interactivity;

namespace NP.Ava.Visuals.Behaviors
{
    /// <summary>
    /// When TheEvent is raised on the element, the public method MethodName (without parameters)
    /// of the element's DataContext is called.
    /// </summary>
    public static class CallAction
    {
        public static readonly AttachedProperty<RoutedEvent> TheEventProperty =
            AvaloniaProperty.RegisterAttached<Interactive, RoutedEvent>("TheEvent", typeof(CallAction));

        public static readonly AttachedProperty<string> MethodNameProperty =
            AvaloniaProperty.RegisterAttached<Interactive, string>("MethodName", typeof(CallAction));

        static CallAction()
        {
            TheEventProperty.Changed.AddClassHandler<Interactive>((element, change) => element.ReplaceHandler(change, Call));
        }

        /// <summary>
        /// Moves the handler from the routed event of the change's old value to that of its new one.
        /// </summary>
        internal static void ReplaceHandler(this Interactive element, AvaloniaPropertyChangedEventArgs change, EventHandler<RoutedEventArgs> handler)
        {
            if (change.OldValue is RoutedEvent oldEvent)
            {
                element.RemoveHandler(oldEvent, handler);
            }

            if (change.NewValue is RoutedEvent newEvent)
            {
                element.AddHandler(newEvent, handler);
            }
        }

        private static void Call(object sender, RoutedEventArgs e)
        {
            var element = (StyledElement)sender;

            if (element.GetValue(MethodNameProperty) is string methodName)
            {
                element.DataContext?.GetType().GetMethod(methodName, Type.EmptyTypes)?.Invoke(element.DataContext, null);
            }
        }
    }
}
