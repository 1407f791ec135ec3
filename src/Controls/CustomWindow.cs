/*
 * Draws its own header and resize borders and turns pointer input on named template parts into
 * window moves, maximize toggles and edge resizes. The styled properties carry looks and templates
 * for the header, the title area and the buttons; this class only declares them and reads none of
 * them. OnPropertyChanged keeps CanRestore and CanMaximize in step with WindowState.
 * OnApplyTemplate wires the header and up to eight border parts each time a template is applied,
 * so those parts must carry the names the code looks up.
 */
using System;
using System.Collections.Generic;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Input;
using Avalonia.Media;
using Avalonia.Media.Imaging;

namespace NP.Ava.Visuals.Controls
{
    /// <summary>
    /// A window without system decorations that draws its own header (title area, header content,
    /// window buttons) and resize borders. Pressing the header moves the window, double-tapping it
    /// maximizes or restores it, and pressing a border resizes it from that edge or corner.
    /// </summary>
    public class CustomWindow : Window
    {
        /// <summary>
        /// Maps each resize border's template part name to the window edge it drags and the cursor
        /// it shows. A name with no matching part is skipped, so a template can offer fewer than
        /// eight borders.
        /// </summary>
        private static readonly Dictionary<string, (WindowEdge Edge, StandardCursorType Cursor)> ResizeBorders = new()
        {
            ["TopLeft"] = (WindowEdge.NorthWest, StandardCursorType.TopLeftCorner),
            ["TopRight"] = (WindowEdge.NorthEast, StandardCursorType.TopRightCorner),
            ["BottomLeft"] = (WindowEdge.SouthWest, StandardCursorType.BottomLeftCorner),
            ["BottomRight"] = (WindowEdge.SouthEast, StandardCursorType.BottomRightCorner),
            ["Top"] = (WindowEdge.North, StandardCursorType.TopSide),
            ["Right"] = (WindowEdge.East, StandardCursorType.RightSide),
            ["Bottom"] = (WindowEdge.South, StandardCursorType.BottomSide),
            ["Left"] = (WindowEdge.West, StandardCursorType.LeftSide)
        };

        public static readonly StyledProperty<double> HeaderHeightProperty =
            AvaloniaProperty.Register<CustomWindow, double>(nameof(HeaderHeight));

        public static readonly StyledProperty<IBrush> HeaderBackgroundProperty =
            AvaloniaProperty.Register<CustomWindow, IBrush>(nameof(HeaderBackground));

        /// <summary>
        /// IControlTemplate builds controls from the templated control itself, while the
        /// IDataTemplate properties such as HeaderContentTemplate build from a data object.
        /// </summary>
        public static readonly StyledProperty<IControlTemplate> HeaderTemplateProperty =
            AvaloniaProperty.Register<CustomWindow, IControlTemplate>(nameof(HeaderTemplate));

        public static readonly StyledProperty<object> HeaderContentProperty =
            AvaloniaProperty.Register<CustomWindow, object>(nameof(HeaderContent));

        public static readonly StyledProperty<IDataTemplate> HeaderContentTemplateProperty =
            AvaloniaProperty.Register<CustomWindow, IDataTemplate>(nameof(HeaderContentTemplate));

        public static readonly StyledProperty<object> TitleAreaContentProperty =
            AvaloniaProperty.Register<CustomWindow, object>(nameof(TitleAreaContent));

        public static readonly StyledProperty<IDataTemplate> TitleAreaContentTemplateProperty =
            AvaloniaProperty.Register<CustomWindow, IDataTemplate>(nameof(TitleAreaContentTemplate));

        public static readonly StyledProperty<IControlTemplate> ButtonsAreaTemplateProperty =
            AvaloniaProperty.Register<CustomWindow, IControlTemplate>(nameof(ButtonsAreaTemplate));

        /// <summary>
        /// Defaults to true, unlike the other styled properties here, which default to null, zero
        /// or a zero Thickness.
        /// </summary>
        public static readonly StyledProperty<bool> IsCustomHeaderVisibleProperty =
            AvaloniaProperty.Register<CustomWindow, bool>(nameof(IsCustomHeaderVisible), true);

        public static readonly StyledProperty<double> HeaderSeparatorHeightProperty =
            AvaloniaProperty.Register<CustomWindow, double>(nameof(HeaderSeparatorHeight));

        public static readonly StyledProperty<IBrush> HeaderSeparatorBrushProperty =
            AvaloniaProperty.Register<CustomWindow, IBrush>(nameof(HeaderSeparatorBrush));

        /// <summary>
        /// Defaults to 0, like HeaderHeight and HeaderSeparatorHeight; a style has to set it before
        /// it carries a thickness.
        /// </summary>
        public static readonly StyledProperty<double> ResizeMarginProperty =
            AvaloniaProperty.Register<CustomWindow, double>(nameof(ResizeMargin));

        /// <summary>
        /// Class lists held as single strings, null by default; nothing in this class splits or
        /// applies them.
        /// </summary>
        public static readonly StyledProperty<string> WindowButtonClassesProperty =
            AvaloniaProperty.Register<CustomWindow, string>(nameof(WindowButtonClasses));

        public static readonly StyledProperty<string> MenuPathClassesProperty =
            AvaloniaProperty.Register<CustomWindow, string>(nameof(MenuPathClasses));

        public static readonly StyledProperty<IBrush> MenuForegroundProperty =
            AvaloniaProperty.Register<CustomWindow, IBrush>(nameof(MenuForeground));

        public static readonly StyledProperty<string> TitleClassesProperty =
            AvaloniaProperty.Register<CustomWindow, string>(nameof(TitleClasses));

        public static readonly StyledProperty<Thickness> TitleMarginProperty =
            AvaloniaProperty.Register<CustomWindow, Thickness>(nameof(TitleMargin));

        public static readonly StyledProperty<Bitmap> CustomHeaderIconProperty =
            AvaloniaProperty.Register<CustomWindow, Bitmap>(nameof(CustomHeaderIcon));

        public static readonly StyledProperty<Thickness> CustomHeaderIconMarginProperty =
            AvaloniaProperty.Register<CustomWindow, Thickness>(nameof(CustomHeaderIconMargin));

        /// <summary>
        /// Direct properties given only a getter, so bindings can read and observe them while only
        /// this class changes them, through private setters that raise change notices.
        /// </summary>
        public static readonly DirectProperty<CustomWindow, bool> CanRestoreProperty =
            AvaloniaProperty.RegisterDirect<CustomWindow, bool>(nameof(CanRestore), window => window.CanRestore);

        /// <summary>
        /// Window's own CanMaximize is a setting (whether the window may be maximized at all);
        /// this one is the state that the maximize button is shown by.
        /// </summary>
        public static new readonly DirectProperty<CustomWindow, bool> CanMaximizeProperty =
            AvaloniaProperty.RegisterDirect<CustomWindow, bool>(nameof(CanMaximize), window => window.CanMaximize);

        /// <summary>
        /// Both start as for a window in Normal state, not maximized but maximizable, until
        /// WindowState first changes and OnPropertyChanged recomputes them.
        /// </summary>
        private bool _canRestore;
        private bool _canMaximize = true;

        /// <summary>The height of the custom header.</summary>
        public double HeaderHeight
        {
            get => GetValue(HeaderHeightProperty);
            set => SetValue(HeaderHeightProperty, value);
        }

        public IBrush HeaderBackground
        {
            get => GetValue(HeaderBackgroundProperty);
            set => SetValue(HeaderBackgroundProperty, value);
        }

        public IControlTemplate HeaderTemplate
        {
            get => GetValue(HeaderTemplateProperty);
            set => SetValue(HeaderTemplateProperty, value);
        }

        /// <summary>Shown in the header between the title area and the window buttons.</summary>
        public object HeaderContent
        {
            get => GetValue(HeaderContentProperty);
            set => SetValue(HeaderContentProperty, value);
        }

        public IDataTemplate HeaderContentTemplate
        {
            get => GetValue(HeaderContentTemplateProperty);
            set => SetValue(HeaderContentTemplateProperty, value);
        }

        public object TitleAreaContent
        {
            get => GetValue(TitleAreaContentProperty);
            set => SetValue(TitleAreaContentProperty, value);
        }

        public IDataTemplate TitleAreaContentTemplate
        {
            get => GetValue(TitleAreaContentTemplateProperty);
            set => SetValue(TitleAreaContentTemplateProperty, value);
        }

        public IControlTemplate ButtonsAreaTemplate
        {
            get => GetValue(ButtonsAreaTemplateProperty);
            set => SetValue(ButtonsAreaTemplateProperty, value);
        }

        public bool IsCustomHeaderVisible
        {
            get => GetValue(IsCustomHeaderVisibleProperty);
            set => SetValue(IsCustomHeaderVisibleProperty, value);
        }

        public double HeaderSeparatorHeight
        {
            get => GetValue(HeaderSeparatorHeightProperty);
            set => SetValue(HeaderSeparatorHeightProperty, value);
        }

        public IBrush HeaderSeparatorBrush
        {
            get => GetValue(HeaderSeparatorBrushProperty);
            set => SetValue(HeaderSeparatorBrushProperty, value);
        }

        /// <summary>The thickness of the borders that resize the window.</summary>
        public double ResizeMargin
        {
            get => GetValue(ResizeMarginProperty);
            set => SetValue(ResizeMarginProperty, value);
        }

        public string WindowButtonClasses
        {
            get => GetValue(WindowButtonClassesProperty);
            set => SetValue(WindowButtonClassesProperty, value);
        }

        public string MenuPathClasses
        {
            get => GetValue(MenuPathClassesProperty);
            set => SetValue(MenuPathClassesProperty, value);
        }

        public IBrush MenuForeground
        {
            get => GetValue(MenuForegroundProperty);
            set => SetValue(MenuForegroundProperty, value);
        }

        public string TitleClasses
        {
            get => GetValue(TitleClassesProperty);
            set => SetValue(TitleClassesProperty, value);
        }

        public Thickness TitleMargin
        {
            get => GetValue(TitleMarginProperty);
            set => SetValue(TitleMarginProperty, value);
        }

        public Bitmap CustomHeaderIcon
        {
            get => GetValue(CustomHeaderIconProperty);
            set => SetValue(CustomHeaderIconProperty, value);
        }

        public Thickness CustomHeaderIconMargin
        {
            get => GetValue(CustomHeaderIconMarginProperty);
            set => SetValue(CustomHeaderIconMarginProperty, value);
        }

        /// <summary>True while the window is maximized.</summary>
        public bool CanRestore
        {
            get => _canRestore;
            private set => SetAndRaise(CanRestoreProperty, ref _canRestore, value);
        }

        /// <summary>True while the window is neither maximized nor minimized.</summary>
        public new bool CanMaximize
        {
            get => _canMaximize;
            private set => SetAndRaise(CanMaximizeProperty, ref _canMaximize, value);
        }

        /// <summary>A custom window can always be closed from its header.</summary>
        public bool CanClose => true;

        /// <summary>
        /// Window styles itself as a Window; a custom window takes its own styles.
        /// </summary>
        protected override Type StyleKeyOverride => typeof(CustomWindow);

        /// <summary>
        /// Each method only sets WindowState; the two flags follow through OnPropertyChanged rather
        /// than being set here.
        /// </summary>
        public void Minimize() => WindowState = WindowState.Minimized;

        public void Restore() => WindowState = WindowState.Normal;

        public void Maximize() => WindowState = WindowState.Maximized;

        /// <summary>
        /// The base call runs first, so Window handles the state change before the two flags are
        /// recomputed from the new WindowState.
        /// </summary>
        protected override void OnPropertyChanged(AvaloniaPropertyChangedEventArgs change)
        {
            base.OnPropertyChanged(change);

            if (change.Property == WindowStateProperty)
            {
                // Trace: Maximized gives CanRestore true and CanMaximize false; Normal gives false
                // and true; Minimized or FullScreen gives false for both.
                CanRestore = WindowState == WindowState.Maximized;
                CanMaximize = WindowState == WindowState.Normal;
            }
        }

        protected override void OnApplyTemplate(TemplateAppliedEventArgs e)
        {
            base.OnApplyTemplate(e);

            // Without a part named PART_HeaderControl, the window still gets its resize borders
            // but cannot be moved or double-tapped into another state from the header.
            if (e.NameScope.Find<Control>("PART_HeaderControl") is Control header)
            {
                header.PointerPressed += (_, pressed) =>
                {
                    // The second press of a double tap starts no move, so the tap reaches the header.
                    if (pressed.ClickCount == 1 && pressed.GetCurrentPoint(this).Properties.IsLeftButtonPressed)
                    {
                        // Hands the move to the platform with the pressing event; right or middle
                        // presses and repeat clicks never reach this call.
                        BeginMoveDrag(pressed);
                    }
                };
                // Toggles on CanRestore: from Maximized it restores to Normal, and from any other
                // state, including Normal, it maximizes. The flag is current because
                // OnPropertyChanged updates it on every state change.
                header.DoubleTapped += (_, _) => WindowState = CanRestore ? WindowState.Normal : WindowState.Maximized;
            }

            // Runs on every template application, so the borders of a newly applied template get
            // their cursors and handlers too.
            foreach (var (name, (edge, cursor)) in ResizeBorders)
            {
                if (e.NameScope.Find<Control>(name) is Control border)
                {
                    // The cursor shows on hover, before any press, so the user can see which edge
                    // or corner a drag would resize.
                    border.Cursor = new Cursor(cursor);
                    // Each lambda captures its own edge from the loop, and every press, whatever
                    // the button, starts a resize from that edge.
                    border.PointerPressed += (_, pressed) => BeginResizeDrag(edge, pressed);
                }
            }
        }
    }
}
