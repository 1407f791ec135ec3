/*
 * Builds Avalonia style sets in code: one for PieSegment controls and one for TextBlock and
 * TextBox. Each Build method creates an empty Styles and passes it to its Initialize counterpart,
 * which appends styles in order. The pie segment path sets up a XAML runtime context rooted at the
 * styles. It pushes the parent chain styles, style, setter and template while wiring a deferred
 * template factory, then pops that chain and completes the name scope. The text styles need no
 * context and only add setters.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.Templates;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Styling;
using NP.Ava.Visuals.Behaviors;
using NP.Ava.Visuals.Controls;
using NP.Ava.Visuals.Converters;

namespace CompiledAvaloniaXaml
{
    public partial class CompiledStyles
    {
        public static void InitializePieSegmentStyles(IServiceProvider serviceProvider, Styles styles)
        {
            // The context carries the service provider and the theme's resource URI, so template
            // content built later can resolve services and relative resources.
            var context = new XamlIlContext.Context<Styles>(serviceProvider, new object[] { ServiceSingletons.Singleton }, "avares://NP.Ava.Visuals/Themes/PieSegmentStyles.axaml");
            context.RootObject = styles;
            context.IntermediateRoot = styles;

            // A null previous selector means every PieSegment matches, wherever it sits in the
            // tree.
            Style pieSegmentStyle = new Style { Selector = Selectors.OfType(null, typeof(PieSegment)) };

            // Width and Height bind to the same OuterRadius through the same converter, so the
            // segment stays square. RelativeSource Self makes the segment itself the binding
            // source instead of its DataContext.
            pieSegmentStyle.Add(new Setter(
                Layoutable.WidthProperty,
                new Binding("OuterRadius")
                {
                    Converter = FactorConverter.TheDoubleConverter,
                    RelativeSource = new RelativeSource(RelativeSourceMode.Self)
                }));

            pieSegmentStyle.Add(new Setter(
                Layoutable.HeightProperty,
                new Binding("OuterRadius")
                {
                    Converter = FactorConverter.TheDoubleConverter,
                    RelativeSource = new RelativeSource(RelativeSourceMode.Self)
                }));

            Setter templateSetter = new Setter { Property = TemplatedControl.TemplateProperty };
            ControlTemplate template = new ControlTemplate();

            // The parent stack must mirror the nesting, outermost first, while the deferred
            // factory captures the context. Each push is matched by a pop below, in reverse order.
            context.PushParent(styles);
            context.PushParent(pieSegmentStyle);
            context.PushParent(templateSetter);
            context.PushParent(template);
            // Template content is not built here; PieSegmentTemplateClosure.Build runs each time
            // the template is applied to a segment.
            template.Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<Control>(PieSegmentTemplateClosure.Build, context);
            context.PopParent();
            context.PopParent();
            context.PopParent();
            context.PopParent();

            templateSetter.Value = template;
            pieSegmentStyle.Add(templateSetter);

            styles.Add(pieSegmentStyle);

            // Completing the name scope closes registration of names added during initialization.
            context.AvaloniaNameScope.Complete();
        }

        public static Styles BuildPieSegmentStyles(IServiceProvider serviceProvider)
        {
            Styles styles = new Styles();
            InitializePieSegmentStyles(serviceProvider, styles);
            return styles;
        }

        public static void InitializeTextStyles(IServiceProvider serviceProvider, Styles styles)
        {
            Style textBlockStyle = new Style { Selector = Selectors.OfType(null, typeof(TextBlock)) };
            // Every TextBlock is excluded from pointer hit testing, so input passes to whatever
            // lies beneath.
            textBlockStyle.Add(new Setter(InputElement.IsHitTestVisibleProperty, false));
            styles.Add(textBlockStyle);

            Style baseTextStyle = new Style { Selector = Selectors.Class(Selectors.OfType(null, typeof(TextBlock)), "Base") };
            baseTextStyle.Add(new Setter(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Left));
            baseTextStyle.Add(new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center));
            styles.Add(baseTextStyle);

            Style windowTitleStyle = new Style { Selector = Selectors.Class(Selectors.OfType(null, typeof(TextBlock)), "WindowTitle") };
            // WindowTitle text also receives the Base class, so it picks up Base's left and center
            // alignment alongside its own font size and margin.
            windowTitleStyle.Add(new Setter(ClassesBehavior.InsertClassesProperty, "Base"));
            windowTitleStyle.Add(new Setter(TextBlock.FontSizeProperty, 13.0));
            windowTitleStyle.Add(new Setter(Layoutable.MarginProperty, new Thickness(0.0, 0.0, 0.0, 0.0)));
            styles.Add(windowTitleStyle);

            Style textBoxStyle = new Style { Selector = Selectors.OfType(null, typeof(TextBox)) };
            // Every TextBox hides its vertical scrollbar.
            textBoxStyle.Add(new Setter(ScrollViewer.VerticalScrollBarVisibilityProperty, ScrollBarVisibility.Hidden));
            styles.Add(textBoxStyle);
        }

        public static Styles BuildTextStyles(IServiceProvider serviceProvider)
        {
            Styles styles = new Styles();
            InitializeTextStyles(serviceProvider, styles);
            return styles;
        }
    }
}
