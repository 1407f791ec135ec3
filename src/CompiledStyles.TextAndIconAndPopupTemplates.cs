/*
 * Builds two control trees in code: an AutoGrid holding a TextBlock and a Path icon, and a Panel
 * holding a Border behind a popup VisualLayerManager that wraps a ContentPresenter. Each Build
 * method creates a XAML context for the theme styles URI and takes the root Styles from the
 * service provider when one is offered. It then creates each control between BeginInit and
 * EndInit, adding it to its parent before ending init. The AutoGrid's bindings resolve through
 * that context, with the context's parent stack and target property set only while each binding is
 * produced. The Panel's ContentPresenter instead uses template bindings to the templated parent.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Styling;
using NP.Ava.Visuals.Controls;

namespace CompiledAvaloniaXaml
{
    public partial class CompiledStyles
    {
        private partial class AutoGridBuilders
        {
            private class AutoGridTemplateBuilder
            {
                /// <summary>
                /// Returns the finished AutoGrid. A null serviceProvider is allowed, because the ?.
                /// below skips the root lookup and RootObject stays unset.
                /// </summary>
                public static object? Build(IServiceProvider serviceProvider)
                {
                    var context = new XamlIlContext.Context<Styles>(
                        serviceProvider,
                        new object[] { ServiceSingletons.Singleton },
                        "avares://NP.Ava.Visuals/Themes/ThemeStyles.axaml");

                    // The cast to Styles throws InvalidCastException if the provider's root object
                    // is of any other type.
                    if (serviceProvider?.GetService(typeof(IRootObjectProvider)) is IRootObjectProvider rootProvider)
                    {
                        context.RootObject = (Styles)rootProvider.RootObject;
                    }

                    var autoGrid = new AutoGrid();
                    // IntermediateRoot and PushParent expose autoGrid to the binding extension
                    // while its bindings are resolved. Each PushParent is matched by a PopParent
                    // further down, so the stack is balanced on return.
                    context.IntermediateRoot = autoGrid;
                    autoGrid.BeginInit();
                    context.PushParent(autoGrid);

                    // $parent[TemplatedControl;1] walks up to the nearest TemplatedControl
                    // ancestor, so row heights and column widths come from attached properties set
                    // on the control that uses this template.
                    BindToTemplatedParent(context, autoGrid, AutoGrid.RowsHeightsProperty,
                        "$parent[TemplatedControl;1].(np:AttachedProperties.RowsHeights)");
                    BindToTemplatedParent(context, autoGrid, AutoGrid.ColumnsWidthsProperty,
                        "$parent[TemplatedControl;1].(np:AttachedProperties.ColumnsWidths)");

                    var textBlock = new TextBlock();
                    textBlock.BeginInit();
                    autoGrid.Children.Add(textBlock);
                    context.PushParent(textBlock);

                    BindToTemplatedParent(context, textBlock, TextBlock.TextProperty,
                        "$parent[TemplatedControl;1].(np:AttachedProperties.Text)");
                    BindToTemplatedParent(context, textBlock, TextBlock.TextWrappingProperty,
                        "$parent[TemplatedControl;1].(np:AttachedProperties.TheTextWrapping)");
                    BindToTemplatedParent(context, textBlock, TextBlock.TextAlignmentProperty,
                        "$parent[TemplatedControl;1].(np:AttachedProperties.TheTextAlignment)");
                    BindToTemplatedParent(context, textBlock, TextBlock.TextTrimmingProperty,
                        "$parent[TemplatedControl;1].(np:AttachedProperties.TheTextTrimming)");
                    BindToTemplatedParent(context, textBlock, Layoutable.HorizontalAlignmentProperty,
                        "$parent[TemplatedControl;1].(np:AttachedProperties.TextHorizontalAlignment)");
                    BindToTemplatedParent(context, textBlock, Layoutable.VerticalAlignmentProperty,
                        "$parent[TemplatedControl;1].(np:AttachedProperties.TextVerticalAlignment)");

                    // Popping textBlock before its EndInit leaves autoGrid on top of the stack
                    // again, and the Path below is not pushed at all.
                    context.PopParent();
                    textBlock.EndInit();

                    var icon = new Path();
                    icon.BeginInit();
                    autoGrid.Children.Add(icon);
                    // The Path gets no data or bindings here. Only the IconInsideControl class is
                    // set, for styles that select on that class.
                    icon.Classes.Add("IconInsideControl");
                    icon.EndInit();

                    context.PopParent();
                    autoGrid.EndInit();
                    return autoGrid;
                }

                private static void BindToTemplatedParent(
                    XamlIlContext.Context<Styles> context,
                    AvaloniaObject target,
                    AvaloniaProperty property,
                    string path)
                {
                    // ProvideTargetProperty is set only around ProvideValue so the extension knows
                    // which property it targets. Resetting it to null keeps the next call from
                    // seeing a stale property.
                    var bindingExtension = new ReflectionBindingExtension(path);
                    context.ProvideTargetProperty = property;
                    var binding = bindingExtension.ProvideValue(context);
                    context.ProvideTargetProperty = null;
                    target.Bind(property, binding);
                }
            }
        }

        private class PanelTemplateBuilder
        {
            public static object? Build(IServiceProvider serviceProvider)
            {
                var context = new XamlIlContext.Context<Styles>(
                    serviceProvider,
                    new object[] { ServiceSingletons.Singleton },
                    "avares://NP.Ava.Visuals/Themes/ThemeStyles.axaml");

                if (serviceProvider?.GetService(typeof(IRootObjectProvider)) is IRootObjectProvider rootProvider)
                {
                    context.RootObject = (Styles)rootProvider.RootObject;
                }

                // Nothing is pushed on the parent stack here, since the TemplateBindings below do
                // not go through the context.
                var panel = new Panel();
                context.IntermediateRoot = panel;
                panel.BeginInit();

                var transparencyFallback = new Border();
                transparencyFallback.BeginInit();
                panel.Children.Add(transparencyFallback);
                transparencyFallback.Name = "PART_TransparencyFallback";
                // Registering the name in the name scope lets a lookup of template parts by name
                // find this Border.
                context.AvaloniaNameScope.Register("PART_TransparencyFallback", transparencyFallback);
                // Template priority lets a local value still override this. Because the Border is
                // the first Panel child, it sits under the layer manager and does not take pointer
                // input.
                transparencyFallback.SetValue(InputElement.IsHitTestVisibleProperty, false, BindingPriority.Template);
                transparencyFallback.EndInit();

                var layerManager = new VisualLayerManager();
                layerManager.BeginInit();
                panel.Children.Add(layerManager);
                layerManager.IsPopup = true;

                var contentPresenter = new ContentPresenter();
                contentPresenter.BeginInit();
                layerManager.Child = contentPresenter;
                contentPresenter.Name = "PART_ContentPresenter";
                // The presenter is likewise registered by its part name, so it can be looked up
                // from the template's name scope.
                context.AvaloniaNameScope.Register("PART_ContentPresenter", contentPresenter);

                contentPresenter.Bind(ContentPresenter.BackgroundProperty,
                    new TemplateBinding(TemplatedControl.BackgroundProperty).ProvideValue());
                contentPresenter.Bind(ContentPresenter.ContentTemplateProperty,
                    new TemplateBinding(ContentControl.ContentTemplateProperty).ProvideValue());
                // Content goes through ApplyContentBinding instead of a direct Bind, which also
                // covers a null binding.
                ContentBindingSetters.ApplyContentBinding(contentPresenter, BindingPriority.Template,
                    new TemplateBinding(ContentControl.ContentProperty).ProvideValue());
                contentPresenter.Bind(ContentPresenter.PaddingProperty,
                    new TemplateBinding(TemplatedControl.PaddingProperty).ProvideValue());

                contentPresenter.EndInit();
                layerManager.EndInit();
                panel.EndInit();
                return panel;
            }

            private class ContentBindingSetters
            {
                /// <summary>
                /// A non-null binding is bound to Content and the method returns. A null binding
                /// sets Content to null at the given priority, here Template, so Content still
                /// receives a template-level value.
                /// </summary>
                public static void ApplyContentBinding(ContentPresenter target, BindingPriority priority, IBinding? binding)
                {
                    if (binding != null)
                    {
                        target.Bind(ContentPresenter.ContentProperty, binding);
                        return;
                    }

                    target.SetValue(ContentPresenter.ContentProperty, binding, priority);
                }
            }
        }
    }
}
