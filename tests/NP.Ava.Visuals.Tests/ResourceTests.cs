/*
 * Headless xUnit tests that check the compiled geometry and color dictionaries and the look and
 * behaviour of the "Theme" class. Two tests build dictionaries straight from `CompiledStyles`
 * factory methods, each with a fresh root service provider, and inspect the entries. The rest show
 * a control in a real headless window so that its template is applied, then read brushes and
 * opacities from named Borders in its visual tree. `ShowThemeButton` and `OverlayOpacity` are the
 * shared helpers, and each test builds its own window, so no state carries from one test to the
 * next.
 */
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Media;
using Avalonia.VisualTree;
using CompiledAvaloniaXaml;
using Xunit;

namespace NP.Ava.Visuals.Tests
{
    public class ResourceTests
    {
        /// <summary>
        /// These 22 keys must match the dictionary exactly: the count check plus the per-key lookup
        /// fail on both an extra entry and a missing key.
        /// </summary>
        private static readonly string[] GeometryKeys =
        {
            "MinimizeIcon", "MaximizeIcon", "ArrowLeftIcon", "ArrowUpIcon", "ArrowRightIcon", "ArrowDownIcon",
            "EmptyArrowLeftIcon", "EmptyArrowUpIcon", "EmptyArrowRightIcon", "EmptyArrowDownIcon", "RestoreIcon",
            "CloseIcon", "Pencil", "BorderTop", "BorderBottom", "BorderLeft", "BorderRight", "LockClosed",
            "LockOpen", "Anchor", "Plus", "CheckMark"
        };

        [AvaloniaFact]
        public void EveryGeometryKeyDrawsInASmallBox()
        {
            ResourceDictionary geometries = CompiledStyles.Create(XamlIlRuntimeHelpers.CreateRootServiceProviderV2());

            Assert.Equal(GeometryKeys.Length, geometries.Count);
            Assert.All(GeometryKeys, key =>
            {
                // `IsAssignableFrom` fails the test when the entry is not a Geometry and otherwise
                // returns it typed, so `Bounds` can be read.
                Rect bounds = Assert.IsAssignableFrom<Geometry>(geometries[key]).Bounds;
                // Rejects degenerate shapes such as a flat horizontal line, whose height is 0. The
                // key is passed as the message so the failing geometry is named.
                Assert.True(bounds.Width > 0 && bounds.Height > 0, key);
                // Every shape must sit inside the 0..10 box: a path from (1,1) to (9,9) passes,
                // while one reaching x = 12 fails.
                Assert.True(bounds.X >= 0 && bounds.Y >= 0 && bounds.Right <= 10 && bounds.Bottom <= 10, key);
            });
        }

        [AvaloniaFact]
        public void DefaultColorsAreTheFive()
        {
            ResourceDictionary colors = CompiledStyles.CreateDefaultColors(XamlIlRuntimeHelpers.CreateRootServiceProviderV2());

            Assert.Equal(Colors.White, colors["WindowBgColor"]);
            // Only values of type Color are counted, so other kinds of entries in the dictionary
            // do not affect the count of five.
            Assert.Equal(5, colors.Values.OfType<Color>().Count());
        }

        /// <summary>
        /// The fixed 100×40 size makes (50,20) the button's centre in
        /// `HoverAndPressOverlaysCombine`. `Show()` is needed so the template is applied and the
        /// named Borders exist.
        /// </summary>
        private static (Window Window, Button Button) ShowThemeButton()
        {
            var button = new Button { Classes = { "Theme" }, Content = "Theme", Width = 100, Height = 40 };
            var window = new Window { Width = 200, Height = 200, Content = button };
            window.Show();
            return (window, button);
        }

        /// <summary>
        /// `Single` throws when the template holds no Border named "OpacityBorder" or more than
        /// one.
        /// </summary>
        private static double OverlayOpacity(Control control) =>
            control.GetVisualDescendants().OfType<Border>().Single(border => border.Name == "OpacityBorder").Opacity;

        [AvaloniaFact]
        public void ThemeControlDrawsWithTheThemeBrushes()
        {
            var (_, button) = ShowThemeButton();
            var background = button.GetVisualDescendants().OfType<Border>().Single(border => border.Name == "BackgroundBorder");

            // The casts throw unless the template's brushes are solid colour brushes, and the
            // colours must match these exact ARGB values.
            Assert.Equal(Color.FromUInt32(0xFFD4D4D4), ((ISolidColorBrush)background.Background).Color);
            Assert.Equal(Color.FromUInt32(0xFF979797), ((ISolidColorBrush)background.BorderBrush).Color);
            Assert.Equal(Colors.Black, ((ISolidColorBrush)button.Foreground).Color);
        }

        [AvaloniaFact]
        public void DisabledThemeControlIsDimmed()
        {
            var (_, button) = ShowThemeButton();

            button.IsEnabled = false;

            // The test expects the disabled state to dim the button's own Opacity, not the overlay
            // Border's.
            Assert.Equal(0.5, button.Opacity);
        }

        [AvaloniaFact]
        public void HoverAndPressOverlaysCombine()
        {
            var (window, button) = ShowThemeButton();
            // MouseMove and MouseDown take window coordinates, so the button's centre (50,20) is
            // translated into the window first.
            Point center = button.TranslatePoint(new Point(50, 20), window).Value;
            double rest = OverlayOpacity(button);

            window.MouseMove(center);
            double hover = OverlayOpacity(button);
            window.MouseDown(center, MouseButton.Left);
            double pressed = OverlayOpacity(button);

            // The pointer stays over the button while pressed, so a pressed opacity above the
            // hover value shows that the press overlay adds to the hover overlay.
            Assert.Equal(0, rest);
            Assert.True(hover > rest);
            Assert.True(pressed > hover);
        }

        [AvaloniaFact]
        public void ControlWithoutIsPressedReadsTheTextFallback()
        {
            // ContentControl has no IsPressed property. The test expects the overlay to take the
            // 0.05 fallback, compared to 6 decimal places to absorb floating-point error.
            var control = new ContentControl { Classes = { "Theme" }, Content = "no IsPressed" };
            var window = new Window { Content = control };
            window.Show();

            Assert.Equal(0.05, OverlayOpacity(control), 6);
        }

        [AvaloniaFact]
        public void FocusChangesTheBorderBrush()
        {
            var (_, button) = ShowThemeButton();
            var background = button.GetVisualDescendants().OfType<Border>().Single(border => border.Name == "BackgroundBorder");
            // The brush is captured before focus so it can be compared with the one the focused
            // style sets.
            IBrush unfocused = background.BorderBrush;

            button.Focus();

            Assert.NotEqual(unfocused, background.BorderBrush);
        }
    }
}
