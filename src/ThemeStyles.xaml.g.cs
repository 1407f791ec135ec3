using System;
using System.ComponentModel;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Layout;
using GARVEDOR.Ava.Visuals.Behaviors;
using GARVEDOR.Ava.Visuals.Controls;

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
                textGrid.Bind(Layoutable.WidthProperty, new TemplateBinding(LabeledControl.TextWidthProperty));

                var textBlock = new TextBlock();
                ((ISupportInitialize)textBlock).BeginInit();
                textGrid.Children.Add(textBlock);
                textBlock.Bind(TextBlock.TextProperty, new TemplateBinding(LabeledControl.TextProperty));
                textBlock.Bind(Layoutable.MaxWidthProperty, new TemplateBinding(LabeledControl.MaxTextWidthProperty));
                textBlock.Bind(TextBlock.TextWrappingProperty, new TemplateBinding(LabeledControl.TheTextWrappingProperty));
                textBlock.Bind(Layoutable.HorizontalAlignmentProperty, new TemplateBinding(LabeledControl.HorizontalTextAlignmentProperty));
                textBlock.Bind(Layoutable.VerticalAlignmentProperty, new TemplateBinding(LabeledControl.VerticalTextAlignmentProperty));
                textBlock.Bind(ClassesBehavior.TheClassesProperty, new TemplateBinding(LabeledControl.TextClassesProperty));
                ((ISupportInitialize)textBlock).EndInit();
                ((ISupportInitialize)textGrid).EndInit();

                var containedControl = new TemplatedControl();
                ((ISupportInitialize)containedControl).BeginInit();
                autoGrid.Children.Add(containedControl);
                containedControl.Bind(TemplatedControl.TemplateProperty, new TemplateBinding(LabeledControl.ContainedControlTemplateProperty));
                containedControl.Bind(Layoutable.MarginProperty, new TemplateBinding(TemplatedControl.PaddingProperty));
                containedControl.Bind(Layoutable.HorizontalAlignmentProperty, new TemplateBinding(LabeledControl.HorizontalContainedControlAlignmentProperty));
                containedControl.Bind(Layoutable.VerticalAlignmentProperty, new TemplateBinding(LabeledControl.VerticalContainedControlAlignmentProperty));
                containedControl.Bind(AutoGrid.RowProperty, new TemplateBinding(LabeledControl.ControlRowProperty));
                containedControl.Bind(AutoGrid.ColumnProperty, new TemplateBinding(LabeledControl.ControlColumnProperty));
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
                    __rt_0.Bind(ContentPresenter.BackgroundProperty, new TemplateBinding(TemplatedControl.BackgroundProperty));
                    __rt_0.Bind(ContentPresenter.BorderBrushProperty, new TemplateBinding(TemplatedControl.BorderBrushProperty));
                    __rt_0.Bind(ContentPresenter.BorderThicknessProperty, new TemplateBinding(TemplatedControl.BorderThicknessProperty));
                    __rt_0.Bind(ContentPresenter.CornerRadiusProperty, new TemplateBinding(TemplatedControl.CornerRadiusProperty));
                    __rt_0.Bind(ContentPresenter.ContentTemplateProperty, new TemplateBinding(ContentControl.ContentTemplateProperty));
                    ContentBindingSetters.ApplyContentBinding(__rt_0, BindingPriority.Template, new TemplateBinding(ContentControl.ContentProperty));
                    __rt_0.Bind(ContentPresenter.HorizontalContentAlignmentProperty, new TemplateBinding(ContentControl.HorizontalContentAlignmentProperty));
                    __rt_0.Bind(ContentPresenter.VerticalContentAlignmentProperty, new TemplateBinding(ContentControl.VerticalContentAlignmentProperty));
                    __rt_0.Bind(ContentPresenter.PaddingProperty, new TemplateBinding(TemplatedControl.PaddingProperty));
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
