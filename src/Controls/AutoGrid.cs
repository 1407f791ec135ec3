/*
 * Turns each child's own AutoGrid.Row and AutoGrid.Column into Grid cells and sizes the grid to
 * fit them. Any change to a child's index, to the children collection or to either size string
 * reruns MakeCells. MakeCells copies the indexes to Grid.Row and Grid.Column and rebuilds both
 * definition lists from scratch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Avalonia;
using Avalonia.Controls;

namespace NP.Ava.Visuals.Controls
{
    /// <summary>
    /// A grid whose children say their cell with AutoGrid.Row and AutoGrid.Column; it makes as
    /// many rows and columns as the children use, sized from RowsHeights and ColumnsWidths (in
    /// Grid's text form, e.g. "Auto,*"; missing entries are Auto).
    /// </summary>
    public class AutoGrid : Grid
    {
        /// <summary>
        /// Hides Grid.RowProperty. A child's Grid.Row is written only by MakeCells, so a value set
        /// on it directly is overwritten at the next rebuild.
        /// </summary>
        public static new readonly AttachedProperty<int> RowProperty =
            AvaloniaProperty.RegisterAttached<AutoGrid, Control, int>("Row");

        public static new readonly AttachedProperty<int> ColumnProperty =
            AvaloniaProperty.RegisterAttached<AutoGrid, Control, int>("Column");

        public static readonly StyledProperty<string> RowsHeightsProperty =
            AvaloniaProperty.Register<AutoGrid, string>(nameof(RowsHeights));

        public static readonly StyledProperty<string> ColumnsWidthsProperty =
            AvaloniaProperty.Register<AutoGrid, string>(nameof(ColumnsWidths));

        static AutoGrid()
        {
            // Class handlers fire for any Control whose value changes; the cast skips children of
            // other panels.
            RowProperty.Changed.AddClassHandler<Control>((child, _) => (child.Parent as AutoGrid)?.MakeCells());
            ColumnProperty.Changed.AddClassHandler<Control>((child, _) => (child.Parent as AutoGrid)?.MakeCells());
        }

        public AutoGrid()
        {
            Children.CollectionChanged += (_, _) => MakeCells();
        }

        public string RowsHeights
        {
            get => GetValue(RowsHeightsProperty);
            set => SetValue(RowsHeightsProperty, value);
        }

        public string ColumnsWidths
        {
            get => GetValue(ColumnsWidthsProperty);
            set => SetValue(ColumnsWidthsProperty, value);
        }

        protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
        {
            base.OnPropertyChanged(change);

            if (change.Property == RowsHeightsProperty || change.Property == ColumnsWidthsProperty)
            {
                MakeCells();
            }
        }

        private void MakeCells()
        {
            foreach (Control child in Children)
            {
                SetRow(child, child.GetValue(RowProperty));
                SetColumn(child, child.GetValue(ColumnProperty));
            }

            // Replaced as whole collections, so definitions left over from earlier children do not
            // linger.
            RowDefinitions = new RowDefinitions(Sizes(RowsHeights, Children.Select(child => child.GetValue(RowProperty))));
            ColumnDefinitions = new ColumnDefinitions(Sizes(ColumnsWidths, Children.Select(child => child.GetValue(ColumnProperty))));
        }

        private static string Sizes(string given, IEnumerable<int> cells)
        {
            string[] sizes = given?.Split(',') ?? Array.Empty<string>();
            // One more than the largest index. With no children, DefaultIfEmpty yields 0, so the
            // grid keeps one row and one column.
            int count = cells.DefaultIfEmpty(0).Max() + 1;
            // Example: given "Auto,*" and indexes 0 and 2, count is 3 and the result is
            // "Auto,*,Auto". Entries past count are dropped, so "*,*,*" with only index 0 gives
            // "*".
            return string.Join(",", Enumerable.Range(0, count).Select(i => i < sizes.Length ? sizes[i] : "Auto"));
        }
    }
}
