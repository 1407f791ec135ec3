using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using Avalonia.Threading;
using Avalonia.VisualTree;
using Xunit;

namespace NP.Ava.Visuals.Tests
{
    public class ColumnFilterTests
    {
        public record Person(string Name, string City);

        /// <summary>
        /// xUnit creates a new class instance for each test, so each test gets its own grid and
        /// rows.
        /// </summary>
        private readonly DataGrid _grid = new DataGrid
        {
            Classes = { "WithColumnFilters" },
            AutoGenerateColumns = true,
            ItemsSource = new[] { new Person("Ann", "Boston"), new Person("Bob", "Chicago"), new Person("Carl", "Boston") }
        };

        private Window _window;

        private TextBox[] ShowFilterBoxes()
        {
            _window = new Window { Width = 400, Height = 300, Content = _grid };
            _window.Show();
            // Takes one text box per column header and keeps the visible ones. The tests read
            // index 0 as the Name filter and index 1 as the City filter.
            return _grid.GetVisualDescendants().OfType<DataGridColumnHeader>()
                .Select(header => header.GetVisualDescendants().OfType<TextBox>().Single())
                .Where(box => box.IsVisible)
                .ToArray();
        }

        /// <summary>
        /// The click focuses the box so the typed text goes into it.
        /// </summary>
        private void Type(TextBox box, string text)
        {
            _window.Click(box, new Point(5, 5));
            _window.KeyTextInput(text);
        }

        private string[] ShownNames()
        {
            // Runs queued dispatcher jobs and layout, so rows that a filter change hides are
            // already updated before they are read.
            Dispatcher.UIThread.RunJobs();
            _window.UpdateLayout();
            return _grid.GetVisualDescendants().OfType<DataGridRow>()
                .Where(row => row.IsVisible)
                .OrderBy(row => row.Bounds.Top)
                .Select(row => ((Person)row.DataContext).Name)
                .ToArray();
        }

        [AvaloniaFact]
        public void TypingAFilterLeavesTheMatchingRowsAndClearingItBringsThemBack()
        {
            TextBox[] filters = ShowFilterBoxes();

            // "bos" must match "Boston" regardless of case, leaving Ann and Carl.
            Type(filters[1], "bos");
            Assert.Equal(new[] { "Ann", "Carl" }, ShownNames().OrderBy(name => name));

            // Ctrl+A selects the whole filter text and Backspace deletes it, so every row must
            // show again.
            _window.KeyPress(Key.A, RawInputModifiers.Control, PhysicalKey.A, "a");
            _window.KeyPress(Key.Back, RawInputModifiers.None, PhysicalKey.Backspace, null);
            Assert.Equal(new[] { "Ann", "Bob", "Carl" }, ShownNames().OrderBy(name => name));
        }

        [AvaloniaFact]
        public void FiltersOfTwoColumnsBothApply()
        {
            TextBox[] filters = ShowFilterBoxes();

            Type(filters[1], "Boston");
            // The City filter leaves Ann and Carl, and the Name filter "C" keeps only Carl, so
            // both must apply at once.
            Type(filters[0], "C");

            Assert.Equal(new[] { "Carl" }, ShownNames());
        }

        [AvaloniaFact]
        public void HeaderClickStillSorts()
        {
            ShowFilterBoxes();
            DataGridColumnHeader nameHeader = _grid.GetVisualDescendants().OfType<DataGridColumnHeader>().First();

            // Two clicks on the Name header must leave the rows sorted in descending order: Carl,
            // Bob, Ann.
            _window.Click(nameHeader, new Point(5, 5), clicks: 2);

            Assert.Equal(new[] { "Carl", "Bob", "Ann" }, ShownNames());
        }
    }
}
