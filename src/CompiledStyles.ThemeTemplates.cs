/*
 * Builds, in code, the visual trees for two control templates: a layered grid of borders around a
 * swappable inner part, and a content presenter that mirrors its nearest ContentControl ancestor.
 * Each Build method takes the service provider of the template being applied. It uses that
 * provider to look up resources by key through ProvideStaticResource, and the border builder also
 * uses it to register named parts in the template's name scope. Fixed values are set at Template
 * priority, so local values set on the parts win over them. Bindings to the templated parent drive
 * the border brush and overlay opacity through converter resources.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using NP.Ava.Visuals.Controls;

namespace CompiledAvaloniaXaml
{
    public partial class CompiledStyles
    {
        /// <summary>
        /// Resolves a key the way a StaticResource markup extension would in XAML, using the
        /// template's provider as lookup context. The result is untyped and callers cast it, so a
        /// resource of the wrong type fails with an InvalidCastException while the template is
        /// being built.
        /// </summary>
        private static object ProvideStaticResource(IServiceProvider serviceProvider, string key)
        {
            return new StaticResourceExtension(key).ProvideValue(serviceProvider);
        }

        private class BorderThemeBuilder
        {
            public static object Build(IServiceProvider serviceProvider)
            {
                // The provider may be null or may lack a name scope. In that case registration is
                // skipped, but the parts still get their Name.
                INameScope nameScope = serviceProvider?.GetService(typeof(INameScope)) as INameScope;

                // All children share the single grid cell and draw in the order they are added:
                // the background border, then the placeholder over it, then the opacity overlay on
                // top.
                Grid grid = new Grid();

                Border backgroundBorder = new Border();
                grid.Children.Add(backgroundBorder);
                backgroundBorder.Name = "BackgroundBorder";
                nameScope?.Register("BackgroundBorder", backgroundBorder);
                AvaloniaObjectExtensions.Bind(backgroundBorder, Border.BackgroundProperty, new TemplateBinding(TemplatedControl.BackgroundProperty));
                AvaloniaObjectExtensions.Bind(backgroundBorder, Border.BorderThicknessProperty, new TemplateBinding(TemplatedControl.BorderThicknessProperty));
                AvaloniaObjectExtensions.Bind(backgroundBorder, Border.CornerRadiusProperty, new TemplateBinding(TemplatedControl.CornerRadiusProperty));
                // Keeps the decorative parts out of keyboard focus. The same is done for the
                // placeholder and the overlay.
                backgroundBorder.SetValue(InputElement.FocusableProperty, false, BindingPriority.Template);

                // The border brush combines the templated parent's BorderBrush with its focus
                // state. IsFocused is first mapped by FocusedBorderBrushConverter, and both values
                // then go to BorderBrushConverter, which decides the final brush.
                MultiBinding borderBrushBinding = new MultiBinding
                {
                    Converter = (IMultiValueConverter)ProvideStaticResource(serviceProvider, "BorderBrushConverter")
                };
                borderBrushBinding.Bindings.Add(new Binding("BorderBrush")
                {
                    RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent)
                });
                borderBrushBinding.Bindings.Add(new Binding("IsFocused")
                {
                    Converter = (IValueConverter)ProvideStaticResource(serviceProvider, "FocusedBorderBrushConverter"),
                    RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent)
                });
                AvaloniaObjectExtensions.Bind(backgroundBorder, Border.BorderBrushProperty, borderBrushBinding);

                // Gets its template from the attached MainPartTemplate value on the templated
                // parent, so each control can supply its own inner part. Padding becomes this
                // part's Margin, which insets it inside the border.
                TemplatedControl placeHolder = new TemplatedControl();
                grid.Children.Add(placeHolder);
                placeHolder.Name = "PlaceHolder";
                nameScope?.Register("PlaceHolder", placeHolder);
                AvaloniaObjectExtensions.Bind(placeHolder, TemplatedControl.TemplateProperty, new TemplateBinding(AttachedProperties.MainPartTemplateProperty));
                AvaloniaObjectExtensions.Bind(placeHolder, Layoutable.MarginProperty, new TemplateBinding(TemplatedControl.PaddingProperty));
                placeHolder.SetValue(InputElement.FocusableProperty, false, BindingPriority.Template);

                // Overlay that stretches over the whole grid and is filled with the
                // MostProminentInvertedBrush resource. Only its opacity changes with pointer and
                // press state, which tints everything beneath it.
                Border opacityBorder = new Border();
                grid.Children.Add(opacityBorder);
                opacityBorder.Name = "OpacityBorder";
                nameScope?.Register("OpacityBorder", opacityBorder);
                BorderBackgroundSetters.ApplyBorderBackground(opacityBorder, BindingPriority.Template, ProvideStaticResource(serviceProvider, "MostProminentInvertedBrush"));
                opacityBorder.SetValue(InputElement.FocusableProperty, false, BindingPriority.Template);
                opacityBorder.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch, BindingPriority.Template);
                opacityBorder.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Stretch, BindingPriority.Template);
                AvaloniaObjectExtensions.Bind(opacityBorder, Border.CornerRadiusProperty, new TemplateBinding(TemplatedControl.CornerRadiusProperty));

                // Pointer-over and pressed states are each converted separately, then
                // TheOpacityConverter merges them into the single overlay opacity.
                MultiBinding opacityBinding = new MultiBinding
                {
                    Converter = (IMultiValueConverter)ProvideStaticResource(serviceProvider, "TheOpacityConverter")
                };
                opacityBinding.Bindings.Add(new Binding("IsPointerOver")
                {
                    Converter = (IValueConverter)ProvideStaticResource(serviceProvider, "PointerOverOpacityConverter"),
                    RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent)
                });
                // When the IsPressed value cannot be obtained from the templated parent, the
                // string "0.05" is supplied in its place.
                opacityBinding.Bindings.Add(new Binding("IsPressed")
                {
                    FallbackValue = "0.05",
                    Converter = (IValueConverter)ProvideStaticResource(serviceProvider, "IsPressedOpacityConverter"),
                    RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent)
                });
                AvaloniaObjectExtensions.Bind(opacityBorder, Visual.OpacityProperty, opacityBinding);

                return grid;
            }

            /// <summary>
            /// Accepts a binding, a brush or null for Background; any other value type throws
            /// InvalidCastException.
            /// </summary>
            private class BorderBackgroundSetters
            {
                public static void ApplyBorderBackground(Border instance, BindingPriority priority, object value)
                {
                    // Bindings are attached without the priority argument, so that argument is not
                    // used on this path.
                    if (value is IBinding bindingValue)
                    {
                        AvaloniaObjectExtensions.Bind(instance, Border.BackgroundProperty, bindingValue);
                        return;
                    }
                    if (value is IBrush brush)
                    {
                        instance.SetValue(Border.BackgroundProperty, brush, priority);
                        return;
                    }
                    if (value == null)
                    {
                        instance.SetValue(Border.BackgroundProperty, null, priority);
                        return;
                    }
                    throw new InvalidCastException();
                }
            }
        }

        /// <summary>
        /// Reads every property from the nearest ancestor ContentControl through FindAncestor, not
        /// from the templated parent. The presenter therefore follows whichever ContentControl
        /// encloses it in the visual tree.
        /// </summary>
        private class ContentPresenterThemeBuilder
        {
            public static object Build(IServiceProvider serviceProvider)
            {
                ContentPresenter contentPresenter = new ContentPresenter();

                Binding contentBinding = new Binding("Content")
                {
                    RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor) { AncestorType = typeof(ContentControl) }
                };
                ContentBindingSetters.ApplyContentBinding(contentPresenter, BindingPriority.Template, contentBinding);

                AvaloniaObjectExtensions.Bind(contentPresenter, ContentPresenter.ContentTemplateProperty, new Binding("ContentTemplate")
                {
                    RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor) { AncestorType = typeof(ContentControl) }
                });

                // With hit testing off, pointer input passes through the presenter to whatever
                // lies beneath it.
                contentPresenter.SetValue(InputElement.IsHitTestVisibleProperty, false, BindingPriority.Template);
                contentPresenter.SetValue(InputElement.FocusableProperty, false, BindingPriority.Template);

                // Maps the ancestor's content alignment onto the presenter's own alignment, which
                // positions the presenter within its slot.
                AvaloniaObjectExtensions.Bind(contentPresenter, Layoutable.HorizontalAlignmentProperty, new Binding("HorizontalContentAlignment")
                {
                    RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor) { AncestorType = typeof(ContentControl) }
                });

                AvaloniaObjectExtensions.Bind(contentPresenter, Layoutable.VerticalAlignmentProperty, new Binding("VerticalContentAlignment")
                {
                    RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor) { AncestorType = typeof(ContentControl) }
                });

                return contentPresenter;
            }

            private class ContentBindingSetters
            {
                /// <summary>
                /// A non-null binding is attached to Content. A null binding clears Content to null
                /// at the given priority; Build always passes a binding.
                /// </summary>
                public static void ApplyContentBinding(ContentPresenter instance, BindingPriority priority, Binding binding)
                {
                    if (binding != null)
                    {
                        AvaloniaObjectExtensions.Bind(instance, ContentPresenter.ContentProperty, binding);
                        return;
                    }
                    instance.SetValue(ContentPresenter.ContentProperty, null, priority);
                }
            }
        }
    }
}
