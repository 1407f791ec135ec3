/*
 * Builds, in code, the visual tree for a pie-segment control: a Path filled with the templated
 * parent's Background, whose geometry is the overlap of a ring and a wedge. The ring is an outer
 * ellipse with an inner ellipse cut out of it; their radii follow the ancestor PieSegment's
 * OuterRadius and InnerRadius. The wedge is one figure of four line segments, each of whose points
 * comes from a multi-binding through AngleToPointConverter over StartAngle, EndAngle and
 * OuterRadius. PieSegmentBinding and AngleToPointBinding only assemble these bindings, and Build
 * wires every piece onto the single Path it returns.
 */
using System;
using Avalonia;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Media;
using NP.Ava.Visuals.Controls;
using NP.Ava.Visuals.Converters;

namespace CompiledAvaloniaXaml
{
    public partial class CompiledStyles
    {
        private class PieSegmentTemplateClosure
        {
            /// <summary>
            /// All setup runs between BeginInit and EndInit, so the Path finishes initializing only
            /// after its bindings and Data are in place.
            /// </summary>
            public static object Build(IServiceProvider serviceProvider)
            {
                var path = new Path();
                path.BeginInit();

                AvaloniaObjectExtensions.Bind(path, Shape.FillProperty, new TemplateBinding(TemplatedControl.BackgroundProperty), null);
                // With Left and Top alignment, the Margin bound below offsets the Path from the
                // parent's top-left corner instead of from a stretched or centered position.
                path.SetValue(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Left, BindingPriority.TemplatedParent);
                path.SetValue(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Top, BindingPriority.TemplatedParent);

                // The margin comes from the templated parent's OuterRadius through
                // ShiftFromTopLeftMarginConverter.
                var marginBinding = new Binding("OuterRadius")
                {
                    Converter = ShiftFromTopLeftMarginConverter.TheInstance,
                    RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent)
                };
                AvaloniaObjectExtensions.Bind(path, Layoutable.MarginProperty, marginBinding, null);

                // the ring between the outer and the inner circle
                var outerEllipse = new EllipseGeometry();
                // RadiusX and RadiusY share one source, so the ellipse is always a circle.
                AvaloniaObjectExtensions.Bind(outerEllipse, EllipseGeometry.RadiusXProperty, PieSegmentBinding("OuterRadius", path), null);
                AvaloniaObjectExtensions.Bind(outerEllipse, EllipseGeometry.RadiusYProperty, PieSegmentBinding("OuterRadius", path), null);

                var innerEllipse = new EllipseGeometry();
                AvaloniaObjectExtensions.Bind(innerEllipse, EllipseGeometry.RadiusXProperty, PieSegmentBinding("InnerRadius", path), null);
                AvaloniaObjectExtensions.Bind(innerEllipse, EllipseGeometry.RadiusYProperty, PieSegmentBinding("InnerRadius", path), null);

                var ring = new CombinedGeometry();
                // Exclude keeps what lies in Geometry1 but not in Geometry2, giving the outer disk
                // minus the inner one; with InnerRadius 0 the ring is the full disk.
                ring.SetValue(CombinedGeometry.GeometryCombineModeProperty, GeometryCombineMode.Exclude, BindingPriority.TemplatedParent);
                ring.SetValue(CombinedGeometry.Geometry1Property, outerEllipse, BindingPriority.TemplatedParent);
                ring.SetValue(CombinedGeometry.Geometry2Property, innerEllipse, BindingPriority.TemplatedParent);

                // the wedge between the start and the end angle
                var figure = new PathFigure();

                var firstSegment = new LineSegment();
                // This TemplatedParent-priority point is a fallback that the local-priority
                // binding below replaces once it yields a value.
                firstSegment.SetValue(LineSegment.PointProperty, new Point(80.0, 0.0), BindingPriority.TemplatedParent);
                // The figure starts at its default start point, and this first vertex is computed
                // from StartAngle and OuterRadius.
                AvaloniaObjectExtensions.Bind(
                    firstSegment,
                    LineSegment.PointProperty,
                    AngleToPointBinding(
                        PieSegmentBinding("StartAngle", path),
                        PieSegmentBinding("OuterRadius", path)),
                    null);
                figure.Segments.Add(firstSegment);

                var secondSegment = new LineSegment();
                // The two middle vertices get EndAngle and a constant string as extra inputs, here
                // 0.333 and 0.666 below, so they differ from each other only in that constant.
                AvaloniaObjectExtensions.Bind(
                    secondSegment,
                    LineSegment.PointProperty,
                    AngleToPointBinding(
                        PieSegmentBinding("StartAngle", path),
                        PieSegmentBinding("OuterRadius", path),
                        PieSegmentBinding("EndAngle", path),
                        new Binding { Source = "0.333" }),
                    null);
                figure.Segments.Add(secondSegment);

                var thirdSegment = new LineSegment();
                AvaloniaObjectExtensions.Bind(
                    thirdSegment,
                    LineSegment.PointProperty,
                    AngleToPointBinding(
                        PieSegmentBinding("StartAngle", path),
                        PieSegmentBinding("OuterRadius", path),
                        PieSegmentBinding("EndAngle", path),
                        new Binding { Source = "0.666" }),
                    null);
                figure.Segments.Add(thirdSegment);

                var fourthSegment = new LineSegment();
                // The last vertex mirrors the first, using EndAngle in place of StartAngle.
                AvaloniaObjectExtensions.Bind(
                    fourthSegment,
                    LineSegment.PointProperty,
                    AngleToPointBinding(
                        PieSegmentBinding("EndAngle", path),
                        PieSegmentBinding("OuterRadius", path)),
                    null);
                figure.Segments.Add(fourthSegment);

                var wedge = new PathGeometry();
                wedge.Figures.Add(figure);

                var data = new CombinedGeometry();
                // Intersect keeps only the part of the ring that lies inside the wedge.
                data.SetValue(CombinedGeometry.GeometryCombineModeProperty, GeometryCombineMode.Intersect, BindingPriority.TemplatedParent);
                data.SetValue(CombinedGeometry.Geometry1Property, ring, BindingPriority.TemplatedParent);
                data.SetValue(CombinedGeometry.Geometry2Property, wedge, BindingPriority.TemplatedParent);

                // Data is assigned only after the whole geometry tree, with its bindings, has been
                // built.
                path.SetValue(Path.DataProperty, data, BindingPriority.TemplatedParent);

                path.EndInit();
                return path;
            }

            /// <summary>
            /// Geometry objects look up the PieSegment ancestor through the visual tree, from the
            /// anchor (the Path), since they are not in the tree themselves. Only the Path itself
            /// uses TemplatedParent.
            /// </summary>
            private static Binding PieSegmentBinding(string propertyPath, Visual anchor)
            {
                // The anchor is held through a WeakReference, so the bindings themselves do not
                // keep the Path alive.
                return new Binding(propertyPath)
                {
                    DefaultAnchor = new WeakReference(anchor),
                    RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor)
                    {
                        AncestorType = typeof(PieSegment)
                    }
                };
            }

            /// <summary>
            /// The bindings are added in the order given, and the converter receives their values
            /// by that position, so callers must keep the angle, radius, angle, fraction order.
            /// </summary>
            private static MultiBinding AngleToPointBinding(params IBinding[] bindings)
            {
                // Every multi-binding passes the same fixed string parameter, "2", to the
                // converter.
                var multiBinding = new MultiBinding
                {
                    Converter = AngleToPointConverter.TheInstance,
                    ConverterParameter = "2"
                };

                foreach (IBinding binding in bindings)
                {
                    multiBinding.Bindings.Add(binding);
                }

                return multiBinding;
            }
        }
    }
}
