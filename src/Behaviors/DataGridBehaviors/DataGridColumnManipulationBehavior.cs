/*
 * Turns on per-column text filtering for a `DataGrid` through the attached `IsOn`. While on, the
 * grid handles `TextChanged` from any `TextBox` inside it. Each change that comes from a column
 * header's box rebuilds the collection view's `Filter` from every header's current text, each
 * matched against the value at that column's property path. Turning it off unhooks the handler and
 * clears the filter.
 */
using System;
using System.Linq;
using Avalonia;
using Avalonia.Collections;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.Data;

namespace NP.Ava.Visuals.Behaviors.DataGridBehaviors
{
    /// <summary>
    /// While on, a DataGrid shows only the rows whose value in each column contains, ignoring case,
    /// the text of that column's filter box (a TextBox in the column header's template); an empty
    /// box filters nothing.
    /// </summary>
    public static class DataGridColumnManipulationBehavior
    {
        public static readonly AttachedProperty<bool> IsOnProperty =
            AvaloniaProperty.RegisterAttached<DataGrid, bool>("IsOn", typeof(DataGridColumnManipulationBehavior));

        static DataGridColumnManipulationBehavior()
        {
            IsOnProperty.Changed.AddClassHandler<DataGrid>((grid, change) =>
            {
                // Removing the handler before adding it keeps a repeated true from hooking it
                // twice.
                grid.RemoveHandler(TextBox.TextChangedEvent, OnTextChanged);

                if (change.NewValue is true)
                {
                    grid.AddHandler(TextBox.TextChangedEvent, OnTextChanged);
                }
                else if (grid.CollectionView is DataGridCollectionView view)
                {
                    // Only turning off touches the filter; turning on applies nothing until the
                    // next text change.
                    view.Filter = null;
                }
            });
        }

        private static void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            var grid = (DataGrid)sender;

            // Text changes from boxes outside a header's template, such as cell editors, are
            // ignored.
            if (e.Source is not TextBox { TemplatedParent: DataGridColumnHeader { Parent: Panel headers } } ||
                grid.CollectionView is not DataGridCollectionView view)
            {
                return;
            }

            // A header shows its column's Header.
            var filters = headers.Children.OfType<DataGridColumnHeader>()
                .Select(header => (Path: PathOf(grid.Columns.FirstOrDefault(column => Equals(column.Header, header.Content))),
                                   Text: header.GetTemplateChildren().OfType<TextBox>().FirstOrDefault()?.Text))
                .Where(filter => filter.Path != null && !string.IsNullOrEmpty(filter.Text))
                .ToList();

            // A row must match every non-empty box. For example, "bos" under City keeps Ann and
            // Carl, whose city is Boston. A null value never matches.
            view.Filter = filters.Count == 0
                ? null
                : item => filters.All(filter =>
                    ValueAt(item, filter.Path)?.ToString()?.Contains(filter.Text, StringComparison.CurrentCultureIgnoreCase) == true);
        }

        /// <summary>
        /// `SortMemberPath` is used when set; otherwise the path of the bound column's `Binding`. A
        /// column with neither gives null and is dropped above.
        /// </summary>
        private static string PathOf(DataGridColumn column) =>
            string.IsNullOrEmpty(column?.SortMemberPath) ? ((column as DataGridBoundColumn)?.Binding as Binding)?.Path : column.SortMemberPath;

        /// <summary>
        /// Walks a dotted path one property at a time by reflection. A missing property or a null
        /// along the way gives null.
        /// </summary>
        private static object ValueAt(object item, string path) =>
            path.Split('.').Aggregate(item, (value, name) => value?.GetType().GetProperty(name)?.GetValue(value));
    }
}
