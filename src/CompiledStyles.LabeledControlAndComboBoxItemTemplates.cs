using System;
using System.ComponentModel;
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
        private class LabeledControlTemplateBuilder
        {
            public static object Build(IServiceProvider serviceProvider)
            {
                var autoGrid = new AutoGrid();
                ((ISupportInitialize)autoGrid).BeginInit();

                var textGrid = new Grid();
                ((ISupportInitialize)textGrid).BeginInit();
                autoGrid.Children.Add(textGrid);
                textGrid.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Left, BindingPriority.Template);
                textGrid.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Center, BindingPriority.Template);
                textGrid.Bind(Layoutable.WidthProperty, new TemplateBinding(LabeledControl.TextWidthProperty), BindingPriority.Template);

                var textBlock = new TextBlock();
                ((ISupportInitialize)textBlock).BeginInit();
                textGrid.Children.Add(textBlock);
                textBlock.Bind(TextBlock.TextProperty, new TemplateBinding(LabeledControl.TextProperty), BindingPriority.Template);
                textBlock.Bind(Layoutable.MaxWidthProperty, new TemplateBinding(LabeledControl.MaxTextWidthProperty), BindingPriority.Template);
                textBlock.Bind(TextBlock.TextWrappingProperty, new TemplateBinding(LabeledControl.TheTextWrappingProperty), BindingPriority.Template);
                textBlock.Bind(Layoutable.HorizontalAlignmentProperty, new TemplateBinding(LabeledControl.HorizontalTextAlignmentProperty), BindingPriority.Template);
                textBlock.Bind(Layoutable.VerticalAlignmentProperty, new TemplateBinding(LabeledControl.VerticalTextAlignmentProperty), BindingPriority.Template);
                textBlock.Bind(ClassesBehavior.TheClassesProperty, new TemplateBinding(LabeledControl.TextClassesProperty), BindingPriority.Template);
                ((ISupportInitialize)textBlock).EndInit();
                ((ISupportInitialize)textGrid).EndInit();

                var containedControl = new TemplatedControl();
                ((ISupportInitialize)containedControl).BeginInit();
                autoGrid.Children.Add(containedControl);
                containedControl.Bind(TemplatedControl.TemplateProperty, new TemplateBinding(LabeledControl.ContainedControlTemplateProperty), BindingPriority.Template);
                containedControl.Bind(Layoutable.MarginProperty, new TemplateBinding(TemplatedControl.PaddingProperty), BindingPriority.Template);
                containedControl.Bind(Layoutable.HorizontalAlignmentProperty, new TemplateBinding(LabeledControl.HorizontalContainedControlAlignmentProperty), BindingPriority.Template);
                containedControl.Bind(Layoutable.VerticalAlignmentProperty, new TemplateBinding(LabeledControl.VerticalContainedControlAlignmentProperty), BindingPriority.Template);
                containedControl.Bind(AutoGrid.RowProperty, new TemplateBinding(LabeledControl.ControlRowProperty), BindingPriority.Template);
                containedControl.Bind(AutoGrid.ColumnProperty, new TemplateBinding(LabeledControl.ControlColumnProperty), BindingPriority.Template);
                ((ISupportInitialize)containedControl).EndInit();

                ((ISupportInitialize)autoGrid).EndInit();
                return autoGrid;
            }
        }

        private class ContentPresenterTemplateBuilder
        {
            public static object Build(IServiceProvider serviceProvider)
            {
                var nameScope = serviceProvider?.GetService(typeof(INameScope)) as INameScope;

                var __rt_0 = new ContentPresenter();
                ((ISupportInitialize)__rt_0).BeginInit();
                __rt_0.Name = "PART_ContentPresenter";
                nameScope?.Register("PART_ContentPresenter", __rt_0);
                {
                    __rt_0.Bind(ContentPresenter.BackgroundProperty, new TemplateBinding(TemplatedControl.BackgroundProperty), BindingPriority.Template);
                    __rt_0.Bind(ContentPresenter.BorderBrushProperty, new TemplateBinding(TemplatedControl.BorderBrushProperty), BindingPriority.Template);
                    __rt_0.Bind(ContentPresenter.BorderThicknessProperty, new TemplateBinding(TemplatedControl.BorderThicknessProperty), BindingPriority.Template);
                    __rt_0.Bind(ContentPresenter.CornerRadiusProperty, new TemplateBinding(TemplatedControl.CornerRadiusProperty), BindingPriority.Template);
                    __rt_0.Bind(ContentPresenter.ContentTemplateProperty, new TemplateBinding(ContentControl.ContentTemplateProperty), BindingPriority.Template);
                    ContentBindingSetters.ApplyContentBinding(__rt_0, BindingPriority.Template, new TemplateBinding(ContentControl.ContentProperty));
                    __rt_0.Bind(ContentPresenter.HorizontalContentAlignmentProperty, new TemplateBinding(ContentControl.HorizontalContentAlignmentProperty), BindingPriority.Template);
                    __rt_0.Bind(ContentPresenter.VerticalContentAlignmentProperty, new TemplateBinding(ContentControl.VerticalContentAlignmentProperty), BindingPriority.Template);
                    __rt_0.Bind(ContentPresenter.PaddingProperty, new TemplateBinding(TemplatedControl.PaddingProperty), BindingPriority.Template);
                }
                ((ISupportInitialize)__rt_0).EndInit();
                return __rt_0;
            }

            private class ContentBindingSetters
            {
                public static void ApplyContentBinding(ContentPresenter presenter, BindingPriority priority, IBinding binding)
                {
                    if (binding != null)
                    {
                        presenter.Bind(ContentPresenter.ContentProperty, binding);
                        return;
                    }

                    presenter.SetValue(ContentPresenter.ContentProperty, (object)binding, priority);
                }
            }
        }
    }
}
