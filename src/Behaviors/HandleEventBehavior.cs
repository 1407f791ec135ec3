using Avalonia;
using Avalonia.Interactivity;

namespace NP.Ava.Visuals.Behaviors
{
    /// <summary>
    /// Marks TheEvent handled on the element, so that it goes no further.
    /// </summary>
    public static class HandleEventBehavior
    {
        public static readonly AttachedProperty<RoutedEvent> TheEventProperty =
            AvaloniaProperty.RegisterAttached<Interactive, RoutedEvent>("TheEvent", typeof(HandleEventBehavior));

        static HandleEventBehavior()
        {
            TheEventProperty.Changed.AddClassHandler<Interactive>((element, change) => element.ReplaceHandler(change, MarkHandled));
        }

        private static void MarkHandled(object sender, RoutedEventArgs e) => e.Handled = true;
    }
}
