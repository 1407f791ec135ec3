/*
 * Builds two control templates in code instead of markup. The first is a combo box template: a
 * two-column grid holds the selected-item presenter and an icon, plus a popup that contains a
 * bordered scroll viewer around the items presenter. The second is a stroked arc whose brush and
 * thickness come from the templated control. Nearly every combo box element reads its values
 * through bindings to the nearest ComboBox ancestor. Named parts are registered only when the
 * service provider supplies an INameScope.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Metadata;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using Avalonia.Styling;

using System;
using System.Diagnostics.CodeAnalysis;


namespace CompiledAvaloniaXaml
{
    public partial class CompiledStyles
    {
        class ComboBoxTemplateBuilder
        {
            public static object Build(global::System.IServiceProvider serviceProvider)
            {
                // Each binding made here resolves against the nearest ComboBox ancestor, so
                // template elements read the combo box's own properties whatever their DataContext
                // is.
                static Binding ComboBoxBinding(string path, BindingMode mode = BindingMode.Default) =>
                    new Binding(path, mode)
                    {
                        RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor)
                        {
                            AncestorType = typeof(ComboBox)
                        }
                    };

                // This is null when serviceProvider is null or has no INameScope. The later
                // `?.Register` calls then do nothing, while the Name properties are still set.
                var nameScope = serviceProvider?.GetService(typeof(INameScope)) as INameScope;

                var grid = new Grid();
                // The star column takes the remaining width for the selected content, and the auto
                // column sizes to the icon. The presenter and popup stay in column 0 by default.
                grid.ColumnDefinitions = new ColumnDefinitions
                {
                    new ColumnDefinition(GridLength.Star),
                    new ColumnDefinition(GridLength.Auto),
                };

                var contentPresenter = new ContentPresenter();
                grid.Children.Add(contentPresenter);
                // The binding passed here is never null, so the helper always takes its Bind
                // branch.
                BindingSetters.ApplyContentBinding(contentPresenter, BindingPriority.Template, ComboBoxBinding("SelectionBoxItem"));
                contentPresenter.Bind(ContentPresenter.ContentTemplateProperty, ComboBoxBinding("ItemTemplate"));
                contentPresenter.SetValue(InputElement.FocusableProperty, false, BindingPriority.Template);

                var iconPath = new Path();
                grid.Children.Add(iconPath);
                iconPath.Classes.Add("IconInsideControl");
                // Puts the icon in the auto-width column, to the right of the selected content.
                iconPath.SetValue(Grid.ColumnProperty, 1, BindingPriority.Template);

                var popup = new Popup();
                grid.Children.Add(popup);
                popup.Name = "PART_Popup";
                nameScope?.Register("PART_Popup", popup);
                // TwoWay keeps both sides in sync: when light dismiss closes the popup, false is
                // written back to IsDropDownOpen, and setting IsDropDownOpen opens the popup.
                popup.Bind(Popup.IsOpenProperty, ComboBoxBinding("IsDropDownOpen", BindingMode.TwoWay));
                // The drop-down is at least as wide as the combo box itself. For example, a
                // 180-pixel-wide combo box gives the popup a MinWidth of 180.
                popup.Bind(Layoutable.MinWidthProperty, ComboBoxBinding("Bounds.Width"));
                popup.Bind(Layoutable.MaxHeightProperty, ComboBoxBinding("MaxDropDownHeight"));
                // An empty path binds to the ComboBox itself, so with PlacementMode.Bottom the
                // popup opens beneath the combo box.
                popup.Bind(Popup.PlacementTargetProperty, ComboBoxBinding(string.Empty));
                popup.SetValue(Popup.PlacementModeProperty, PlacementMode.Bottom, BindingPriority.Template);
                popup.SetValue(Popup.IsLightDismissEnabledProperty, true, BindingPriority.Template);

                var border = new Border();
                popup.Child = border;
                // Dynamic resources re-resolve, so the border follows later changes to these brush
                // resources.
                border.Bind(Border.BackgroundProperty, new DynamicResourceExtension("SectionBackgroundBrush"));
                border.Bind(Border.BorderBrushProperty, new DynamicResourceExtension("SectionBorderBrush"));
                border.SetValue(Border.BorderThicknessProperty, new Thickness(1, 1, 1, 1), BindingPriority.Template);

                var scrollViewer = new ScrollViewer();
                border.Child = scrollViewer;
                scrollViewer.Bind(ScrollViewer.HorizontalScrollBarVisibilityProperty, ComboBoxBinding("HorizontalScrollBarVisibility"));
                scrollViewer.Bind(ScrollViewer.VerticalScrollBarVisibilityProperty, ComboBoxBinding("VerticalScrollBarVisibility"));

                var itemsPresenter = new ItemsPresenter();
                scrollViewer.Content = itemsPresenter;
                itemsPresenter.Name = "ComboItemsPresenter";
                nameScope?.Register("ComboItemsPresenter", itemsPresenter);
                itemsPresenter.Bind(ItemsPresenter.ItemsPanelProperty, ComboBoxBinding("ItemsPanel"));

                return grid;
            }
            
            private class BindingSetters
            {
                /// <summary>
                /// A non-null binding is attached to Content. A null value clears Content at the
                /// given priority instead of binding it.
                /// </summary>
                public static void ApplyContentBinding(ContentPresenter target, BindingPriority priority, Binding value)
                {
                    if (value != null)
                        target.Bind(ContentPresenter.ContentProperty, value);
                    else
                        target.SetValue(ContentPresenter.ContentProperty, value, priority);
                }
            }
        }
        
        class ArcTemplateBuilder
        {
            public static object Build(global::System.IServiceProvider serviceProvider)
            {
                var arc = new Arc();
                arc.Bind(Shape.StrokeProperty, new TemplateBinding(TemplatedControl.BorderBrushProperty), BindingPriority.Template);
                // BorderThickness is a Thickness, so the converter reduces it to the single double
                // that StrokeThickness needs.
                arc.Bind(Shape.StrokeThicknessProperty, new Binding
                {
                    Path = "BorderThickness",
                    Converter = global::NP.Ava.Visuals.Converters.ThicknessToDoubleConverter.Instance,
                    RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent),
                });
                // Starting at 90 degrees and sweeping 270 draws three quarters of a circle,
                // leaving a 90-degree gap.
                arc.SetValue(Arc.StartAngleProperty, 90d, BindingPriority.Template);
                arc.SetValue(Arc.SweepAngleProperty, 270d, BindingPriority.Template);
                // Stretch in both directions makes the arc fill whatever space its container gives
                // it.
                arc.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch, BindingPriority.Template);
                arc.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Stretch, BindingPriority.Template);
                return arc;
            }
        }
    }
}
