/*
 * Checks how the ring slice renders by reading pixels of a headless frame, checks the
 * angle-to-point converter with worked values, and checks the WindowTitle text style. IsRed turns
 * an angle and radius around the segment's center (50,50) into a pixel and reads its color, so
 * each assertion samples one point inside or outside the slice.
 */
using System;
using System.Runtime.InteropServices;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Platform;
using NP.Ava.Visuals.Behaviors;
using NP.Ava.Visuals.Controls;
using NP.Ava.Visuals.Converters;
using Xunit;

namespace NP.Ava.Visuals.Tests
{
    public class PieSegmentAndTextTests
    {
        /// <summary>
        /// Angles are measured clockwise from the x axis because screen y grows downward, as in
        /// AngleToPointConverter.
        /// </summary>
        private static bool IsRed(WriteableBitmap frame, double angleDegrees, double radius)
        {
            double radians = angleDegrees * Math.PI / 180;
            int x = (int)Math.Round(50 + radius * Math.Cos(radians));
            int y = (int)Math.Round(50 + radius * Math.Sin(radians));

            using ILockedFramebuffer pixels = frame.Lock();
            var bytes = new byte[4];
            // Byte offset of the pixel: y full rows of RowBytes each, plus 4 bytes per pixel along
            // the row.
            Marshal.Copy(pixels.Address + y * pixels.RowBytes + x * 4, bytes, 0, 4);
            // Red is the first byte in Rgba8888 and the third in the other layout. The green byte
            // sits at index 1 in both.
            byte red = pixels.Format == PixelFormat.Rgba8888 ? bytes[0] : bytes[2];
            // Pure red counts only with red 255 and green 0. The white background has green 255,
            // so it never passes.
            return red == 255 && bytes[1] == 0;
        }

        [AvaloniaFact]
        public void PieSegmentDrawsTheSliceBetweenItsRadiiAndAngles()
        {
            var segment = new PieSegment
            {
                OuterRadius = 50, InnerRadius = 30, StartAngle = 0, EndAngle = 90,
                Background = Brushes.Red, HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Top
            };
            var window = new Window { Width = 200, Height = 200, Background = Brushes.White, Content = segment };
            window.Show();

            WriteableBitmap frame = window.CaptureRenderedFrame();

            // The control is twice the outer radius on each side (2 × 50), so its center is
            // (50,50), the center IsRed assumes.
            Assert.Equal(new Size(100, 100), segment.Bounds.Size);
            // Three samples inside the ring (radius 30 to 50) and inside the 0 to 90 degree range.
            Assert.True(IsRed(frame, 45, 40));
            Assert.True(IsRed(frame, 10, 45));
            Assert.True(IsRed(frame, 80, 35));
            // Four samples just outside the slice: radius 20 is in the hole, radius 56 is beyond
            // 50, and 135 and -45 degrees are outside the range.
            Assert.False(IsRed(frame, 45, 20), "the hole");
            Assert.False(IsRed(frame, 30, 56), "outside the ring");
            Assert.False(IsRed(frame, 135, 40), "past the end angle");
            Assert.False(IsRed(frame, -45, 40), "before the start angle");
        }

        [Fact]
        public void AngleToPointConverterPlacesThePointOnTheScaledCircle()
        {
            var converter = AngleToPointConverter.TheInstance;

            Point Convert(object parameter, params object[] values) =>
                (Point)converter.Convert(values, typeof(Point), parameter, null);

            // Angle 90 with radius 10 times parameter "2" gives radius 20, so the point is (cos
            // 90, sin 90) × 20 = (0, 20).
            Point atAngle = Convert("2", 90.0, 10.0);
            Assert.Equal(0, atAngle.X, 9);
            Assert.Equal(20, atAngle.Y, 9);

            // Four values: 0 + (180 - 0) × 0.5 = 90 degrees at radius 10 gives (0, 10). The text
            // values are parsed as numbers.
            Point between = Convert(null, "0", "10", "180", "0.5");
            Assert.Equal(0, between.X, 9);
            Assert.Equal(10, between.Y, 9);

            // UnsetValue does not parse as a number, so the converter returns UnsetValue instead
            // of a point.
            Assert.Equal(AvaloniaProperty.UnsetValue, converter.Convert(new object[] { AvaloniaProperty.UnsetValue, 10.0 }, typeof(Point), "2", null));
        }

        [AvaloniaFact]
        public void WindowTitleTextIsABaseTextOfSize13()
        {
            var title = new TextBlock { Text = "Title" };
            // Setting the attached class string must add the Base class and the style's font size,
            // alignment and hit testing. The text box checks that its vertical scroll bar is
            // hidden.
            title.SetValue(ClassesBehavior.TheClassesProperty, "WindowTitle");
            var textBox = new TextBox();
            var window = new Window { Content = new StackPanel { Children = { title, textBox } } };
            window.Show();

            Assert.Contains("Base", title.Classes);
            Assert.Equal(13, title.FontSize);
            Assert.Equal((HorizontalAlignment.Left, VerticalAlignment.Center), (title.HorizontalAlignment, title.VerticalAlignment));
            Assert.False(title.IsHitTestVisible);
            Assert.Equal(Avalonia.Controls.Primitives.ScrollBarVisibility.Hidden, ScrollViewer.GetVerticalScrollBarVisibility(textBox));
        }
    }
}
