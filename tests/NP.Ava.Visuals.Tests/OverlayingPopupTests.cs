/*
 * Shows an OverlayingPopup inside a fixed-size target placed at (30,50). It checks that opening
 * the popup covers exactly the target's rectangle and centers the content in it, and that closing
 * it removes the content from the visual tree.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.Layout;
using Avalonia.Threading;
using Avalonia.VisualTree;
using NP.Ava.Visuals.Controls;
using Xunit;

namespace NP.Ava.Visuals.Tests
{
    public class OverlayingPopupTests
    {
        [AvaloniaFact]
        public void OpenPopupLaysItsContentCenteredOverItsTargetAndCloses()
        {
            var content = new Border { Width = 40, Height = 20 };
            var popup = new OverlayingPopup { Content = content };
            var target = new Border
            {
                Width = 160, Height = 60, Margin = new Thickness(30, 50, 0, 0),
                HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Top,
                Child = popup
            };
            var window = new Window { Width = 300, Height = 300, Content = target };
            window.Show();

            popup.IsOpen = true;
            Dispatcher.UIThread.RunJobs();

            // The overlay's window position and size must equal the target's rectangle: 160 by 60
            // at (30,50).
            Rect overlay = new Rect(popup.Child.TranslatePoint(default, window).Value, popup.Child.Bounds.Size);
            Assert.Equal(new Rect(30, 50, 160, 60), overlay);
            // Centering inside the target gives (160-40)/2 = 60 across and (60-20)/2 = 20 down, so
            // the content's corner lands at (90,70).
            Assert.Equal(new Point(30 + 60, 50 + 20), content.TranslatePoint(default, window).Value);
            Assert.True(content.IsEffectivelyVisible);

            popup.IsOpen = false;

            Assert.False(content.IsAttachedToVisualTree());
        }
    }
}
