using System;
using Avalonia;

namespace NP.Ava.Visuals.Behaviors
{
    /// <summary>
    /// Adds classes (space separated) to an element: TheClasses gives the element these classes,
    /// InsertClasses lets a style pull in the styles of other classes. Either replaces the classes
    /// it added before.
    /// </summary>
    public static class ClassesBehavior
    {
        public static readonly AttachedProperty<string> TheClassesProperty =
            AvaloniaProperty.RegisterAttached<StyledElement, string>("TheClasses", typeof(ClassesBehavior));

        public static readonly AttachedProperty<string> InsertClassesProperty =
            AvaloniaProperty.RegisterAttached<StyledElement, string>("InsertClasses", typeof(ClassesBehavior));

        static ClassesBehavior()
        {
            TheClassesProperty.Changed.AddClassHandler<StyledElement>(ReplaceClasses);
            InsertClassesProperty.Changed.AddClassHandler<StyledElement>(ReplaceClasses);
        }

        private static void ReplaceClasses(StyledElement element, AvaloniaPropertyChangedEventArgs change)
        {
            element.Classes.RemoveAll(Split(change.OldValue));
            element.Classes.AddRange(Split(change.NewValue));
        }

        internal static string[] Split(object classes) =>
            (classes as string)?.Split(' ', StringSplitOptions.RemoveEmptyEntries) ?? Array.Empty<string>();
    }
}
