using Avalonia;
using Avalonia.Controls.Primitives;

namespace NP.Ava.Visuals.Controls
{
    /// <summary>
    /// Shows that an action is going on while IsOn.
    /// </summary>
    public class ActionIndicator : TemplatedControl
    {
        public static readonly StyledProperty<bool> IsOnProperty =
            AvaloniaProperty.Register<ActionIndicator, bool>(nameof(IsOn));

        public bool IsOn
        {
            get => GetValue(IsOnProperty);
            set => SetValue(IsOnProperty, value);
        }
    }
}
