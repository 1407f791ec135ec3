/*
 * Builds Avalonia window chrome in code: a control template that creates a horizontal panel of
 * minimize, restore, maximize and close buttons, plus helpers that apply a value to a property as
 * a binding, a cleared value or a plain value. Each time the template is applied, Build wraps the
 * caller's service provider in a ServiceContainer that carries the template's name scope.
 * WindowButtonsBuilder reads that scope back out to register each named element. Values of an
 * unexpected type make the setters throw InvalidCastException.
 */
using System;
using System.ComponentModel.Design;

using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;

using NP.Ava.Visuals.Behaviors;
using NP.Ava.Visuals.Controls;

namespace CompiledAvaloniaXaml
{ 
    public partial class CompiledStyles
    {
        private partial class DefaultWindowTitleAreaDataTemplateClosure
        {
            private partial class TitleAreaBuilder
            {
                private class PathDataSetters
                {
                    public static void ApplyDataContext(global::Avalonia.StyledElement target, global::Avalonia.Data.Binding value)
                    {
                        // Binding implements IBinding, so any non-null value is bound; only null
                        // reaches the else branch, which sets DataContext to null.
                        if (value is IBinding binding) 
                            target.Bind(global::Avalonia.StyledElement.DataContextProperty, binding); 
                        else target.DataContext = value;
                    }
                    public static void ApplyPathData(global::Avalonia.Controls.Shapes.Path target, object value)
                    {
                        // The checks run in order: UnsetValue clears the property so styles or the
                        // default apply again, a binding is attached, a Geometry or null is stored
                        // directly, and anything else throws.
                        if (value is UnsetValueType) target.ClearValue(global::Avalonia.Controls.Shapes.Path.DataProperty); 
                        else if (value is IBinding binding) target.Bind(global::Avalonia.Controls.Shapes.Path.DataProperty, binding); 
                        else if (value is global::Avalonia.Media.Geometry geometry) target.Data= geometry; 
                        else if (value is null) target.Data= null; 
                        else throw new global::System.InvalidCastException();
                    }
                }
            }
        }
        private class CustomWindowButtonsTemplateClosure
        {
            public static object Build(System.IServiceProvider sp)
            {
                return new FuncControlTemplate((templatedParent, nameScope) =>
                {
                    // A new container is made per instantiation, so each applied template gets its
                    // own name scope while other services still resolve through sp.
                    var services = new ServiceContainer(sp);
                    services.AddService(typeof(INameScope), nameScope);
                    return (Control)WindowButtonsBuilder.Build(services);
                });
            }

            private class WindowButtonsBuilder
            {
                public static object Build(System.IServiceProvider sp)
                {
                    // If sp is null or has no INameScope, nameScope stays null and every Register
                    // call below is skipped.
                    var nameScope = sp?.GetService(typeof(INameScope)) as INameScope;

                    var windowButtonsPanel = new StackPanel();
                    windowButtonsPanel.Name = "WindowButtonsPanel";
                    nameScope?.Register("WindowButtonsPanel", windowButtonsPanel);
                    // Template priority lets a local value set on the panel override this
                    // orientation.
                    windowButtonsPanel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal, BindingPriority.Template);

                    // Each button is appended to the panel as it is created, so call order fixes
                    // the left-to-right order.
                    Button AddButton(string name, string iconKey, string methodName, string isVisiblePath)
                    {
                        var button = new Button();
                        windowButtonsPanel.Children.Add(button);
                        button.Name = name;
                        nameScope?.Register(name, button);

                        // The classes come from the nearest Window ancestor, so this binding
                        // resolves only after the panel is attached under a Window.
                        button.Bind
                        (
                            ClassesBehavior.TheClassesProperty, 
                            new Binding("WindowButtonClasses")
                            {
                                RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor) { AncestorType = typeof(Window) }
                            });

                        // A null path leaves IsVisible at its default; only the minimize button
                        // passes null.
                        if (isVisiblePath != null)
                        {
                            button.Bind(Visual.IsVisibleProperty, new Binding(isVisiblePath));
                        }

                        // The resource extension takes the IBinding branch, so the icon follows
                        // resource changes; that branch does not use the priority argument.
                        IconDataSetters.ApplyIconData(button, BindingPriority.Template, new DynamicResourceExtension(iconKey));
                        button.SetValue(CallAction.MethodNameProperty, methodName, BindingPriority.Template);
                        return button;
                    }

                    var minimizeButton = AddButton("MinimizeButton", "MinimizeIcon", "Minimize", null);
                    // The minimize icon is a thin bar 2.1 high, stretched to fill, with a top
                    // margin of 15 against 5 on the other sides, which places it low in the
                    // button.
                    minimizeButton.SetValue(AttachedProperties.IconHeightProperty, 2.1, BindingPriority.Template);
                    minimizeButton.SetValue(AttachedProperties.IconMarginProperty, new Thickness(5, 15, 5, 5), BindingPriority.Template);
                    minimizeButton.SetValue(AttachedProperties.IconStretchProperty, Stretch.Fill, BindingPriority.Template);

                    // The visibility paths resolve against the button's DataContext, since these
                    // bindings set no source.
                    AddButton("RestoreButton", "RestoreIcon", "Restore", "CanRestore");
                    AddButton("MaximizeButton", "MaximizeIcon", "Maximize", "CanMaximize");
                    AddButton("CloseButton", "CloseIcon", "Close", "CanClose");

                    return windowButtonsPanel;
                }

                private class IconDataSetters
                {
                    public static void ApplyIconData(global::Avalonia.AvaloniaObject target, global::Avalonia.Data.BindingPriority priority, object value)
                    {
                        // A null value passes the Geometry-or-null test and the cast yields null,
                        // which clears the icon at the given priority.
                        if (value is IBinding binding) 
                            target.Bind(AttachedProperties.IconDataProperty, binding); 
                        else if (value is Geometry || value is null) 
                            target.SetValue(AttachedProperties.IconDataProperty, (Geometry)value, priority); 
                        else throw new System.InvalidCastException();
                    }
                }
            }
        }
    }
}
