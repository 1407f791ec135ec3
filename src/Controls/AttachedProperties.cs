/*
 * Registers attached properties owned by the static AttachedProperties class, each of which any
 * AvaloniaObject may carry. A style can therefore put icon, grid, text and brush settings on a
 * control whose type does not declare them. The class holds no state and no logic: each field only
 * names a value, its type and its default, and every effect comes from whatever template or
 * binding reads it. A property registered without a default holds its type's default: null for
 * geometries, brushes, templates and strings, and zero for numbers, thickness and enums.
 */
using Avalonia;
using Avalonia.Controls.Templates;
using Avalonia.Layout;
using Avalonia.Media;

namespace NP.Ava.Visuals.Controls
{
    /// <summary>
    /// Attached properties that the styles set on a control and that its template parts read
    /// through the binding paths (np:AttachedProperties.X).
    /// </summary>
    public static class AttachedProperties
    {
        /// <summary>
        /// With PrimaryIconData and AlternateIconData below, these are three separate geometry
        /// slots; nothing here links them or chooses one, so picking between primary and alternate
        /// is left to the reader.
        /// </summary>
        public static readonly AttachedProperty<Geometry> IconDataProperty =
            AvaloniaProperty.RegisterAttached<AvaloniaObject, Geometry>("IconData", typeof(AttachedProperties));

        public static readonly AttachedProperty<Geometry> PrimaryIconDataProperty =
            AvaloniaProperty.RegisterAttached<AvaloniaObject, Geometry>("PrimaryIconData", typeof(AttachedProperties));

        public static readonly AttachedProperty<Geometry> AlternateIconDataProperty =
            AvaloniaProperty.RegisterAttached<AvaloniaObject, Geometry>("AlternateIconData", typeof(AttachedProperties));

        /// <summary>
        /// Defaults to a zero Thickness on every side.
        /// </summary>
        public static readonly AttachedProperty<Thickness> IconMarginProperty =
            AvaloniaProperty.RegisterAttached<AvaloniaObject, Thickness>("IconMargin", typeof(AttachedProperties));

        /// <summary>
        /// No default is given, so this holds Stretch.None, the enum's zero value, until a style
        /// sets it.
        /// </summary>
        public static readonly AttachedProperty<Stretch> IconStretchProperty =
            AvaloniaProperty.RegisterAttached<AvaloniaObject, Stretch>("IconStretch", typeof(AttachedProperties));

        /// <summary>Unset (NaN), the icon takes the width its cell gives it.</summary>
        public static readonly AttachedProperty<double> IconWidthProperty =
            AvaloniaProperty.RegisterAttached<AvaloniaObject, double>("IconWidth", typeof(AttachedProperties), double.NaN);

        /// <summary>Unset (NaN), the icon takes the height its cell gives it.</summary>
        public static readonly AttachedProperty<double> IconHeightProperty =
            AvaloniaProperty.RegisterAttached<AvaloniaObject, double>("IconHeight", typeof(AttachedProperties), double.NaN);

        /// <summary>
        /// Defaults to Center on both axes, unlike TextHorizontalAlignment, which has no default.
        /// </summary>
        public static readonly AttachedProperty<HorizontalAlignment> IconHorizontalAlignmentProperty =
            AvaloniaProperty.RegisterAttached<AvaloniaObject, HorizontalAlignment>("IconHorizontalAlignment", typeof(AttachedProperties), HorizontalAlignment.Center);

        public static readonly AttachedProperty<VerticalAlignment> IconVerticalAlignmentProperty =
            AvaloniaProperty.RegisterAttached<AvaloniaObject, VerticalAlignment>("IconVerticalAlignment", typeof(AttachedProperties), VerticalAlignment.Center);

        /// <summary>
        /// Both default to 0, the first row and column.
        /// </summary>
        public static readonly AttachedProperty<int> IconRowProperty =
            AvaloniaProperty.RegisterAttached<AvaloniaObject, int>("IconRow", typeof(AttachedProperties));

        public static readonly AttachedProperty<int> IconColumnProperty =
            AvaloniaProperty.RegisterAttached<AvaloniaObject, int>("IconColumn", typeof(AttachedProperties));

        /// <summary>The template of the main part that a Theme control shows inside its border.</summary>
        public static readonly AttachedProperty<IControlTemplate> MainPartTemplateProperty =
            AvaloniaProperty.RegisterAttached<AvaloniaObject, IControlTemplate>("MainPartTemplate", typeof(AttachedProperties));

        /// <summary>
        /// Size lists as text, null by default. When handed to an AutoGrid, "Auto,*" makes the
        /// first row Auto and the second star, and null makes every row Auto.
        /// </summary>
        public static readonly AttachedProperty<string> RowsHeightsProperty =
            AvaloniaProperty.RegisterAttached<AvaloniaObject, string>("RowsHeights", typeof(AttachedProperties));

        public static readonly AttachedProperty<string> ColumnsWidthsProperty =
            AvaloniaProperty.RegisterAttached<AvaloniaObject, string>("ColumnsWidths", typeof(AttachedProperties));

        public static readonly AttachedProperty<string> TextProperty =
            AvaloniaProperty.RegisterAttached<AvaloniaObject, string>("Text", typeof(AttachedProperties));

        /// <summary>
        /// Defaults to NoWrap, and TheTextTrimming defaults to None, so text stays on one line and
        /// is not cut short until a style changes them.
        /// </summary>
        public static readonly AttachedProperty<TextWrapping> TheTextWrappingProperty =
            AvaloniaProperty.RegisterAttached<AvaloniaObject, TextWrapping>("TheTextWrapping", typeof(AttachedProperties), TextWrapping.NoWrap);

        /// <summary>
        /// Registered without a default, so this holds TextAlignment's zero value.
        /// </summary>
        public static readonly AttachedProperty<TextAlignment> TheTextAlignmentProperty =
            AvaloniaProperty.RegisterAttached<AvaloniaObject, TextAlignment>("TheTextAlignment", typeof(AttachedProperties));

        public static readonly AttachedProperty<TextTrimming> TheTextTrimmingProperty =
            AvaloniaProperty.RegisterAttached<AvaloniaObject, TextTrimming>("TheTextTrimming", typeof(AttachedProperties), TextTrimming.None);

        /// <summary>
        /// No default, so this holds HorizontalAlignment.Stretch, the zero value, while
        /// TextVerticalAlignment defaults to Center.
        /// </summary>
        public static readonly AttachedProperty<HorizontalAlignment> TextHorizontalAlignmentProperty =
            AvaloniaProperty.RegisterAttached<AvaloniaObject, HorizontalAlignment>("TextHorizontalAlignment", typeof(AttachedProperties));

        public static readonly AttachedProperty<VerticalAlignment> TextVerticalAlignmentProperty =
            AvaloniaProperty.RegisterAttached<AvaloniaObject, VerticalAlignment>("TextVerticalAlignment", typeof(AttachedProperties), VerticalAlignment.Center);

        /// <summary>The background an IconButton draws; its styles switch it by state.</summary>
        public static readonly AttachedProperty<IBrush> RealBackgroundProperty =
            AvaloniaProperty.RegisterAttached<AvaloniaObject, IBrush>("RealBackground", typeof(AttachedProperties));

        /// <summary>
        /// A brush slot for the pointer-over state with no default; like RealBackground, it has an
        /// effect only where a style or template uses it.
        /// </summary>
        public static readonly AttachedProperty<IBrush> MouseOverBrushProperty =
            AvaloniaProperty.RegisterAttached<AvaloniaObject, IBrush>("MouseOverBrush", typeof(AttachedProperties));
    }
}
