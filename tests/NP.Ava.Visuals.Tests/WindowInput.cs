using Avalonia;
using Avalonia.Controls;
using Avalonia.Headless;
using Avalonia.Input;
using Avalonia.Threading;

namespace NP.Ava.Visuals.Tests
{
    internal static class WindowInput
    {
        /// <summary>
        /// Presses and releases the left button, once or more, at a point of the target, and lets
        /// what that posts run.
        /// </summary>
        public static void Click(this Window window, Visual target, Point at, int clicks = 1)
        {
            Point point = target.TranslatePoint(at, window).Value;

            for (int i = 0; i < clicks; i++)
            {
                window.MouseDown(point, MouseButton.Left);
                window.MouseUp(point, MouseButton.Left);
            }

            Dispatcher.UIThread.RunJobs();
        }
    }
}
