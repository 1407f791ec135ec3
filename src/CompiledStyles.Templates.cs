/*
 * Builds in code the templates, data templates and converters that the compiled styles use. Each
 * closure's static `Build` takes the service provider and returns the object for one style or
 * resource. Template parts are tied to the templated control through
 * `CustomWindowTemplateBuilder.BindToTemplate`. Parts that the control looks for by name are
 * registered in the name scope that the provider supplies. The DataGrid templates work with the
 * filtering behavior: headers live in the headers presenter that it walks, and each header holds
 * the filter box it reads.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.Templates;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using NP.Ava.Visuals.Behaviors;
using NP.Ava.Visuals.Controls;

namespace CompiledAvaloniaXaml
{
    public partial class CompiledStyles
    {
        /// <summary>
        /// A converter of a bool to one of two opacities.
        /// </summary>
        private static IValueConverter OpacityConverter(double whenTrue, double whenFalse) =>
            new FuncValueConverter<bool, double>(value => value ? whenTrue : whenFalse);

        private partial class AutoGridBuilders
        {
            /// <summary>
            /// The text-and-icon template (TextAndIconDataTemplate): its content is
            /// AutoGridTemplateBuilder's grid.
            /// </summary>
            public static object Build(IServiceProvider serviceProvider) =>
                new ControlTemplate { Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<Control>(AutoGridTemplateBuilder.Build, serviceProvider) };
        }

        /// <summary>
        /// The IconButton template: the icon (styled by IconInsideControl) on the button's
        /// RealBackground. The icon sits in a templated control of its own, so that the button is
        /// the second templated control above it, as the IconInsideControl bindings expect.
        /// </summary>
        private class IconButtonTemplateClosure
        {
            /// <summary>
            /// The outer border carries the button's background and corner radius, so the icon sits
            /// inside the rounded fill.
            /// </summary>
            public static object Build(IServiceProvider serviceProvider)
            {
                var background = new Border();
                // This binds to the attached `RealBackground`, not `Background`, so a style can
                // change what is painted without touching the button's own `Background`.
                CustomWindowTemplateBuilder.BindToTemplate(background, Border.BackgroundProperty, AttachedProperties.RealBackgroundProperty);
                CustomWindowTemplateBuilder.BindToTemplate(background, Border.CornerRadiusProperty, TemplatedControl.CornerRadiusProperty);

                // The `Path` gets no `Data` or `Fill` here; whatever it draws comes from the
                // `IconInsideControl` style.
                background.Child = new TemplatedControl
                {
                    Template = new FuncControlTemplate((_, _) => new Path { Classes = { "IconInsideControl" } })
                };
                return background;
            }
        }

        /// <summary>
        /// The NpToggleButton template: the check mark inside the button's border.
        /// </summary>
        private class ToggleButtonTemplateClosure
        {
            /// <summary>
            /// Returns the border with the check mark inside it.
            /// </summary>
            public static object Build(IServiceProvider serviceProvider)
            {
                // The name scope, when the provider has one, lets styles and the control find the
                // parts named "border" and "checkMark".
                var nameScope = serviceProvider?.GetService(typeof(INameScope)) as INameScope;

                var border = new Border();
                CustomWindowTemplateBuilder.RegisterName(nameScope, border, "border");
                CustomWindowTemplateBuilder.BindToTemplate(border, Border.BackgroundProperty, TemplatedControl.BackgroundProperty);
                CustomWindowTemplateBuilder.BindToTemplate(border, Border.BorderBrushProperty, TemplatedControl.BorderBrushProperty);
                CustomWindowTemplateBuilder.BindToTemplate(border, Border.BorderThicknessProperty, TemplatedControl.BorderThicknessProperty);
                CustomWindowTemplateBuilder.BindToTemplate(border, Decorator.PaddingProperty, TemplatedControl.PaddingProperty);

                var checkMark = new Path { Stretch = Avalonia.Media.Stretch.Uniform };
                CustomWindowTemplateBuilder.RegisterName(nameScope, checkMark, "checkMark");
                // The dynamic resource keeps the mark in step if the `CheckMark` geometry is
                // replaced. `Stretch.Uniform` scales its 10-by-10 shape to the space, keeping its
                // proportions.
                checkMark.Bind(Path.DataProperty, new DynamicResourceExtension("CheckMark"));
                // The mark takes the button's `Foreground`.
                CustomWindowTemplateBuilder.BindToTemplate(checkMark, Shape.FillProperty, TemplatedControl.ForegroundProperty);
                border.Child = checkMark;
                return border;
            }
        }

        /// <summary>
        /// The template of a DataGridColumnHeader with class WithFilter: the header and, under it,
        /// the box for the column's filter.
        /// </summary>
        private class FilterHeaderTemplateClosure
        {
            /// <summary>
            /// Row 0 shows the header content and row 1 the filter box that the filter behavior
            /// reads via `GetTemplateChildren`.
            /// </summary>
            public static object Build(IServiceProvider serviceProvider)
            {
                var grid = new Grid { RowDefinitions = new RowDefinitions("Auto,Auto") };
                CustomWindowTemplateBuilder.BindToTemplate(grid, Panel.BackgroundProperty, TemplatedControl.BackgroundProperty);

                var header = new ContentPresenter();
                grid.Children.Add(header);
                // The presenter shows the header's `Content`, which the filter behavior compares
                // with each column's `Header` to find that column's path.
                CustomWindowTemplateBuilder.BindToTemplate(header, ContentPresenter.ContentProperty, ContentControl.ContentProperty);
                CustomWindowTemplateBuilder.BindToTemplate(header, ContentPresenter.ContentTemplateProperty, ContentControl.ContentTemplateProperty);
                CustomWindowTemplateBuilder.BindToTemplate(header, ContentPresenter.PaddingProperty, TemplatedControl.PaddingProperty);
                CustomWindowTemplateBuilder.BindToTemplate(header, ContentPresenter.HorizontalContentAlignmentProperty, ContentControl.HorizontalContentAlignmentProperty);
                CustomWindowTemplateBuilder.BindToTemplate(header, ContentPresenter.VerticalContentAlignmentProperty, ContentControl.VerticalContentAlignmentProperty);

                // The grid's filler column has a disabled header, which takes no filter.
                var filter = new TextBox { Margin = new Thickness(2) };
                // The box is shown only while its header is enabled.
                CustomWindowTemplateBuilder.BindToTemplate(filter, Visual.IsVisibleProperty, InputElement.IsEnabledProperty);
                Grid.SetRow(filter, 1);
                grid.Children.Add(filter);
                return grid;
            }
        }

        /// <summary>
        /// The template of a DataGrid with class WithColumnFilters: the column headers over the
        /// rows, with the scroll bars.
        /// </summary>
        private class ColumnFiltersGridTemplateClosure
        {
            /// <summary>
            /// The grid has three rows and two columns: headers top left, rows in the middle, the
            /// vertical bar to their right, the horizontal bar below. The header row therefore does
            /// not reach over the vertical bar.
            /// </summary>
            public static object Build(IServiceProvider serviceProvider)
            {
                // The `PART_` names registered below are the names the DataGrid looks its parts up
                // by, so each must stay as written.
                var nameScope = serviceProvider?.GetService(typeof(INameScope)) as INameScope;

                var border = new Border();
                CustomWindowTemplateBuilder.BindToTemplate(border, Border.BackgroundProperty, TemplatedControl.BackgroundProperty);
                CustomWindowTemplateBuilder.BindToTemplate(border, Border.BorderBrushProperty, TemplatedControl.BorderBrushProperty);
                CustomWindowTemplateBuilder.BindToTemplate(border, Border.BorderThicknessProperty, TemplatedControl.BorderThicknessProperty);

                var grid = new Grid { RowDefinitions = new RowDefinitions("Auto,*,Auto"), ColumnDefinitions = new ColumnDefinitions("*,Auto") };
                border.Child = grid;

                var columnHeaders = new DataGridColumnHeadersPresenter();
                // The `DataGrid` puts each column header into this presenter. The class and filter
                // behaviors reach the grid and the sibling headers through it, as its
                // `TemplatedParent` and `Parent`.
                CustomWindowTemplateBuilder.RegisterName(nameScope, columnHeaders, "PART_ColumnHeadersPresenter");
                grid.Children.Add(columnHeaders);

                var rows = new DataGridRowsPresenter();
                CustomWindowTemplateBuilder.RegisterName(nameScope, rows, "PART_RowsPresenter");
                Grid.SetRow(rows, 1);
                grid.Children.Add(rows);

                var verticalScrollBar = new ScrollBar { Orientation = Orientation.Vertical };
                CustomWindowTemplateBuilder.RegisterName(nameScope, verticalScrollBar, "PART_VerticalScrollbar");
                Grid.SetRow(verticalScrollBar, 1);
                Grid.SetColumn(verticalScrollBar, 1);
                grid.Children.Add(verticalScrollBar);

                var horizontalScrollBar = new ScrollBar { Orientation = Orientation.Horizontal };
                // The horizontal bar spans only column 0, under the rows.
                CustomWindowTemplateBuilder.RegisterName(nameScope, horizontalScrollBar, "PART_HorizontalScrollbar");
                Grid.SetRow(horizontalScrollBar, 2);
                grid.Children.Add(horizontalScrollBar);
                return border;
            }
        }

        /// <summary>
        /// TitleOpacityConverter: the title area of a window that is not active is dimmed.
        /// </summary>
        private class TitleOpacityConverterClosure
        {
            /// <summary>
            /// Opacity is 1 for a true `IsActive` and 0.5 for false.
            /// </summary>
            public static object Build(IServiceProvider serviceProvider) => OpacityConverter(1, 0.5);
        }

        private partial class DefaultWindowTitleAreaDataTemplateClosure
        {
            /// <summary>
            /// DefaultWindowTitleAreaDataTemplate: a window's icon and title.
            /// </summary>
            public static object Build(IServiceProvider serviceProvider)
            {
                // The converter is looked up once, when the data template is built, and is shared
                // by every title area it creates.
                var titleOpacityConverter = (IValueConverter)ProvideStaticResource(serviceProvider, "TitleOpacityConverter");
                // Each use of the template builds a new title area for the given window.
                return new FuncDataTemplate<CustomWindow>((window, _) => TitleAreaBuilder.Build(window, titleOpacityConverter));
            }

            private partial class TitleAreaBuilder
            {
                public static Control Build(CustomWindow window, IValueConverter titleOpacityConverter)
                {
                    var titleArea = new StackPanel { Orientation = Orientation.Horizontal };
                    // The bindings below carry only paths, so they resolve against the data
                    // context that this sets from the window.
                    PathDataSetters.ApplyDataContext(titleArea, new Binding { Source = window });
                    // An inactive window's title area drops to half opacity.
                    titleArea.Bind(Visual.OpacityProperty, new Binding(nameof(Window.IsActive)) { Converter = titleOpacityConverter });

                    var icon = new Image();
                    titleArea.Children.Add(icon);
                    // Icon and title each bind their margin to the matching `CustomWindow`
                    // property.
                    icon.Bind(Image.SourceProperty, new Binding(nameof(CustomWindow.CustomHeaderIcon)));
                    icon.Bind(Layoutable.MarginProperty, new Binding(nameof(CustomWindow.CustomHeaderIconMargin)));

                    var title = new TextBlock();
                    titleArea.Children.Add(title);
                    title.Bind(TextBlock.TextProperty, new Binding(nameof(Window.Title)));
                    title.Bind(Layoutable.MarginProperty, new Binding(nameof(CustomWindow.TitleMargin)));
                    // `TitleClasses` is a space-separated string. `ClassesBehavior` swaps in its
                    // classes each time it changes, removing the ones it added before.
                    title.Bind(ClassesBehavior.TheClassesProperty, new Binding(nameof(CustomWindow.TitleClasses)));
                    return titleArea;
                }
            }
        }

        /// <summary>
        /// The child of an OverlayingPopup: the popup's content placed, by the popup's content
        /// alignments, inside a panel of its placement target's size.
        /// </summary>
        private class PopupChildTemplateClosure
        {
            public static object Build(IServiceProvider serviceProvider)
            {
                // In the example the popup's parent is the 160-by-60 border, so the overlay is 160
                // by 60 and the content sits inside it by the popup's content alignments.
                var overlay = new Panel();
                overlay.Bind(Layoutable.WidthProperty, PopupBinding("Parent.Bounds.Width"));
                overlay.Bind(Layoutable.HeightProperty, PopupBinding("Parent.Bounds.Height"));

                var content = new ContentPresenter();
                overlay.Children.Add(content);
                // Content and both alignments come from the `OverlayingPopup` found above the
                // presenter.
                content.Bind(ContentPresenter.ContentProperty, PopupBinding(nameof(OverlayingPopup.Content)));
                content.Bind(Layoutable.HorizontalAlignmentProperty, PopupBinding(nameof(OverlayingPopup.HorizontalContentAlignment)));
                content.Bind(Layoutable.VerticalAlignmentProperty, PopupBinding(nameof(OverlayingPopup.VerticalContentAlignment)));
                return overlay;
            }

            /// <summary>
            /// The search runs up the logical tree, because a popup's child is shown in a visual
            /// root of its own, which a visual-tree search would not leave.
            /// </summary>
            private static Binding PopupBinding(string path) =>
                new Binding(path)
                {
                    RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor)
                    {
                        AncestorType = typeof(OverlayingPopup),
                        Tree = TreeType.Logical
                    }
                };
        }
    }
}
