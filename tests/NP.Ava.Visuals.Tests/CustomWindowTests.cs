/*
 * Headless tests of the PlainCustomWindow style. They check the window's header layout and colors,
 * the title's opacity when the window is or isn't active, the minimize, restore, maximize and
 * close buttons, and double-tap maximizing on the header. Every test builds its own window through
 * ShowPlainWindow and finds template parts by name with Part.
 */
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.Media;
using Avalonia.Threading;
using Avalonia.VisualTree;
using NP.Ava.Visuals.Behaviors;
using NP.Ava.Visuals.Controls;
using Xunit;

namespace NP.Ava.Visuals.Tests
{
    public class CustomWindowTests
    {
        /// <summary>
        /// With activated false, the window shows without being activated, so the inactive title
        /// opacity can be checked.
        /// </summary>
        private static CustomWindow ShowPlainWindow(bool activated = true)
        {
            var window = new CustomWindow { Classes = { "PlainCustomWindow" }, Width = 400, Height = 300, ShowActivated = activated };
            window.Show();
            return window;
        }

        /// <summary>
        /// Single throws unless exactly one part of that type has the name, so a missing or
        /// duplicated template part fails the test.
        /// </summary>
        private static T Part<T>(Window window, string name) where T : Control =>
            window.GetVisualDescendants().OfType<T>().Single(part => part.Name == name);

        /// <summary>
        /// Visibility in the fixed order Minimize, Restore, Maximize, Close, matching the expected
        /// arrays below.
        /// </summary>
        private static bool[] ButtonsShown(Window window) =>
            new[] { "MinimizeButton", "RestoreButton", "MaximizeButton", "CloseButton" }.Select(name => Part<Button>(window, name).IsVisible).ToArray();

        [AvaloniaFact]
        public void PlainWindowShowsItsHeaderTitleIconAndButtons()
        {
            CustomWindow window = ShowPlainWindow(activated: false);
            Grid header = Part<Grid>(window, "PART_HeaderContainer");
            Panel separator = Part<Panel>(window, "HeaderSeparator");
            Control titleArea = Part<AvaloniaContentPresenter>(window, "PART_HeaderTitleAreaContentPresenter").Child;

            Assert.Equal(SystemDecorations.None, window.SystemDecorations);
            Assert.Equal((30, Colors.White), (header.Bounds.Height, ((ISolidColorBrush)header.Background).Color));
            Assert.Equal((2, Colors.Black), (separator.Bounds.Height, ((ISolidColorBrush)separator.Background).Color));
            Assert.Equal("My Test Window", titleArea.GetVisualDescendants().OfType<TextBlock>().Single().Text);
            Assert.Equal(32, titleArea.GetVisualDescendants().OfType<Image>().Single().Source.Size.Width);
            // In the Normal state Restore must be hidden and the other three buttons shown.
            Assert.Equal(new[] { true, false, true, true }, ButtonsShown(window));
            Assert.Equal(0.5, titleArea.Opacity);

            // Activating the window and running the queued jobs must raise the title area to full
            // opacity.
            window.Activate();
            Dispatcher.UIThread.RunJobs();
            Assert.Equal(1, titleArea.Opacity);
        }

        [AvaloniaFact]
        public void WindowButtonsDoWhatTheySay()
        {
            CustomWindow window = ShowPlainWindow();

            window.Click(Part<Button>(window, "MaximizeButton"), new Point(10, 10));
            Assert.Equal(WindowState.Maximized, window.WindowState);
            // Once maximized, Restore and Maximize swap visibility.
            Assert.Equal(new[] { true, true, false, true }, ButtonsShown(window));

            window.Click(Part<Button>(window, "RestoreButton"), new Point(10, 10));
            Assert.Equal(WindowState.Normal, window.WindowState);
            Assert.Equal(new[] { true, false, true, true }, ButtonsShown(window));

            window.Click(Part<Button>(window, "MinimizeButton"), new Point(10, 10));
            Assert.Equal(WindowState.Minimized, window.WindowState);

            // The state is set back to Normal directly before Close is clicked, so the close click
            // starts from the normal layout.
            window.WindowState = WindowState.Normal;
            window.Click(Part<Button>(window, "CloseButton"), new Point(10, 10));
            Assert.False(window.IsVisible);
        }

        [AvaloniaFact]
        public void DoubleTapOnTheHeaderMaximizesAndRestoresButNotOnTheButtons()
        {
            CustomWindow window = ShowPlainWindow();
            // A double click on empty header space must toggle between Maximized and Normal.
            window.Click(Part<Grid>(window, "PART_HeaderContainer"), new Point(10, 10), clicks: 2);
            Assert.Equal(WindowState.Maximized, window.WindowState);

            window.Click(Part<Grid>(window, "PART_HeaderContainer"), new Point(10, 10), clicks: 2);
            Assert.Equal(WindowState.Normal, window.WindowState);

            // A button that does nothing when clicked, so that both clicks reach it.
            Button minimize = Part<Button>(window, "MinimizeButton");
            minimize.SetValue(CallAction.MethodNameProperty, null);
            window.Click(minimize, new Point(10, 10), clicks: 2);
            // Two clicks on a header button must not change the window state.
            Assert.Equal(WindowState.Normal, window.WindowState);
        }
    }
}
