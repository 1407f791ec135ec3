using Avalonia.Controls.Primitives;

namespace NP.Ava.Visuals.Controls
{
    /// <summary>
    /// A check box-like toggle button, styled by the button styles.
    /// </summary>
    public class NpToggleButton : ToggleButton
    {
    }
}
