/*
 * Headless tests of three behavior rules. The attached class string replaces only the classes it
 * added, CallAction ignores a missing or unknown method, and switching the data grid column
 * behavior off clears the collection view's filter.
 */
using System.Linq;
using Avalonia;
using Avalonia.Collections;
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.Interactivity;
using NP.Ava.Visuals.Behaviors;
using NP.Ava.Visuals.Behaviors.DataGridBehaviors;
using Xunit;

namespace NP.Ava.Visuals.Tests
{
    public class BehaviorRuleTests
    {
        [AvaloniaFact]
        public void TheClassesReplacesOnlyTheClassesItGaveBefore()
        {
            var element = new Border { Classes = { "Own" } };

            // The second value must remove First and Second but keep the class given in the
            // initializer.
            element.SetValue(ClassesBehavior.TheClassesProperty, "First Second");
            element.SetValue(ClassesBehavior.TheClassesProperty, "Third");

            Assert.Equal(new[] { "Own", "Third" }, element.Classes);
        }

        [AvaloniaFact]
        public void CallActionDoesNothingWithoutAMethodToCall()
        {
            var button = new Button { DataContext = new object() };
            button.SetValue(CallAction.TheEventProperty, Button.ClickEvent);

            // No method name is set yet, so raising the click must not throw. The next step checks
            // that an unknown name is ignored the same way.
            Assert.Null(Record.Exception(() => button.RaiseEvent(new RoutedEventArgs(Button.ClickEvent))));

            button.SetValue(CallAction.MethodNameProperty, "Missing");
            Assert.Null(Record.Exception(() => button.RaiseEvent(new RoutedEventArgs(Button.ClickEvent))));
        }

        [AvaloniaFact]
        public void TurningTheColumnFiltersOffShowsEveryRow()
        {
            var grid = new DataGrid { ItemsSource = new[] { "a", "b" } };
            var window = new Window { Content = grid };
            window.Show();
            grid.SetValue(DataGridColumnManipulationBehavior.IsOnProperty, true);
            var view = (DataGridCollectionView)grid.CollectionView;
            // This filter rejects every item, so the two rows come back only if switching the
            // behavior off clears it.
            view.Filter = item => false;

            grid.SetValue(DataGridColumnManipulationBehavior.IsOnProperty, false);

            Assert.Null(view.Filter);
            Assert.Equal(2, view.Cast<object>().Count());
        }
    }
}
