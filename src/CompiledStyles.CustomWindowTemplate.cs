/*
 * Builds, in code, the visual tree of a custom window template. A root panel stacks a transparency
 * fallback border, a transparent decoration panel and a visual layer manager. The layer manager
 * holds a three-row grid: header, separator and content, with a window border and a grid of eight
 * resize borders laid over all rows. Build is the entry point; the helpers name parts in an
 * optional name scope and bind properties either to the templated parent or to the nearest
 * CustomWindow ancestor. Build also uses helpers to add rows and columns, some of them sized from
 * the templated parent's ResizeMargin.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using NP.Ava.Visuals.Controls;
using NP.Ava.Visuals.Converters;

namespace CompiledAvaloniaXaml
{
    public partial class CompiledStyles
    {
        private partial class CustomWindowTemplateBuilder
        {
            public static object Build(IServiceProvider serviceProvider)
            {
                // A null service provider or a missing service gives a null scope; RegisterName
                // then still sets each element's Name but registers nothing.
                INameScope nameScope = serviceProvider?.GetService(typeof(INameScope)) as INameScope;

                // A Panel lays all its children over the same area, so the fallback border, the
                // decoration panel and the layer manager overlap, with later children drawn above
                // earlier ones.
                Panel root = new Panel();

                Border transparencyFallback = new Border();
                root.Children.Add(transparencyFallback);
                RegisterName(nameScope, transparencyFallback, "PART_TransparencyFallback");
                // With hit testing off, the fallback border takes no pointer input and only draws
                // the templated parent's border.
                transparencyFallback.SetValue(Border.IsHitTestVisibleProperty, false, BindingPriority.Template);
                BindToTemplate(transparencyFallback, Border.BorderBrushProperty, TemplatedControl.BorderBrushProperty);
                BindToTemplate(transparencyFallback, Border.BorderThicknessProperty, TemplatedControl.BorderThicknessProperty);

                Panel decorationPanel = new Panel();
                root.Children.Add(decorationPanel);
                // A transparent brush rather than a null background makes the panel hit-testable
                // while drawing nothing; its margin follows the window's WindowDecorationMargin.
                decorationPanel.SetValue(Panel.BackgroundProperty, new ImmutableSolidColorBrush(Colors.Transparent), BindingPriority.Template);
                BindToTemplate(decorationPanel, Layoutable.MarginProperty, Window.WindowDecorationMarginProperty);

                VisualLayerManager visualLayerManager = new VisualLayerManager();
                root.Children.Add(visualLayerManager);

                Grid mainGrid = new Grid();
                visualLayerManager.Child = mainGrid;

                // Row 0 and row 1 size to the header and separator, and row 2 takes the rest of
                // the height for the content.
                AddRow(mainGrid, GridLength.Auto);
                AddRow(mainGrid, GridLength.Auto);
                AddRow(mainGrid, GridLength.Star);

                TemplatedControl headerControl = new TemplatedControl();
                mainGrid.Children.Add(headerControl);
                RegisterName(nameScope, headerControl, "PART_HeaderControl");
                headerControl.SetValue(TemplatedControl.FocusableProperty, false, BindingPriority.Template);
                // No Grid.Row is set here, so the header sits in row 0 by default. Its template
                // comes from the templated parent's HeaderTemplate, while its visibility comes
                // from the nearest CustomWindow ancestor.
                AvaloniaObjectExtensions.Bind(headerControl, TemplatedControl.TemplateProperty, CreateTemplatedParentBinding("HeaderTemplate"), null);
                AvaloniaObjectExtensions.Bind(headerControl, Visual.IsVisibleProperty, CreateWindowBinding("IsCustomHeaderVisible"), null);

                Panel headerSeparator = new Panel();
                mainGrid.Children.Add(headerSeparator);
                RegisterName(nameScope, headerSeparator, "HeaderSeparator");
                headerSeparator.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch, BindingPriority.Template);
                headerSeparator.SetValue(Grid.RowProperty, 1, BindingPriority.Template);
                // Height and brush are read from the CustomWindow ancestor, so the separator in
                // row 1 collapses to whatever height that window supplies.
                AvaloniaObjectExtensions.Bind(headerSeparator, Layoutable.HeightProperty, CreateWindowBinding("HeaderSeparatorHeight"), null);
                AvaloniaObjectExtensions.Bind(headerSeparator, Panel.BackgroundProperty, CreateWindowBinding("HeaderSeparatorBrush"), null);

                Grid contentArea = new Grid();
                mainGrid.Children.Add(contentArea);
                contentArea.SetValue(Grid.RowProperty, 2, BindingPriority.Template);

                Border backgroundBorder = new Border();
                contentArea.Children.Add(backgroundBorder);
                RegisterName(nameScope, backgroundBorder, "BackgroundBorder");
                backgroundBorder.SetValue(Border.FocusableProperty, false, BindingPriority.Template);
                BindToTemplate(backgroundBorder, Border.BackgroundProperty, TemplatedControl.BackgroundProperty);
                backgroundBorder.SetValue(Border.IsHitTestVisibleProperty, false, BindingPriority.Template);
                // BorderThickness goes through NoTopBorderThicknessConverter here; the content
                // grid and resize grid use the same converter, so all three stay in step when the
                // thickness changes.
                AvaloniaObjectExtensions.Bind(backgroundBorder, Border.BorderThicknessProperty, CreateTemplatedParentBinding("BorderThickness", NoTopBorderThicknessConverter.Instance), null);
                // The background border paints only the background; the visible outline is drawn
                // by WindowBorder.
                backgroundBorder.SetValue(Border.BorderBrushProperty, null, BindingPriority.Template);

                Grid contentGrid = new Grid();
                contentArea.Children.Add(contentGrid);
                // The content grid's margin is the converted border thickness, which keeps content
                // inside the area the window border draws on.
                AvaloniaObjectExtensions.Bind(contentGrid, Layoutable.MarginProperty, CreateTemplatedParentBinding("BorderThickness", NoTopBorderThicknessConverter.Instance), null);

                ContentPresenter contentPresenter = new ContentPresenter();
                contentGrid.Children.Add(contentPresenter);
                RegisterName(nameScope, contentPresenter, "PART_ContentPresenter");
                BindToTemplate(contentPresenter, ContentPresenter.ContentTemplateProperty, ContentControl.ContentTemplateProperty);
                BindToTemplate(contentPresenter, ContentPresenter.ContentProperty, ContentControl.ContentProperty);
                // The templated parent's Padding becomes the presenter's Margin, so padding is
                // applied around the presented content.
                BindToTemplate(contentPresenter, Layoutable.MarginProperty, TemplatedControl.PaddingProperty);
                BindToTemplate(contentPresenter, ContentPresenter.HorizontalContentAlignmentProperty, ContentControl.HorizontalContentAlignmentProperty);
                BindToTemplate(contentPresenter, ContentPresenter.VerticalContentAlignmentProperty, ContentControl.VerticalContentAlignmentProperty);
                contentPresenter.SetValue(ContentPresenter.FocusableProperty, false, BindingPriority.Template);

                Border windowBorder = new Border();
                mainGrid.Children.Add(windowBorder);
                RegisterName(nameScope, windowBorder, "WindowBorder");
                // Spanning all three rows and being added after the content, the window border
                // draws its outline over the header, separator and content. Hit testing is off, so
                // clicks pass through to them.
                windowBorder.SetValue(Grid.RowSpanProperty, 3, BindingPriority.Template);
                windowBorder.SetValue(Border.BackgroundProperty, null, BindingPriority.Template);
                windowBorder.SetValue(Border.IsHitTestVisibleProperty, false, BindingPriority.Template);
                BindToTemplate(windowBorder, Border.BorderThicknessProperty, TemplatedControl.BorderThicknessProperty);
                AvaloniaObjectExtensions.Bind(windowBorder, Border.BorderBrushProperty, CreateTemplatedParentBinding("BorderBrush"), null);
                windowBorder.SetValue(Border.FocusableProperty, false, BindingPriority.Template);

                Grid resizeGrid = new Grid();
                mainGrid.Children.Add(resizeGrid);
                RegisterName(nameScope, resizeGrid, "ResizeGrid");
                // Added last to the main grid and spanning every row, the resize grid lies above
                // all other parts; its margin uses the same converted thickness as the content
                // grid.
                resizeGrid.SetValue(Grid.RowSpanProperty, 3, BindingPriority.Template);
                AvaloniaObjectExtensions.Bind(resizeGrid, Layoutable.MarginProperty, CreateTemplatedParentBinding("BorderThickness", NoTopBorderThicknessConverter.Instance), null);

                // The resize grid is a 3 by 3 grid whose outer rows and columns take their size
                // from ResizeMargin and whose middle row and column take the remaining space.
                AddResizeRow(resizeGrid);
                AddRow(resizeGrid, GridLength.Star);
                AddResizeRow(resizeGrid);

                AddResizeColumn(resizeGrid);
                ColumnDefinition middleColumn = new ColumnDefinition();
                // No border is placed in the middle cell (row 1, column 1). The resize grid has no
                // background, so pointer input there reaches the content beneath.
                middleColumn.SetValue(ColumnDefinition.WidthProperty, GridLength.Star, BindingPriority.Template);
                resizeGrid.ColumnDefinitions.Add(middleColumn);
                AddResizeColumn(resizeGrid);

                // A null row or column leaves that Grid attached property at its default of 0; for
                // example, "TopRight" ends up in row 0, column 2 and "Left" in row 1, column 0.
                AddResizeBorder(resizeGrid, nameScope, "TopLeft", null, null);
                AddResizeBorder(resizeGrid, nameScope, "TopRight", null, 2);
                AddResizeBorder(resizeGrid, nameScope, "BottomLeft", 2, null);
                AddResizeBorder(resizeGrid, nameScope, "BottomRight", 2, 2);
                AddResizeBorder(resizeGrid, nameScope, "Top", null, 1);
                AddResizeBorder(resizeGrid, nameScope, "Right", 1, 2);
                AddResizeBorder(resizeGrid, nameScope, "Bottom", 2, 1);
                AddResizeBorder(resizeGrid, nameScope, "Left", 1, null);

                return root;
            }

            internal static void RegisterName(INameScope nameScope, StyledElement element, string name)
            {
                // The name is set on the element even when no scope exists, so lookups by Name
                // still work without registration.
                element.Name = name;
                nameScope?.Register(name, element);
            }

            internal static void BindToTemplate(AvaloniaObject target, AvaloniaProperty property, AvaloniaProperty templateProperty)
            {
                // The TemplateBinding reads the given property of the templated parent, so the
                // target follows it without a property path string.
                AvaloniaObjectExtensions.Bind(target, property, new TemplateBinding(templateProperty), null);
            }

            /// <summary>
            /// The converter is optional. When it is null, the value passes through unchanged. A
            /// target that is not a styled element (a row or column definition) finds the templated
            /// parent through the anchor.
            /// </summary>
            private static Binding CreateTemplatedParentBinding(string path, IValueConverter converter = null, StyledElement anchor = null)
            {
                // A null anchor still produces a WeakReference, one that holds null. Converter is
                // left null when none is given.
                return new Binding(path)
                {
                    RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent),
                    Converter = converter,
                    DefaultAnchor = new WeakReference(anchor)
                };
            }

            private static Binding CreateWindowBinding(string path)
            {
                // No ancestor level is set, so the binding resolves to the first CustomWindow
                // found walking up from the target.
                return new Binding(path)
                {
                    RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor)
                    {
                        AncestorType = typeof(CustomWindow)
                    }
                };
            }

            private static void AddRow(Grid grid, GridLength height)
            {
                RowDefinition row = new RowDefinition();
                // Template priority lets a style or local value on the row definition override
                // this height.
                row.SetValue(RowDefinition.HeightProperty, height, BindingPriority.Template);
                grid.RowDefinitions.Add(row);
            }

            private static void AddResizeRow(Grid grid)
            {
                RowDefinition row = new RowDefinition();
                // The grid is passed as anchor because the row definition is not in the visual
                // tree itself. Every resize row and column gets its own binding to the same
                // ResizeMargin, so all four edges change together.
                AvaloniaObjectExtensions.Bind(row, RowDefinition.HeightProperty, CreateTemplatedParentBinding("ResizeMargin", ToGridLengthConverter.Instance, grid), null);
                grid.RowDefinitions.Add(row);
            }

            private static void AddResizeColumn(Grid grid)
            {
                ColumnDefinition column = new ColumnDefinition();
                // Column widths mirror the row heights, so the corner cells come out square when
                // ResizeMargin converts to one GridLength.
                AvaloniaObjectExtensions.Bind(column, ColumnDefinition.WidthProperty, CreateTemplatedParentBinding("ResizeMargin", ToGridLengthConverter.Instance, grid), null);
                grid.ColumnDefinitions.Add(column);
            }

            private static void AddResizeBorder(Grid grid, INameScope nameScope, string name, int? row, int? column)
            {
                Border border = new Border();
                grid.Children.Add(border);
                RegisterName(nameScope, border, name);
                // The transparent brush makes each border receive pointer input while drawing
                // nothing; a null background would let input pass through.
                border.SetValue(Border.BackgroundProperty, new ImmutableSolidColorBrush(Colors.Transparent), BindingPriority.Template);

                if (row.HasValue)
                {
                    // Row and column are set only when given, so the cell placement relies on the
                    // attached properties' default of 0 otherwise.
                    border.SetValue(Grid.RowProperty, row.Value, BindingPriority.Template);
                }

                if (column.HasValue)
                {
                    border.SetValue(Grid.ColumnProperty, column.Value, BindingPriority.Template);
                }
            }
        }
    }
}
