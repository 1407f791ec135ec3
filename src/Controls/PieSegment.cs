/*
 * Holds the four styled values of one ring slice: inner and outer radius, and start and end angle
 * in degrees. It has no drawing code of its own; its template reads these values. Nothing here
 * checks them, so inverted radii or angles are stored as given.
 */
using Avalonia;
using Avalonia.Controls.Primitives;

namespace NP.Ava.Visuals.Controls
{
    /// <summary>
    /// The slice of the ring between InnerRadius and OuterRadius from StartAngle to EndAngle
    /// (degrees), drawn in its Background.
    /// </summary>
    public class PieSegment : TemplatedControl
    {
        /// <summary>
        /// Registered without a default, so an unset radius reads 0. The rendering test expects
        /// OuterRadius 50 to give a 100 by 100 control.
        /// </summary>
        public static readonly StyledProperty<double> OuterRadiusProperty =
            AvaloniaProperty.Register<PieSegment, double>(nameof(OuterRadius));

        public static readonly StyledProperty<double> InnerRadiusProperty =
            AvaloniaProperty.Register<PieSegment, double>(nameof(InnerRadius));

        public static readonly StyledProperty<double> StartAngleProperty =
            AvaloniaProperty.Register<PieSegment, double>(nameof(StartAngle));

        public static readonly StyledProperty<double> EndAngleProperty =
            AvaloniaProperty.Register<PieSegment, double>(nameof(EndAngle));

        public double OuterRadius
        {
            get => GetValue(OuterRadiusProperty);
            set => SetValue(OuterRadiusProperty, value);
        }

        public double InnerRadius
        {
            get => GetValue(InnerRadiusProperty);
            set => SetValue(InnerRadiusProperty, value);
        }

        public double StartAngle
        {
            get => GetValue(StartAngleProperty);
            set => SetValue(StartAngleProperty, value);
        }

        public double EndAngle
        {
            get => GetValue(EndAngleProperty);
            set => SetValue(EndAngleProperty, value);
        }
    }
}
