using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Layout;
using NP.Ava.Visuals.Behaviors;
using NP.Ava.Visuals.Controls;

namespace CompiledAvaloniaXaml
{
    public partial class CompiledStyles
    {
        /// <summary>
        /// The label sits at AutoGrid row 0, column 0, since it sets neither. The contained control
        /// goes where ControlRow and ControlColumn say, e.g. 0 and 1 give one row of two Auto
        /// columns.
        /// </summary>
        private class LabeledControlTemplateBuilder
        {
            public static object Build(IServiceProvider serviceProvider)
            {
                var autoGrid = new AutoGrid();
                // The init pairs nest: each part's EndInit comes before its parent's.
                autoGrid.BeginInit();

                var textGrid = new Grid();
                textGrid.BeginInit();
                autoGrid.Children.Add(textGrid);
                // Template priority lets a local value set on this part override it.
                textGrid.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Left, BindingPriority.Template);
                textGrid.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);
                // TextWidth fixes the label column's width. MaxTextWidth caps only the text within
                // it.
                textGrid.Bind(Layoutable.WidthProperty, new TemplateBinding(LabeledControl.TextWidthProperty), BindingPriority.Template);

                var textBlock = new TextBlock();
                textBlock.BeginInit();
                textGrid.Children.Add(textBlock);
                textBlock.Bind(TextBlock.TextProperty, new TemplateBinding(LabeledControl.TextProperty), BindingPriority.Template);
                textBlock.Bind(Layoutable.MaxWidthProperty, new TemplateBinding(LabeledControl.MaxTextWidthProperty), BindingPriority.Template);
                textBlock.Bind(TextBlock.TextWrappingProperty, new TemplateBinding(LabeledControl.TheTextWrappingProperty), BindingPriority.Template);
                textBlock.Bind(Layoutable.HorizontalAlignmentProperty, new TemplateBinding(LabeledControl.HorizontalTextAlignmentProperty), BindingPriority.Template);
                textBlock.Bind(Layoutable.VerticalAlignmentProperty, new TemplateBinding(LabeledControl.VerticalTextAlignmentProperty), BindingPriority.Template);
                textBlock.Bind(ClassesBehavior.TheClassesProperty, new TemplateBinding(LabeledControl.TextClassesProperty), BindingPriority.Template);
                textBlock.EndInit();
                textGrid.EndInit();

                var containedControl = new TemplatedControl();
                containedControl.BeginInit();
                autoGrid.Children.Add(containedControl);
                // The LabeledControl's ContainedControlTemplate becomes this control's template.
                // In the example app it yields a 150-wide TextBox.
                containedControl.Bind(TemplatedControl.TemplateProperty, new TemplateBinding(LabeledControl.ContainedControlTemplateProperty), BindingPriority.Template);
                // The LabeledControl's Padding becomes the margin of the contained control only,
                // not of the label.
                containedControl.Bind(Layoutable.MarginProperty, new TemplateBinding(TemplatedControl.PaddingProperty), BindingPriority.Template);
                containedControl.Bind(Layoutable.HorizontalAlignmentProperty, new TemplateBinding(LabeledControl.HorizontalContainedControlAlignmentProperty), BindingPriority.Template);
                containedControl.Bind(Layoutable.VerticalAlignmentProperty, new TemplateBinding(LabeledControl.VerticalContainedControlAlignmentProperty), BindingPriority.Template);
                containedControl.Bind(AutoGrid.RowProperty, new TemplateBinding(LabeledControl.ControlRowProperty), BindingPriority.Template);
                containedControl.Bind(AutoGrid.ColumnProperty, new TemplateBinding(LabeledControl.ControlColumnProperty), BindingPriority.Template);
                containedControl.EndInit();

                autoGrid.EndInit();
                return autoGrid;
            }
        }

        /// <summary>
        /// The ContentControl finds its presenter by the name PART_ContentPresenter.
        /// </summary>
        private class ContentPresenterTemplateBuilder
        {
            public static object Build(IServiceProvider serviceProvider)
            {
                // Without a name scope, the presenter is named but not registered.
                var nameScope = serviceProvider?.GetService(typeof(INameScope)) as INameScope;

                var contentPresenter = new ContentPresenter();
                contentPresenter.BeginInit();
                contentPresenter.Name = "PART_ContentPresenter";
                nameScope?.Register("PART_ContentPresenter", contentPresenter);
                contentPresenter.Bind(ContentPresenter.BackgroundProperty, new TemplateBinding(TemplatedControl.BackgroundProperty), BindingPriority.Template);
                contentPresenter.Bind(ContentPresenter.BorderBrushProperty, new TemplateBinding(TemplatedControl.BorderBrushProperty), BindingPriority.Template);
                contentPresenter.Bind(ContentPresenter.BorderThicknessProperty, new TemplateBinding(TemplatedControl.BorderThicknessProperty), BindingPriority.Template);
                contentPresenter.Bind(ContentPresenter.CornerRadiusProperty, new TemplateBinding(TemplatedControl.CornerRadiusProperty), BindingPriority.Template);
                contentPresenter.Bind(ContentPresenter.ContentTemplateProperty, new TemplateBinding(ContentControl.ContentTemplateProperty), BindingPriority.Template);
                ContentBindingSetters.ApplyContentBinding(contentPresenter, BindingPriority.Template, new TemplateBinding(ContentControl.ContentProperty));
                contentPresenter.Bind(ContentPresenter.HorizontalContentAlignmentProperty, new TemplateBinding(ContentControl.HorizontalContentAlignmentProperty), BindingPriority.Template);
                contentPresenter.Bind(ContentPresenter.VerticalContentAlignmentProperty, new TemplateBinding(ContentControl.VerticalContentAlignmentProperty), BindingPriority.Template);
                contentPresenter.Bind(ContentPresenter.PaddingProperty, new TemplateBinding(TemplatedControl.PaddingProperty), BindingPriority.Template);
                contentPresenter.EndInit();
                return contentPresenter;
            }

            private class ContentBindingSetters
            {
                public static void ApplyContentBinding(ContentPresenter presenter, BindingPriority priority, IBinding binding)
                {
                    // A non-null binding is bound without the priority argument; that argument is
                    // used only when setting null.
                    if (binding != null)
                    {
                        presenter.Bind(ContentPresenter.ContentProperty, binding);
                        return;
                    }

                    presenter.SetValue(ContentPresenter.ContentProperty, binding, priority);
                }
            }
        }
    }
}
