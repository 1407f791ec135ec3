/*
 * Registers the library's button styles and a small set of default colour resources for an
 * Avalonia application. PopulateButtonStyles first builds a XAML context rooted at the target
 * Styles collection, and the two deferred control templates are later built from that context. It
 * then appends styles in a fixed order, and that order matters: when two styles match the same
 * control and set the same property, the one added later wins. PopulateDefaultColors fills a
 * resource dictionary with five colours. The Create methods wrap each Populate method around a
 * fresh collection.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.Templates;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Styling;
using NP.Ava.Visuals.Behaviors;
using NP.Ava.Visuals.Controls;

namespace CompiledAvaloniaXaml
{
    public partial class CompiledStyles
    {
        /// <summary>
        /// Ignores both arguments and always returns the AttachedProperties type, so every
        /// attached-property name in a binding path resolves against that one class.
        /// </summary>
        private static Type ResolveAttachedPropertiesType(string xmlNamespace, string typeName) =>
            typeof(AttachedProperties);

        /// <summary>
        /// Builds a binding to a property of the styled control itself. For example,
        /// "(np:AttachedProperties.MouseOverBrush)" reads the button's own MouseOverBrush attached
        /// value through the resolver above.
        /// </summary>
        private static Binding CreateSelfBinding(string path) =>
            new Binding(path)
            {
                RelativeSource = new RelativeSource(RelativeSourceMode.Self),
                TypeResolver = ResolveAttachedPropertiesType
            };

        /// <summary>
        /// Appends to the collection passed in rather than replacing it, so it can also add these
        /// styles alongside existing ones.
        /// </summary>
        public static void PopulateButtonStyles(IServiceProvider serviceProvider, Styles styles)
        {
            // The deferred templates below take their root object and parent stack from it.
            var context = new XamlIlContext.Context<Styles>(serviceProvider, new object[] { ServiceSingletons.Singleton }, "avares://NP.Ava.Visuals/Themes/ButtonStyles.axaml");
            // Both roots point at the same collection that receives the styles, which is the
            // collection the template factories will see as their root.
            context.RootObject = styles;
            context.IntermediateRoot = styles;

            // OfType matches Button exactly, not derived types, whereas the Is selectors below
            // also match subclasses of Button.
            styles.Add(new Style(x => x.OfType<Button>())
            {
                Setters =
                {
                    new Setter(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Center),
                    new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center)
                }
            });

            // RealBackground mirrors Background by default. The two styles that follow swap its
            // source by pointer state.
            styles.Add(new Style(x => x.Is<Button>().Class("IconButton"))
            {
                Setters =
                {
                    new Setter(AttachedProperties.IconStretchProperty, Stretch.Uniform),
                    new Setter(AttachedProperties.RealBackgroundProperty, CreateSelfBinding("Background")),
                    new Setter(TemplatedControl.TemplateProperty, new ControlTemplate
                    {
                        TargetType = typeof(Button),
                        Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<Control>(IconButtonTemplateClosure.Build, context)
                    })
                }
            });

            // Hovering makes RealBackground follow the button's MouseOverBrush attached value
            // instead of Background.
            styles.Add(new Style(x => x.Is<Button>().Class("IconButton").Class(":pointerover"))
            {
                Setters =
                {
                    new Setter(AttachedProperties.RealBackgroundProperty, CreateSelfBinding("(np:AttachedProperties.MouseOverBrush)"))
                }
            });

            // Added after the pointerover style, so a button that is both hovered and pressed
            // falls back to its Background.
            styles.Add(new Style(x => x.Is<Button>().Class("IconButton").Class(":pressed"))
            {
                Setters =
                {
                    new Setter(AttachedProperties.RealBackgroundProperty, CreateSelfBinding("Background"))
                }
            });

            // With a transparent Background and a light-grey MouseOverBrush, hovering such a
            // button shows grey through RealBackground, provided the button also has the
            // IconButton class. Opacity 0.5 dims it at rest.
            styles.Add(new Style(x => x.Is<Button>().Class("HeaderIconButton"))
            {
                Setters =
                {
                    new Setter(Visual.OpacityProperty, 0.5d),
                    new Setter(TemplatedControl.BackgroundProperty, new ImmutableSolidColorBrush(Colors.Transparent)),
                    new Setter(AttachedProperties.MouseOverBrushProperty, new ImmutableSolidColorBrush(Colors.LightGray)),
                    new Setter(TemplatedControl.ForegroundProperty, new DynamicResourceExtension("MostProminentBrush")),
                    new Setter(AttachedProperties.IconWidthProperty, 12d),
                    new Setter(AttachedProperties.IconHeightProperty, 12d),
                    new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Stretch),
                    new Setter(CallAction.TheEventProperty, Button.ClickEvent)
                }
            });

            // The inserted class name is the same one the HeaderIconButton selector above matches.
            styles.Add(new Style(x => x.Is<Button>().Class("WindowIconButton"))
            {
                Setters =
                {
                    new Setter(Layoutable.WidthProperty, 35d),
                    new Setter(ClassesBehavior.InsertClassesProperty, "HeaderIconButton")
                }
            });

            // Added after HeaderIconButton, so a disabled button with both classes gets opacity
            // 0.2 rather than 0.5.
            styles.Add(new Style(x => x.Is<Button>().Class("IconButton").Class(":disabled"))
            {
                Setters =
                {
                    new Setter(InputElement.IsHitTestVisibleProperty, false),
                    new Setter(Visual.OpacityProperty, 0.2d)
                }
            });

            // Only matches controls whose type is exactly ToggleButton. When checked, it restores
            // full opacity and a dark blue foreground.
            styles.Add(new Style(x => x.OfType<ToggleButton>().Class("IconToggleButton").PropertyEquals(ToggleButton.IsCheckedProperty, true))
            {
                Setters =
                {
                    new Setter(Visual.OpacityProperty, 1d),
                    new Setter(TemplatedControl.ForegroundProperty, new ImmutableSolidColorBrush(Colors.DarkBlue))
                }
            });

            // While unchecked, the displayed icon data is bound to the control's PrimaryIconData.
            styles.Add(new Style(x => x.OfType<ToggleButton>().Class("AlternateIconToggleButton"))
            {
                Setters =
                {
                    new Setter(AttachedProperties.IconDataProperty, CreateSelfBinding("(np:AttachedProperties.PrimaryIconData)"))
                }
            });

            // Added after the unchecked rule, so when both match the checked state switches the
            // icon to AlternateIconData.
            styles.Add(new Style(x => x.OfType<ToggleButton>().Class("AlternateIconToggleButton").PropertyEquals(ToggleButton.IsCheckedProperty, true))
            {
                Setters =
                {
                    new Setter(AttachedProperties.IconDataProperty, CreateSelfBinding("(np:AttachedProperties.AlternateIconData)"))
                }
            });

            // Fixes the control at 20 by 20, with a 1-unit border and 2.5 padding on each side.
            // The template is built from the shared context each time it is applied.
            styles.Add(new Style(x => x.OfType<NpToggleButton>())
            {
                Setters =
                {
                    new Setter(TemplatedControl.BackgroundProperty, new ImmutableSolidColorBrush(Colors.Transparent)),
                    new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(1d, 1d, 1d, 1d)),
                    new Setter(TemplatedControl.PaddingProperty, new Thickness(2.5d, 2.5d, 2.5d, 2.5d)),
                    new Setter(TemplatedControl.BorderBrushProperty, new ImmutableSolidColorBrush(Colors.Gray)),
                    new Setter(TemplatedControl.ForegroundProperty, new ImmutableSolidColorBrush(4279344858u)),
                    new Setter(Layoutable.WidthProperty, 20d),
                    new Setter(Layoutable.HeightProperty, 20d),
                    new Setter(InputElement.FocusableProperty, true),
                    new Setter(TemplatedControl.TemplateProperty, new ControlTemplate
                    {
                        Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<Control>(ToggleButtonTemplateClosure.Build, context)
                    })
                }
            });

            // Template() reaches into the applied template and changes only a Border named
            // "border". If no part with that type and name exists, the setter has no effect.
            styles.Add(new Style(x => x.OfType<NpToggleButton>().Class(":pointerover").Template().OfType<Border>().Name("border"))
            {
                Setters =
                {
                    new Setter(Border.BorderBrushProperty, new ImmutableSolidColorBrush(4288716960u))
                }
            });

            // The Path named "checkMark" is hidden by default. The next style, which is added
            // later, makes it visible again for the :checked state.
            styles.Add(new Style(x => x.OfType<NpToggleButton>().Template().OfType<Path>().Name("checkMark"))
            {
                Setters =
                {
                    new Setter(Visual.IsVisibleProperty, false)
                }
            });

            styles.Add(new Style(x => x.OfType<NpToggleButton>().Class(":checked").Template().OfType<Path>().Name("checkMark"))
            {
                Setters =
                {
                    new Setter(Visual.IsVisibleProperty, true)
                }
            });

            // Dims only the template's border part when the control is disabled, not the whole
            // control.
            styles.Add(new Style(x => x.OfType<NpToggleButton>().Class(":disabled").Template().OfType<Border>().Name("border"))
            {
                Setters =
                {
                    new Setter(Visual.OpacityProperty, 0.5d)
                }
            });
        }

        /// <summary>
        /// Returns a new collection holding exactly the styles added by PopulateButtonStyles.
        /// </summary>
        public static Styles CreateButtonStyles(IServiceProvider serviceProvider)
        {
            var styles = new Styles();
            PopulateButtonStyles(serviceProvider, styles);
            return styles;
        }

        /// <summary>
        /// Adds five colour keys. Two are named colours and three come from packed 32-bit values.
        /// </summary>
        public static void PopulateDefaultColors(IServiceProvider serviceProvider, ResourceDictionary resources)
        {
            resources.Add("WindowBgColor", Colors.White);
            resources.Add("SectionBgColor", Color.FromUInt32(4292138196u));
            resources.Add("SectionBorderColor", Color.FromUInt32(4288124823u));
            resources.Add("PrimaryForegroundColor", Colors.Black);
            resources.Add("SecondaryForegroundColor", Color.FromUInt32(4280821800u));
        }

        /// <summary>
        /// Returns a new dictionary containing only the five default colours.
        /// </summary>
        public static ResourceDictionary CreateDefaultColors(IServiceProvider serviceProvider)
        {
            var resources = new ResourceDictionary();
            PopulateDefaultColors(serviceProvider, resources);
            return resources;
        }
    }
}
