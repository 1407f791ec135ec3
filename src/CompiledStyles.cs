/*
 * Fills a caller-supplied Styles collection with a theme: two layers of merged resource
 * dictionaries, then a run of styles for text, icons, popups, themed templated controls, labeled
 * controls, combo boxes, activity indicators and data grids. All construction runs through one
 * shared XamlIlContext whose parent stack is pushed and popped around each object, so markup
 * extensions see the enclosing objects while they are resolved. Resources are attached to the
 * collection before any style that looks them up is built, and every push is matched by a pop,
 * ending with the collection itself. Styles are added in a fixed order, which matters when several
 * match one control.
 */
using System;
using System.Globalization;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.Templates;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Styling;
using NP.Ava.Visuals.Behaviors;
using NP.Ava.Visuals.Behaviors.DataGridBehaviors;
using NP.Ava.Visuals.Controls;
using NP.Ava.Visuals.Converters;

namespace CompiledAvaloniaXaml
{
    public partial class CompiledStyles
    {
        public static void PopulateThemeStyles(IServiceProvider serviceProvider, Styles styles)
        {
            // The context's root type is Styles; it carries the shared service singleton and the
            // theme's resource URI as its base location.
            var context = new XamlIlContext.Context<Styles>(serviceProvider, new object[] { ServiceSingletons.Singleton }, "avares://NP.Ava.Visuals/Themes/ThemeStyles.axaml");
            // Root and intermediate root are both the collection being filled, so root-relative
            // lookups land on it.
            context.RootObject = styles;
            context.IntermediateRoot = styles;
            // Stays pushed for the whole method and is popped only at the end, so every nested
            // object has the collection as an ancestor.
            context.PushParent(styles);

            // Sets the target property only for the duration of one extension call and clears it
            // afterwards, so a later extension never sees a stale target.
            T Provide<T>(Func<IServiceProvider, T> provideValue, object targetProperty)
            {
                context.ProvideTargetProperty = targetProperty;
                T value = provideValue(context);
                context.ProvideTargetProperty = null;
                return value;
            }

            // Each merged dictionary factory gets a fresh root service provider built over the
            // same shared context.
            IServiceProvider RootProvider() => XamlIlRuntimeHelpers.CreateRootServiceProviderV3(context);

            // Wraps a template builder so the template's visual tree is produced on demand each
            // time the template is applied, rather than once here.
            Func<IServiceProvider, object> Deferred(Func<IServiceProvider, object> build) =>
                XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<Control>(build, context);

            // The style is pushed before its selector and setters are filled in, and it stays
            // pushed until EndStyle, so resource lookups inside its setters walk through it.
            Style BeginStyle(Selector selector)
            {
                var style = new Style();
                context.PushParent(style);
                style.Selector = selector;
                return style;
            }

            // Must pair with BeginStyle; popping first keeps the stack balanced before the
            // finished style joins the collection, and the order of these calls sets the order of
            // styles.
            void EndStyle(Style style)
            {
                context.PopParent();
                styles.Add(style);
            }

            // The setter is pushed while its value is provided, so the extension knows it is
            // filling Setter.Value on that setter within the current style.
            void AddProvidedSetter(Style style, AvaloniaProperty property, Func<IServiceProvider, object> provideValue)
            {
                var setter = new Setter();
                context.PushParent(setter);
                setter.Property = property;
                setter.Value = Provide(provideValue, XamlIlHelpers.SetterValueProperty());
                context.PopParent();
                style.Add(setter);
            }

            // Builds a binding whose source is the styled control itself; the converter, if a
            // resource key is given, is resolved while the binding is the current parent.
            void AddSelfBindingSetter(Style style, AvaloniaProperty property, string path, string converterKey)
            {
                var setter = new Setter();
                context.PushParent(setter);
                setter.Property = property;
                var binding = new ReflectionBindingExtension();
                context.PushParent(binding);
                binding.Path = path;
                // A null key leaves the converter unset, so the raw property value flows through,
                // as with the IsOn binding below.
                if (converterKey != null)
                {
                    binding.Converter = (IValueConverter)Provide(new StaticResourceExtension(converterKey).ProvideValue, XamlIlHelpers.BindingConverterProperty());
                }
                binding.RelativeSource = Provide(new RelativeSourceExtension(RelativeSourceMode.Self).ProvideValue, XamlIlHelpers.BindingRelativeSourceProperty());
                context.PopParent();
                // The binding is popped before this call, so its own ProvideValue runs with the
                // setter, not the binding, as parent.
                setter.Value = Provide(binding.ProvideValue, XamlIlHelpers.SetterValueProperty());
                context.PopParent();
                style.Add(setter);
            }

            // Wraps a deferred builder in a ControlTemplate and assigns it through a setter; the
            // template is pushed while its content factory is created.
            void AddTemplateSetter(Style style, AvaloniaProperty property, Type targetType, Func<IServiceProvider, object> build)
            {
                var setter = new Setter();
                context.PushParent(setter);
                setter.Property = property;
                var template = new ControlTemplate();
                context.PushParent(template);
                // A null target type leaves TargetType unset, which the MainPartTemplate and
                // data-grid setters below rely on.
                if (targetType != null)
                {
                    template.TargetType = targetType;
                }
                template.Content = Deferred(build);
                context.PopParent();
                setter.Value = template;
                context.PopParent();
                style.Add(setter);
            }

            // The first dictionary becomes the collection's own Resources; the brush/converter and
            // default color dictionaries are merged into it.
            var firstResources = new ResourceDictionary();
            context.PushParent(firstResources);
            firstResources.MergedDictionaries.Add(CreateBrushesAndConverters(RootProvider()));
            firstResources.MergedDictionaries.Add(CreateDefaultColors(RootProvider()));
            context.PopParent();
            // Assigned before any style is built, so StaticResource setters below can find these
            // keys by walking up to the collection.
            styles.Resources = firstResources;

            var resources = new ResourceDictionary();
            context.PushParent(resources);
            resources.MergedDictionaries.Add(Create(RootProvider()));
            resources.MergedDictionaries.Add(CreateBrushesAndConverters(RootProvider()));
            // Registered as deferred, so the data template is only built the first time the
            // TextAndIconDataTemplate key is resolved, such as by the Theme_WithIcon style.
            resources.AddDeferred("TextAndIconDataTemplate", XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<object>(AutoGridBuilders.Build, context));
            context.PopParent();
            styles.Resources.MergedDictionaries.Add(resources);

            var textBlockStyle = BeginStyle(Selectors.OfType(null, typeof(TextBlock)));
            // Text blocks ignore pointer hit-testing, so clicks on text fall through to the
            // control underneath.
            textBlockStyle.Add(new Setter { Property = InputElement.IsHitTestVisibleProperty, Value = false });
            AddProvidedSetter(textBlockStyle, TextBlock.ForegroundProperty, new StaticResourceExtension("PrimaryForegroundBrush").ProvideValue);
            EndStyle(textBlockStyle);

            var textBoxStyle = BeginStyle(Selectors.OfType(null, typeof(TextBox)));
            textBoxStyle.Add(new Setter { Property = ScrollViewer.VerticalScrollBarVisibilityProperty, Value = ScrollBarVisibility.Hidden });
            AddProvidedSetter(textBoxStyle, TemplatedControl.ForegroundProperty, new StaticResourceExtension("PrimaryForegroundBrush").ProvideValue);
            EndStyle(textBoxStyle);

            // Icon paths marked IconInsideControl read every geometry and layout value from
            // attached properties on a TemplatedControl ancestor chosen by the binding path, so an
            // icon is configured on its owning control rather than on the path.
            var iconStyle = BeginStyle(Selectors.Class(Selectors.OfType(null, typeof(Avalonia.Controls.Shapes.Path)), "IconInsideControl"));
            AddProvidedSetter(iconStyle, Avalonia.Controls.Shapes.Path.DataProperty, new ReflectionBindingExtension("$parent[TemplatedControl;1].(np:AttachedProperties.IconData)").ProvideValue);
            AddProvidedSetter(iconStyle, Avalonia.Controls.Shapes.Shape.FillProperty, new ReflectionBindingExtension("$parent[TemplatedControl;1].Foreground").ProvideValue);
            AddProvidedSetter(iconStyle, Layoutable.MarginProperty, new ReflectionBindingExtension("$parent[TemplatedControl;1].(np:AttachedProperties.IconMargin)").ProvideValue);
            AddProvidedSetter(iconStyle, Avalonia.Controls.Shapes.Shape.StretchProperty, new ReflectionBindingExtension("$parent[TemplatedControl;1].(np:AttachedProperties.IconStretch)").ProvideValue);
            AddProvidedSetter(iconStyle, Layoutable.WidthProperty, new ReflectionBindingExtension("$parent[TemplatedControl;1].(np:AttachedProperties.IconWidth)").ProvideValue);
            AddProvidedSetter(iconStyle, Layoutable.HeightProperty, new ReflectionBindingExtension("$parent[TemplatedControl;1].(np:AttachedProperties.IconHeight)").ProvideValue);
            AddProvidedSetter(iconStyle, Layoutable.HorizontalAlignmentProperty, new ReflectionBindingExtension("$parent[TemplatedControl;1].(np:AttachedProperties.IconHorizontalAlignment)").ProvideValue);
            AddProvidedSetter(iconStyle, Layoutable.VerticalAlignmentProperty, new ReflectionBindingExtension("$parent[TemplatedControl;1].(np:AttachedProperties.IconVerticalAlignment)").ProvideValue);
            // Row and column come from IconRow and IconColumn, which the vertical and horizontal
            // icon styles below set to 1.
            AddProvidedSetter(iconStyle, AutoGrid.RowProperty, new ReflectionBindingExtension("$parent[TemplatedControl;1].(np:AttachedProperties.IconRow)").ProvideValue);
            AddProvidedSetter(iconStyle, AutoGrid.ColumnProperty, new ReflectionBindingExtension("$parent[TemplatedControl;1].(np:AttachedProperties.IconColumn)").ProvideValue);
            EndStyle(iconStyle);

            // Holds only literal values and a deferred template, so it is built without pushing it
            // as a parent.
            var popupRootStyle = new Style { Selector = Selectors.OfType(null, typeof(PopupRoot)) };
            popupRootStyle.Add(new Setter { Property = TemplatedControl.BackgroundProperty, Value = null });
            // With a null background and a Transparent hint, a popup draws no opaque backdrop of
            // its own behind its content.
            popupRootStyle.Add(new Setter { Property = TopLevel.TransparencyLevelHintProperty, Value = new WindowTransparencyLevel[] { WindowTransparencyLevel.Transparent } });
            popupRootStyle.Add(new Setter { Property = TemplatedControl.TemplateProperty, Value = new ControlTemplate { Content = Deferred(PanelTemplateBuilder.Build) } });
            styles.Add(popupRootStyle);

            // Any templated control given the Theme class gets a border-based template plus
            // brushes from the shared resources.
            var themeStyle = BeginStyle(Selectors.Class(Selectors.Is(null, typeof(TemplatedControl)), "Theme"));
            AddTemplateSetter(themeStyle, TemplatedControl.TemplateProperty, typeof(TemplatedControl), BorderThemeBuilder.Build);
            AddProvidedSetter(themeStyle, TemplatedControl.BackgroundProperty, new StaticResourceExtension("ControlBackground").ProvideValue);
            AddProvidedSetter(themeStyle, TemplatedControl.BorderBrushProperty, new StaticResourceExtension("ControlBorderBrush").ProvideValue);
            AddProvidedSetter(themeStyle, TemplatedControl.ForegroundProperty, new StaticResourceExtension("PrimaryForegroundBrush").ProvideValue);
            // 4-unit radius on each corner and a 2-unit border on each side.
            themeStyle.Add(new Setter { Property = TemplatedControl.CornerRadiusProperty, Value = new CornerRadius(4D, 4D, 4D, 4D) });
            themeStyle.Add(new Setter { Property = TemplatedControl.BorderThicknessProperty, Value = new Thickness(2D, 2D, 2D, 2D) });
            // Opacity follows the control's own IsEnabled through the IsEnabledOpacityConverter
            // resource, so it changes whenever enabled state flips.
            AddSelfBindingSetter(themeStyle, Visual.OpacityProperty, "IsEnabled", "IsEnabledOpacityConverter");
            // Padding is 10 on the left and right and 5 on top and bottom.
            themeStyle.Add(new Setter { Property = TemplatedControl.PaddingProperty, Value = new Thickness(10D, 5D, 10D, 5D) });
            EndStyle(themeStyle);

            // A ContentControl is also a TemplatedControl, so a themed ContentControl picks up the
            // template above and this style's centered content and MainPartTemplate.
            var contentControlThemeStyle = BeginStyle(Selectors.Class(Selectors.Is(null, typeof(ContentControl)), "Theme"));
            contentControlThemeStyle.Add(new Setter { Property = ContentControl.HorizontalContentAlignmentProperty, Value = HorizontalAlignment.Center });
            contentControlThemeStyle.Add(new Setter { Property = ContentControl.VerticalContentAlignmentProperty, Value = VerticalAlignment.Center });
            AddTemplateSetter(contentControlThemeStyle, AttachedProperties.MainPartTemplateProperty, null, ContentPresenterThemeBuilder.Build);
            EndStyle(contentControlThemeStyle);

            // Added after the ContentControl Theme style, so on a control carrying both Theme and
            // Theme_WithIcon this MainPartTemplate is the one that takes effect.
            var withIconStyle = BeginStyle(Selectors.Class(Selectors.Is(null, typeof(TemplatedControl)), "Theme_WithIcon"));
            AddProvidedSetter(withIconStyle, AttachedProperties.MainPartTemplateProperty, new StaticResourceExtension("TextAndIconDataTemplate").ProvideValue);
            withIconStyle.Add(new Setter { Property = AttachedProperties.IconStretchProperty, Value = Stretch.Uniform });
            // IconHeight is a MultiBinding with one child binding: the control's own FontSize,
            // passed through SumConverter.Instance, so the icon size follows the text size.
            var iconHeightSetter = new Setter();
            context.PushParent(iconHeightSetter);
            iconHeightSetter.Property = AttachedProperties.IconHeightProperty;
            var iconHeightBinding = new MultiBinding();
            context.PushParent(iconHeightBinding);
            iconHeightBinding.Converter = SumConverter.Instance;
            var fontSizeBinding = new ReflectionBindingExtension();
            // The child binding is pushed while its relative source is provided, then popped
            // before being added to the multi-binding.
            context.PushParent(fontSizeBinding);
            fontSizeBinding.Path = "FontSize";
            fontSizeBinding.RelativeSource = Provide(new RelativeSourceExtension(RelativeSourceMode.Self).ProvideValue, XamlIlHelpers.BindingRelativeSourceProperty());
            context.PopParent();
            iconHeightBinding.Bindings.Add(Provide(fontSizeBinding.ProvideValue, XamlIlHelpers.MultiBindingBindingsProperty()));
            context.PopParent();
            iconHeightSetter.Value = iconHeightBinding;
            context.PopParent();
            withIconStyle.Add(iconHeightSetter);
            EndStyle(withIconStyle);

            var withIconHorizontalStyle = new Style { Selector = Selectors.Class(Selectors.Is(null, typeof(TemplatedControl)), "Theme_WithIconHorizontal") };
            // Sets InsertClasses to the two class names "Theme Theme_WithIcon"; the icon margin
            // leaves 5 units on its left and IconColumn 1 places it in the second column through
            // the icon path style.
            withIconHorizontalStyle.Add(new Setter { Property = ClassesBehavior.InsertClassesProperty, Value = "Theme Theme_WithIcon" });
            withIconHorizontalStyle.Add(new Setter { Property = AttachedProperties.IconMarginProperty, Value = new Thickness(5D, 0D, 0D, 0D) });
            withIconHorizontalStyle.Add(new Setter { Property = AttachedProperties.IconColumnProperty, Value = 1 });
            styles.Add(withIconHorizontalStyle);

            var withIconVerticalStyle = new Style { Selector = Selectors.Class(Selectors.Is(null, typeof(TemplatedControl)), "Theme_WithIconVertical") };
            withIconVerticalStyle.Add(new Setter { Property = ClassesBehavior.InsertClassesProperty, Value = "Theme Theme_WithIcon" });
            // The vertical variant puts the icon in row 1 instead, with 3 units above and 2 below.
            withIconVerticalStyle.Add(new Setter { Property = AttachedProperties.IconMarginProperty, Value = new Thickness(0D, 3D, 0D, 2D) });
            withIconVerticalStyle.Add(new Setter { Property = AttachedProperties.IconRowProperty, Value = 1 });
            styles.Add(withIconVerticalStyle);

            var labeledControlStyle = BeginStyle(Selectors.Is(null, typeof(LabeledControl)));
            // Unlike the other templates, this one is built inline without AddTemplateSetter, but
            // still targets LabeledControl and uses a deferred builder.
            labeledControlStyle.Add(new Setter { Property = TemplatedControl.TemplateProperty, Value = new ControlTemplate { TargetType = typeof(LabeledControl), Content = Deferred(LabeledControlTemplateBuilder.Build) } });
            AddProvidedSetter(labeledControlStyle, TemplatedControl.ForegroundProperty, new StaticResourceExtension("SecondaryForegroundBrush").ProvideValue);
            labeledControlStyle.Add(new Setter { Property = LabeledControl.HorizontalContainedControlAlignmentProperty, Value = HorizontalAlignment.Left });
            labeledControlStyle.Add(new Setter { Property = TemplatedControl.PaddingProperty, Value = new Thickness(10D, 3D, 0D, 0D) });
            // ControlRow 1 places the contained control in the second row; the padding indents it
            // 10 units left and 3 from the top.
            labeledControlStyle.Add(new Setter { Property = LabeledControl.ControlRowProperty, Value = 1 });
            EndStyle(labeledControlStyle);

            var comboBoxItemStyle = new Style { Selector = Selectors.OfType(null, typeof(ComboBoxItem)) };
            // Items start transparent with 2-unit padding, stretched horizontally with
            // left-aligned content.
            comboBoxItemStyle.Add(new Setter { Property = TemplatedControl.BackgroundProperty, Value = new ImmutableSolidColorBrush(Colors.Transparent) });
            comboBoxItemStyle.Add(new Setter { Property = TemplatedControl.PaddingProperty, Value = new Thickness(2D, 2D, 2D, 2D) });
            comboBoxItemStyle.Add(new Setter { Property = Layoutable.HorizontalAlignmentProperty, Value = HorizontalAlignment.Stretch });
            comboBoxItemStyle.Add(new Setter { Property = ContentControl.HorizontalContentAlignmentProperty, Value = HorizontalAlignment.Left });
            comboBoxItemStyle.Add(new Setter { Property = TemplatedControl.TemplateProperty, Value = new ControlTemplate { Content = Deferred(ContentPresenterTemplateBuilder.Build) } });
            styles.Add(comboBoxItemStyle);

            var comboBoxItemPointerOverStyle = BeginStyle(Selectors.Class(Selectors.OfType(null, typeof(ComboBoxItem)), ":pointerover"));
            // DynamicResource, unlike the StaticResource setters, tracks changes to the brush
            // while the app runs.
            AddProvidedSetter(comboBoxItemPointerOverStyle, TemplatedControl.BackgroundProperty, new DynamicResourceExtension("WindowBackgroundBrush").ProvideValue);
            EndStyle(comboBoxItemPointerOverStyle);

            // Added after the pointer-over style, so a selected item under the pointer shows
            // AccentBrush.
            var comboBoxItemSelectedStyle = BeginStyle(Selectors.Class(Selectors.OfType(null, typeof(ComboBoxItem)), ":selected"));
            AddProvidedSetter(comboBoxItemSelectedStyle, TemplatedControl.BackgroundProperty, new DynamicResourceExtension("AccentBrush").ProvideValue);
            EndStyle(comboBoxItemSelectedStyle);

            // Applies only to NpComboBox with the Theme class, fixing height at 26.4 and capping
            // the drop-down at 200.
            var comboBoxStyle = BeginStyle(Selectors.Class(Selectors.OfType(null, typeof(NpComboBox)), "Theme"));
            comboBoxStyle.Add(new Setter { Property = ComboBox.MaxDropDownHeightProperty, Value = 200D });
            comboBoxStyle.Add(new Setter { Property = ComboBox.HorizontalContentAlignmentProperty, Value = HorizontalAlignment.Stretch });
            comboBoxStyle.Add(new Setter { Property = ComboBox.VerticalContentAlignmentProperty, Value = VerticalAlignment.Stretch });
            comboBoxStyle.Add(new Setter { Property = AttachedProperties.IconWidthProperty, Value = 12D });
            comboBoxStyle.Add(new Setter { Property = AttachedProperties.IconMarginProperty, Value = new Thickness(5D, 5D, 0D, 2D) });
            comboBoxStyle.Add(new Setter { Property = Layoutable.HeightProperty, Value = 26.4 });
            // The arrow glyph comes from the EmptyArrowDownIcon resource and feeds the icon path
            // through the IconData attached property.
            AddProvidedSetter(comboBoxStyle, AttachedProperties.IconDataProperty, new StaticResourceExtension("EmptyArrowDownIcon").ProvideValue);
            AddTemplateSetter(comboBoxStyle, AttachedProperties.MainPartTemplateProperty, null, ComboBoxTemplateBuilder.Build);
            EndStyle(comboBoxStyle);

            var roundIndicatorStyle = BeginStyle(Selectors.Class(Selectors.OfType(null, typeof(ActionIndicator)), "RoundIndicator"));
            // Visibility is bound directly to the indicator's own IsOn with no converter, so it
            // shows only while IsOn is true.
            AddSelfBindingSetter(roundIndicatorStyle, Visual.IsVisibleProperty, "IsOn", null);
            roundIndicatorStyle.Add(new Setter { Property = TemplatedControl.BorderThicknessProperty, Value = new Thickness(5D, 5D, 5D, 5D) });
            // A 50 by 50 indicator with a 5-unit blue border, centered in its slot.
            roundIndicatorStyle.Add(new Setter { Property = TemplatedControl.BorderBrushProperty, Value = new ImmutableSolidColorBrush(Colors.Blue) });
            roundIndicatorStyle.Add(new Setter { Property = Layoutable.HorizontalAlignmentProperty, Value = HorizontalAlignment.Center });
            roundIndicatorStyle.Add(new Setter { Property = Layoutable.VerticalAlignmentProperty, Value = VerticalAlignment.Center });
            roundIndicatorStyle.Add(new Setter { Property = Layoutable.WidthProperty, Value = 50D });
            roundIndicatorStyle.Add(new Setter { Property = Layoutable.HeightProperty, Value = 50D });
            AddTemplateSetter(roundIndicatorStyle, TemplatedControl.TemplateProperty, typeof(ActionIndicator), ArcTemplateBuilder.Build);
            EndStyle(roundIndicatorStyle);

            // This selector adds IsOn equal to true, so the animation runs only while the
            // indicator is on.
            var rotatingIndicatorStyle = new Style { Selector = Selectors.PropertyEquals(Selectors.Class(Selectors.OfType(null, typeof(ActionIndicator)), "RoundIndicator"), ActionIndicator.IsOnProperty, true) };
            // 11,000,000 ticks of 100 ns each is 1.1 seconds per turn, repeating without end.
            var rotation = new Avalonia.Animation.Animation { Duration = TimeSpan.FromTicks(11000000L), IterationCount = Avalonia.Animation.IterationCount.Infinite };
            // The single keyframe at 100% drives RotateTransform.Angle to 360, one full turn per
            // iteration.
            var fullTurn = new Avalonia.Animation.KeyFrame { Cue = Avalonia.Animation.Cue.Parse("100%", CultureInfo.InvariantCulture) };
            fullTurn.Setters.Add(new Setter { Property = RotateTransform.AngleProperty, Value = 360D });
            rotation.Children.Add(fullTurn);
            rotatingIndicatorStyle.Animations.Add(rotation);
            styles.Add(rotatingIndicatorStyle);

            // Column headers with the WithFilter class get the filter header template.
            var filterHeaderStyle = BeginStyle(Selectors.Class(Selectors.OfType(null, typeof(DataGridColumnHeader)), "WithFilter"));
            AddTemplateSetter(filterHeaderStyle, TemplatedControl.TemplateProperty, null, FilterHeaderTemplateClosure.Build);
            EndStyle(filterHeaderStyle);

            var columnFiltersStyle = BeginStyle(Selectors.Class(Selectors.OfType(null, typeof(DataGrid)), "WithColumnFilters"));
            // The value WithFilter matches the class that the header style above selects on.
            columnFiltersStyle.Add(new Setter { Property = AddClassesToDataGridColumnHeaderBehavior.TheClassesToAddProperty, Value = "WithFilter" });
            columnFiltersStyle.Add(new Setter { Property = DataGridColumnManipulationBehavior.IsOnProperty, Value = true });
            // The column-filter grid template replaces the DataGrid template only when the grid
            // has the WithColumnFilters class.
            AddTemplateSetter(columnFiltersStyle, TemplatedControl.TemplateProperty, null, ColumnFiltersGridTemplateClosure.Build);
            EndStyle(columnFiltersStyle);

            // Pops the collection pushed at the start, leaving the parent stack empty.
            context.PopParent();
            // Completing the name scope closes it to further name registrations once the tree is
            // built.
            context.AvaloniaNameScope.Complete();
        }
    }
}
