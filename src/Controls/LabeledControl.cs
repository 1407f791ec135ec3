/*
 * Declares the styled properties a template needs to show a text label together with a control
 * built from ContainedControlTemplate, and nothing else. There is no logic, so each value takes
 * effect only where the control's template or a style reads it. The label settings cover width,
 * wrapping, alignment and style classes. The contained control's settings cover alignment and the
 * grid cell given by ControlRow and ControlColumn.
 */
using Avalonia;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Layout;
using Avalonia.Media;

namespace NP.Ava.Visuals.Controls
{
    /// <summary>
    /// Shows its Text as a label and, in the cell ControlRow/ControlColumn, the control built from
    /// ContainedControlTemplate.
    /// </summary>
    public class LabeledControl : TemplatedControl
    {
        public static readonly StyledProperty<string> TextProperty =
            AvaloniaProperty.Register<LabeledControl, string>(nameof(Text));

        /// <summary>
        /// Defaults to NaN, Avalonia's value for an unset size; when bound to a Width, it leaves
        /// the width to layout.
        /// </summary>
        public static readonly StyledProperty<double> TextWidthProperty =
            AvaloniaProperty.Register<LabeledControl, double>(nameof(TextWidth), double.NaN);

        /// <summary>
        /// Defaults to positive infinity, the layout value for no limit, so with a NaN width the
        /// label can grow as far as its text and the available room allow.
        /// </summary>
        public static readonly StyledProperty<double> MaxTextWidthProperty =
            AvaloniaProperty.Register<LabeledControl, double>(nameof(MaxTextWidth), double.PositiveInfinity);

        /// <summary>
        /// Defaults to NoWrap; wrapping needs a finite width, so it pairs with TextWidth or
        /// MaxTextWidth.
        /// </summary>
        public static readonly StyledProperty<TextWrapping> TheTextWrappingProperty =
            AvaloniaProperty.Register<LabeledControl, TextWrapping>(nameof(TheTextWrapping), TextWrapping.NoWrap);

        /// <summary>
        /// The label defaults to Left and Center, while the contained control defaults to
        /// HorizontalAlignment.Stretch, the enum's zero value, and to vertical Center.
        /// </summary>
        public static readonly StyledProperty<HorizontalAlignment> HorizontalTextAlignmentProperty =
            AvaloniaProperty.Register<LabeledControl, HorizontalAlignment>(nameof(HorizontalTextAlignment), HorizontalAlignment.Left);

        public static readonly StyledProperty<VerticalAlignment> VerticalTextAlignmentProperty =
            AvaloniaProperty.Register<LabeledControl, VerticalAlignment>(nameof(VerticalTextAlignment), VerticalAlignment.Center);

        /// <summary>
        /// Style class names held as one string, null by default; nothing here splits or applies
        /// them.
        /// </summary>
        public static readonly StyledProperty<string> TextClassesProperty =
            AvaloniaProperty.Register<LabeledControl, string>(nameof(TextClasses));

        /// <summary>
        /// A control template, so the contained control is built anew from it rather than shared;
        /// null by default, which leaves nothing to build.
        /// </summary>
        public static readonly StyledProperty<IControlTemplate> ContainedControlTemplateProperty =
            AvaloniaProperty.Register<LabeledControl, IControlTemplate>(nameof(ContainedControlTemplate));

        public static readonly StyledProperty<HorizontalAlignment> HorizontalContainedControlAlignmentProperty =
            AvaloniaProperty.Register<LabeledControl, HorizontalAlignment>(nameof(HorizontalContainedControlAlignment));

        public static readonly StyledProperty<VerticalAlignment> VerticalContainedControlAlignmentProperty =
            AvaloniaProperty.Register<LabeledControl, VerticalAlignment>(nameof(VerticalContainedControlAlignment), VerticalAlignment.Center);

        /// <summary>
        /// Zero-based cell indexes for the contained control, both 0 by default; they say nothing
        /// about where the label goes.
        /// </summary>
        public static readonly StyledProperty<int> ControlRowProperty =
            AvaloniaProperty.Register<LabeledControl, int>(nameof(ControlRow));

        public static readonly StyledProperty<int> ControlColumnProperty =
            AvaloniaProperty.Register<LabeledControl, int>(nameof(ControlColumn));

        public string Text
        {
            get => GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public double TextWidth
        {
            get => GetValue(TextWidthProperty);
            set => SetValue(TextWidthProperty, value);
        }

        public double MaxTextWidth
        {
            get => GetValue(MaxTextWidthProperty);
            set => SetValue(MaxTextWidthProperty, value);
        }

        public TextWrapping TheTextWrapping
        {
            get => GetValue(TheTextWrappingProperty);
            set => SetValue(TheTextWrappingProperty, value);
        }

        public HorizontalAlignment HorizontalTextAlignment
        {
            get => GetValue(HorizontalTextAlignmentProperty);
            set => SetValue(HorizontalTextAlignmentProperty, value);
        }

        public VerticalAlignment VerticalTextAlignment
        {
            get => GetValue(VerticalTextAlignmentProperty);
            set => SetValue(VerticalTextAlignmentProperty, value);
        }

        public string TextClasses
        {
            get => GetValue(TextClassesProperty);
            set => SetValue(TextClassesProperty, value);
        }

        public IControlTemplate ContainedControlTemplate
        {
            get => GetValue(ContainedControlTemplateProperty);
            set => SetValue(ContainedControlTemplateProperty, value);
        }

        public HorizontalAlignment HorizontalContainedControlAlignment
        {
            get => GetValue(HorizontalContainedControlAlignmentProperty);
            set => SetValue(HorizontalContainedControlAlignmentProperty, value);
        }

        public VerticalAlignment VerticalContainedControlAlignment
        {
            get => GetValue(VerticalContainedControlAlignmentProperty);
            set => SetValue(VerticalContainedControlAlignmentProperty, value);
        }

        public int ControlRow
        {
            get => GetValue(ControlRowProperty);
            set => SetValue(ControlRowProperty, value);
        }

        public int ControlColumn
        {
            get => GetValue(ControlColumnProperty);
            set => SetValue(ControlColumnProperty, value);
        }
    }
}
