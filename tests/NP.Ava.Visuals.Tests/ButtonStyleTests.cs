/*
 * Headless tests of the button styles. Each test builds a button, shows it alone in a fresh 200 by
 * 200 window, then drives it with simulated mouse input or property changes and checks the icon,
 * background, opacity, classes or the called method. The Show and CenterOf helpers share the
 * _window field, so Show must run before any mouse call or point translation.
 */
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Shapes;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using Avalonia.Media;
using Avalonia.VisualTree;
using NP.Ava.Visuals.Behaviors;
using NP.Ava.Visuals.Controls;
using Xunit;

namespace NP.Ava.Visuals.Tests
{
    public class ButtonStyleTests
    {
        /// <summary>
        /// The two geometries differ, so the Same checks tell which one the icon Path holds.
        /// </summary>
        private static readonly Geometry Primary = StreamGeometry.Parse("M0,0 H10 V10 Z");
        private static readonly Geometry Alternate = StreamGeometry.Parse("M0,0 H10 V5 Z");

        private Window _window;

        /// <summary>
        /// Replaces _window on every call. The input helpers below always act on the window shown
        /// last.
        /// </summary>
        private T Show<T>(T control) where T : Control
        {
            _window = new Window { Width = 200, Height = 200, Content = control };
            _window.Show();
            return control;
        }

        /// <summary>
        /// Translates the control's center into window coordinates for mouse input. Value throws if
        /// the control is not in that window's tree.
        /// </summary>
        private Point CenterOf(Control control) => control.TranslatePoint(new Point(control.Bounds.Width / 2, control.Bounds.Height / 2), _window).Value;

        /// <summary>
        /// The first Border in the visual tree is taken to be the one painted with the state's
        /// background.
        /// </summary>
        private static IBrush IconButtonBackground(Button button) => button.GetVisualDescendants().OfType<Border>().First().Background;

        /// <summary>
        /// DataContext target for CallAction. Calls counts how many times the named method ran.
        /// </summary>
        public class Actions
        {
            public int Calls { get; private set; }

            public void Act() => Calls++;
        }

        [AvaloniaFact]
        public void IconButtonDrawsItsIconOnTheBackgroundOfItsState()
        {
            var button = new Button { Classes = { "IconButton" }, Width = 40, Height = 40, Background = Brushes.Red, Foreground = Brushes.Green };
            button.SetValue(AttachedProperties.IconDataProperty, Primary);
            button.SetValue(AttachedProperties.MouseOverBrushProperty, Brushes.Blue);
            Show(button);
            Path icon = button.GetVisualDescendants().OfType<Path>().Single();

            Assert.Same(Primary, icon.Data);
            Assert.Equal(Brushes.Green, icon.Fill);
            Assert.Equal(Brushes.Red, IconButtonBackground(button));

            // Hovering must swap the background for the MouseOverBrush value, blue here.
            _window.MouseMove(CenterOf(button));
            Assert.Equal(Brushes.Blue, IconButtonBackground(button));

            // While the button is pressed, the background must return to the Background value,
            // red, not stay on the hover brush.
            _window.MouseDown(CenterOf(button), MouseButton.Left);
            Assert.Equal(Brushes.Red, IconButtonBackground(button));
        }

        [AvaloniaFact]
        public void DisabledIconButtonIsFaintAndTakesNoInput()
        {
            var button = Show(new Button { Classes = { "IconButton" }, Width = 40, Height = 40 });

            button.IsEnabled = false;

            // The disabled style must set opacity to 0.2 and make the button ignore hits.
            Assert.Equal(0.2, button.Opacity);
            Assert.False(button.IsHitTestVisible);
        }

        [AvaloniaFact]
        public void WindowIconButtonClickCallsTheMethodOfItsDataContext()
        {
            var actions = new Actions();
            var button = new Button { Classes = { "WindowIconButton", "IconButton" }, Height = 30, DataContext = actions };
            button.SetValue(CallAction.MethodNameProperty, nameof(Actions.Act));
            Show(button);

            // A click near the top left corner must call Act once through the CallAction method
            // name.
            _window.Click(button, new Point(5, 5));

            Assert.Equal(1, actions.Calls);
            Assert.Contains("HeaderIconButton", button.Classes);
            // The WindowIconButton style must add HeaderIconButton and give a 35 pixel width and
            // 0.5 opacity; only Height was set on the button.
            Assert.Equal((35, 0.5), (button.Bounds.Width, button.Opacity));
        }

        [AvaloniaFact]
        public void ToggleButtonsChangeTheirLookWhenChecked()
        {
            var button = new ToggleButton { Classes = { "IconButton", "IconToggleButton", "AlternateIconToggleButton" }, Width = 40, Height = 40 };
            button.SetValue(AttachedProperties.PrimaryIconDataProperty, Primary);
            button.SetValue(AttachedProperties.AlternateIconDataProperty, Alternate);
            Show(button);
            Path icon = button.GetVisualDescendants().OfType<Path>().Single();
            Assert.Same(Primary, icon.Data);

            // Checking must switch the icon to the alternate geometry, the foreground to dark blue
            // and the opacity to 1.
            button.IsChecked = true;

            Assert.Same(Alternate, icon.Data);
            Assert.Equal(Colors.DarkBlue, ((ISolidColorBrush)button.Foreground).Color);
            Assert.Equal(1, button.Opacity);
        }

        [AvaloniaFact]
        public void NpToggleButtonShowsItsCheckMarkOnlyWhileChecked()
        {
            var button = Show(new NpToggleButton());
            Path checkMark = button.GetVisualDescendants().OfType<Path>().Single(path => path.Name == "checkMark");
            Border border = button.GetVisualDescendants().OfType<Border>().Single(path => path.Name == "border");
            IBrush restingBorder = border.BorderBrush;

            Assert.False(checkMark.IsVisible);
            Assert.NotNull(checkMark.Data);

            // The click must check the button, show the check mark and change the border brush.
            // Disabling it afterwards must halve the border's opacity.
            _window.Click(button, new Point(5, 5));
            Assert.True(button.IsChecked);
            Assert.True(checkMark.IsVisible);
            Assert.NotEqual(restingBorder, border.BorderBrush);

            button.IsEnabled = false;
            Assert.Equal(0.5, border.Opacity);
        }
    }
}
