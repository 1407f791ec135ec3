using Avalonia;
using Avalonia.Controls.Presenters;

namespace NP.Ava.Visuals.Controls
{
    /// <summary>
    /// Shows RealContent through its ContentTemplate, built with RealContent as its data; unlike
    /// Content, RealContent may be a control that cannot be placed here, such as the window itself.
    /// Without a ContentTemplate it shows nothing.
    /// </summary>
    public class AvaloniaContentPresenter : ContentPresenter
    {
        public static readonly StyledProperty<object> RealContentProperty =
            AvaloniaProperty.Register<AvaloniaContentPresenter, object>(nameof(RealContent));

        public object RealContent
        {
            get => GetValue(RealContentProperty);
            set => SetValue(RealContentProperty, value);
        }

        protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
        {
            // A control as Content is itself placed here unless there is a template to build from
            // it, so Content is RealContent only while there is a template, and is taken away
            // before the base class sees the template go.
            if (change.Property == RealContentProperty || change.Property == ContentTemplateProperty)
            {
                Content = ContentTemplate == null ? null : RealContent;
            }

            base.OnPropertyChanged(change);
        }
    }
}
