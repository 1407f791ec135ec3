/*
 * Builds the visual tree of a window header in code and returns its root. The root is an outer
 * grid whose height and background come from the nearest CustomWindow ancestor. Inside it, a
 * three-column grid holds a title presenter, a header content presenter and a templated buttons
 * area. Build registers the named parts in the name scope taken from the service provider, when
 * there is one, and pulls each window-driven value through CreateWindowBinding. The DynamicSetters
 * helpers bind a property when given a binding and otherwise set it to null.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Layout;
using NP.Ava.Visuals.Behaviors;
using NP.Ava.Visuals.Controls;

namespace CompiledAvaloniaXaml
{
    public partial class CompiledStyles
    {
        private class HeaderTemplateClosure
        {
            public static object Build(IServiceProvider serviceProvider)
            {
                // nameScope is null when serviceProvider is null or supplies no INameScope; the
                // later Register calls use ?. so the parts are then built but not registered by
                // name.
                INameScope nameScope = serviceProvider?.GetService(typeof(INameScope)) as INameScope;

                var headerContainer = new Grid();
                headerContainer.Name = "PART_HeaderContainer";
                nameScope?.Register("PART_HeaderContainer", headerContainer);
                // These bindings resolve only once the container sits somewhere below a
                // CustomWindow in the tree.
                headerContainer.Bind(Layoutable.HeightProperty, CreateWindowBinding("HeaderHeight"));
                headerContainer.Bind(Panel.BackgroundProperty, CreateWindowBinding("HeaderBackground"));

                var headerGrid = new Grid();
                headerContainer.Children.Add(headerGrid);
                // Values set at TemplatedParent priority are overridden by a local value set on
                // the same property.
                headerGrid.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center, BindingPriority.TemplatedParent);

                // With columns Auto, Star and Auto, title and buttons take their natural width and
                // the content column takes the rest: in an 800-wide header with a 150-wide title
                // and 120-wide buttons, content gets 530.
                var titleColumn = new ColumnDefinition();
                titleColumn.SetValue(ColumnDefinition.WidthProperty, GridLength.Auto, BindingPriority.TemplatedParent);
                headerGrid.ColumnDefinitions.Add(titleColumn);

                var contentColumn = new ColumnDefinition();
                contentColumn.SetValue(ColumnDefinition.WidthProperty, GridLength.Star, BindingPriority.TemplatedParent);
                headerGrid.ColumnDefinitions.Add(contentColumn);

                var buttonsColumn = new ColumnDefinition();
                buttonsColumn.SetValue(ColumnDefinition.WidthProperty, GridLength.Auto, BindingPriority.TemplatedParent);
                headerGrid.ColumnDefinitions.Add(buttonsColumn);

                // No Grid.Column is set here, so the title presenter stays in the default column
                // 0.
                var titlePresenter = new AvaloniaContentPresenter();
                headerGrid.Children.Add(titlePresenter);
                titlePresenter.Name = "PART_HeaderTitleAreaContentPresenter";
                nameScope?.Register("PART_HeaderTitleAreaContentPresenter", titlePresenter);
                DynamicSetters.SetRealContent(titlePresenter, BindingPriority.TemplatedParent, CreateWindowBinding("TitleAreaContent"));
                titlePresenter.Bind(ContentPresenter.ContentTemplateProperty, CreateWindowBinding("TitleAreaContentTemplate"));
                titlePresenter.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Left, BindingPriority.TemplatedParent);
                titlePresenter.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Stretch, BindingPriority.TemplatedParent);
                // Focusable is turned off on the header parts so they are skipped by keyboard
                // focus.
                titlePresenter.SetValue(InputElement.FocusableProperty, false, BindingPriority.TemplatedParent);

                var headerContentPresenter = new ContentPresenter();
                headerGrid.Children.Add(headerContentPresenter);
                headerContentPresenter.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch, BindingPriority.TemplatedParent);
                headerContentPresenter.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Stretch, BindingPriority.TemplatedParent);
                headerContentPresenter.SetValue(Grid.ColumnProperty, 1, BindingPriority.TemplatedParent);
                headerContentPresenter.SetValue(InputElement.FocusableProperty, false, BindingPriority.TemplatedParent);
                Binding headerContentBinding = CreateWindowBinding("HeaderContent");
                // Each CreateWindowBinding call returns a new Binding, so changing these two
                // values affects only this presenter. They make it show an empty string when
                // HeaderContent is null or when the binding cannot resolve, for example with no
                // CustomWindow ancestor.
                headerContentBinding.TargetNullValue = "";
                headerContentBinding.FallbackValue = "";
                DynamicSetters.SetContent(headerContentPresenter, BindingPriority.TemplatedParent, headerContentBinding);
                headerContentPresenter.Bind(ContentPresenter.ContentTemplateProperty, CreateWindowBinding("HeaderContentTemplate"));

                var buttonsArea = new TemplatedControl();
                headerGrid.Children.Add(buttonsArea);
                buttonsArea.Name = "TheButtonsAreaTemplate";
                nameScope?.Register("TheButtonsAreaTemplate", buttonsArea);
                buttonsArea.SetValue(Grid.ColumnProperty, 2, BindingPriority.TemplatedParent);
                buttonsArea.SetValue(InputElement.FocusableProperty, false, BindingPriority.TemplatedParent);
                buttonsArea.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Right, BindingPriority.TemplatedParent);
                buttonsArea.SetValue(HandleEventBehavior.TheEventProperty, InputElement.DoubleTappedEvent, BindingPriority.TemplatedParent);
                // The buttons area gets its template from the window's ButtonsAreaTemplate.
                buttonsArea.Bind(TemplatedControl.TemplateProperty, CreateWindowBinding("ButtonsAreaTemplate"));
                // An empty path binds the DataContext to the CustomWindow ancestor itself, so
                // bindings inside the buttons template resolve against the window.
                DynamicSetters.SetDataContext(buttonsArea, BindingPriority.TemplatedParent, CreateWindowBinding(""));

                return headerContainer;
            }

            /// <summary>
            /// FindAncestor with AncestorType CustomWindow makes the binding walk up from its
            /// target to the nearest CustomWindow and read the given path there.
            /// </summary>
            private static Binding CreateWindowBinding(string path)
            {
                return new Binding(path)
                {
                    RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor)
                    {
                        AncestorType = typeof(CustomWindow)
                    }
                };
            }

            /// <summary>
            /// Each setter binds at the Bind default priority and returns early when a binding is
            /// given. The priority argument is used only in the null branch, where the property is
            /// set to null at that priority. Build always passes a non-null binding, so the null
            /// branch is not reached from here.
            /// </summary>
            private class DynamicSetters
            {
                public static void SetRealContent(AvaloniaContentPresenter presenter, BindingPriority priority, Binding binding)
                {
                    if (binding != null)
                    {
                        presenter.Bind(AvaloniaContentPresenter.RealContentProperty, binding);
                        return;
                    }

                    presenter.SetValue(AvaloniaContentPresenter.RealContentProperty, null, priority);
                }

                public static void SetContent(ContentPresenter presenter, BindingPriority priority, Binding binding)
                {
                    if (binding != null)
                    {
                        presenter.Bind(ContentPresenter.ContentProperty, binding);
                        return;
                    }

                    presenter.SetValue(ContentPresenter.ContentProperty, null, priority);
                }

                public static void SetDataContext(StyledElement element, BindingPriority priority, Binding binding)
                {
                    if (binding != null)
                    {
                        element.Bind(StyledElement.DataContextProperty, binding);
                        return;
                    }

                    element.SetValue(StyledElement.DataContextProperty, null, priority);
                }
            }
        }
    }
}
