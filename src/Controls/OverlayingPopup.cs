/*
 * Adds to Popup an object Content and two alignments for it, as styled properties, with no logic
 * of its own. Popup shows its Child, so Content appears only where a style or template puts it
 * there.
 */
using Avalonia;
using Avalonia.Controls.Primitives;
using Avalonia.Layout;

namespace NP.Ava.Visuals.Controls
{
    /// <summary>
    /// A popup that, while open, lays its Content over its placement target, placed inside it by
    /// HorizontalContentAlignment and VerticalContentAlignment.
    /// </summary>
    public class OverlayingPopup : Popup
    {
        /// <summary>
        /// Typed as object, so it can hold a control or any data.
        /// </summary>
        public static readonly StyledProperty<object> ContentProperty =
            AvaloniaProperty.Register<OverlayingPopup, object>(nameof(Content));

        /// <summary>
        /// No defaults are given, so both hold Stretch, the zero value of each enum, until set.
        /// </summary>
        public static readonly StyledProperty<HorizontalAlignment> HorizontalContentAlignmentProperty =
            AvaloniaProperty.Register<OverlayingPopup, HorizontalAlignment>(nameof(HorizontalContentAlignment));

        public static readonly StyledProperty<VerticalAlignment> VerticalContentAlignmentProperty =
            AvaloniaProperty.Register<OverlayingPopup, VerticalAlignment>(nameof(VerticalContentAlignment));

        public object Content
        {
            get => GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

        public HorizontalAlignment HorizontalContentAlignment
        {
            get => GetValue(HorizontalContentAlignmentProperty);
            set => SetValue(HorizontalContentAlignmentProperty, value);
        }

        public VerticalAlignment VerticalContentAlignment
        {
            get => GetValue(VerticalContentAlignmentProperty);
            set => SetValue(VerticalContentAlignmentProperty, value);
        }
    }
}
