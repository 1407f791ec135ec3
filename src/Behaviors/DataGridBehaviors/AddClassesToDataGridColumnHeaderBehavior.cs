using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;

namespace NP.Ava.Visuals.Behaviors.DataGridBehaviors
{
    /// <summary>
    /// Set on a DataGrid, adds TheClassesToAdd (space separated) to every column header of that
    /// grid, so that the header styles of those classes apply.
    /// </summary>
    public static class AddClassesToDataGridColumnHeaderBehavior
    {
        public static readonly AttachedProperty<string> TheClassesToAddProperty =
            AvaloniaProperty.RegisterAttached<DataGrid, string>("TheClassesToAdd", typeof(AddClassesToDataGridColumnHeaderBehavior));

        static AddClassesToDataGridColumnHeaderBehavior()
        {
            // A grid puts the header of each column it shows into the headers presenter of its
            // template.
            StyledElement.ParentProperty.Changed.AddClassHandler<DataGridColumnHeader>((header, _) =>
            {
                if (header.Parent is DataGridColumnHeadersPresenter { TemplatedParent: DataGrid grid })
                {
                    header.Classes.AddRange(ClassesBehavior.Split(grid.GetValue(TheClassesToAddProperty)));
                }
            });
        }
    }
}
