/*
 * Starts an Avalonia desktop app that shows the library's controls in one window. `Initialize`
 * adds the themes and the compiled resources and styles. The window is built only later, in
 * `OnFrameworkInitializationCompleted`, after the framework has finished initialising.
 * `CreateWindow` reads icon geometries from the application's resources by key, so it depends on
 * the dictionaries that `Initialize` merged in. The buttons, combo box, grid, popup and window
 * pick their looks through the classes they set, which the styles added in `Initialize` are meant
 * to match.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Controls.Templates;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.Styling;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Media;
using Avalonia.Styling;
using Avalonia.Themes.Fluent;
using CompiledAvaloniaXaml;
using NP.Ava.Visuals.Controls;

namespace Example
{
    public class App : Application
    {
        public override void Initialize()
        {
            // Fluent comes first, so the styles added after it win wherever they set the same
            // property on the same element.
            Styles.Add(new FluentTheme());
            Styles.Add(new StyleInclude(new Uri("avares://Example")) { Source = new Uri("avares://Avalonia.Controls.DataGrid/Themes/Fluent.xaml") });

            // Each compiled builder gets its own root service provider. The brush, converter and
            // geometry keys that templates look up come from these merged dictionaries.
            Resources.MergedDictionaries.Add(CompiledStyles.Create(XamlIlRuntimeHelpers.CreateRootServiceProviderV2()));
            Resources.MergedDictionaries.Add(CompiledStyles.CreateDefaultColors(XamlIlRuntimeHelpers.CreateRootServiceProviderV2()));

            // The theme styles are filled into a fresh collection and then added as one entry,
            // placed before the button, window, popup, pie and text styles.
            var themeStyles = new Styles();
            CompiledStyles.PopulateThemeStyles(XamlIlRuntimeHelpers.CreateRootServiceProviderV2(), themeStyles);
            Styles.Add(themeStyles);
            Styles.Add(CompiledStyles.CreateButtonStyles(XamlIlRuntimeHelpers.CreateRootServiceProviderV2()));
            Styles.Add(CompiledStyles.CreateCustomWindowStyles(XamlIlRuntimeHelpers.CreateRootServiceProviderV2()));
            Styles.Add(CompiledStyles.CreateOverlayingPopupStyles(XamlIlRuntimeHelpers.CreateRootServiceProviderV2()));
            Styles.Add(CompiledStyles.BuildPieSegmentStyles(XamlIlRuntimeHelpers.CreateRootServiceProviderV2()));
            Styles.Add(CompiledStyles.BuildTextStyles(XamlIlRuntimeHelpers.CreateRootServiceProviderV2()));
        }

        public override void OnFrameworkInitializationCompleted()
        {
            // Only a classic desktop lifetime gets a main window; under any other lifetime the app
            // creates no window here.
            if (ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
            {
                desktop.MainWindow = CreateWindow();
            }

            // The window is assigned before the base call runs.
            base.OnFrameworkInitializationCompleted();
        }

        private static CustomWindow CreateWindow()
        {
            // Finds the resource through the running application and casts it to `Geometry`, so
            // the key must name a geometry, such as the arrow and pencil ones.
            Geometry Icon(string key) => (Geometry)Current.FindResource(key);

            // Text and icon go in through attached properties rather than `Content`, for the style
            // of this class to lay out.
            var withIcon = new Button { Classes = { "Theme_WithIconHorizontal" } };
            withIcon.SetValue(AttachedProperties.TextProperty, "Next");
            withIcon.SetValue(AttachedProperties.IconDataProperty, Icon("ArrowRightIcon"));

            // The icon button's template paints its background from `RealBackground`, not from
            // `Background` directly.
            var iconButton = new Button { Classes = { "IconButton" }, Width = 30, Height = 30, Background = Brushes.LightGray };
            iconButton.SetValue(AttachedProperties.IconDataProperty, Icon("Pencil"));
            iconButton.SetValue(AttachedProperties.MouseOverBrushProperty, Brushes.LightBlue);

            // `FuncControlTemplate` runs the lambda each time the template is applied, so each
            // application gets a new 150-wide `TextBox`.
            var labeled = new LabeledControl
            {
                Text = "Name",
                ContainedControlTemplate = new FuncControlTemplate((_, _) => new TextBox { Width = 150 })
            };

            // `SelectedIndex` 0 shows "One" from the start.
            var comboBox = new NpComboBox { Classes = { "Theme" }, Width = 120, ItemsSource = new[] { "One", "Two", "Three" }, SelectedIndex = 0 };

            // With `AutoGenerateColumns`, the `Name` and `City` properties of `Person` become the
            // two columns. The `WithColumnFilters` class is what the filter-header grid template
            // is for.
            var grid = new DataGrid
            {
                Classes = { "WithColumnFilters" },
                AutoGenerateColumns = true,
                Height = 160,
                ItemsSource = new[]
                {
                    new Person("Ann", "Boston"),
                    new Person("Bob", "Chicago"),
                    new Person("Carl", "Boston"),
                    new Person("Dana", "Denver")
                }
            };

            // The popup is the border's child, so its overlay takes the border's bounds: 160 by
            // 60.
            var popup = new OverlayingPopup { Content = new TextBlock { Text = "Over the target", Background = Brushes.LightYellow } };
            var popupTarget = new Border { Width = 160, Height = 60, Background = Brushes.Lavender, Child = popup };
            var openPopup = new Button { Content = "Toggle popup" };
            // Each click flips `IsOpen`, so the same button both opens and closes the popup.
            openPopup.Click += (_, _) => popup.IsOpen = !popup.IsOpen;

            return new CustomWindow
            {
                Classes = { "PlainCustomWindow" },
                Width = 700,
                Height = 520,
                Content = new WrapPanel
                {
                    Margin = new Thickness(10),
                    Orientation = Orientation.Horizontal,
                    Children =
                    {
                        new StackPanel
                        {
                            // The two columns take 220 + 420 = 640, which fits the 700-wide window
                            // less its 10 margin on each side (680), so the `WrapPanel` keeps them
                            // on one row.
                            Spacing = 10,
                            Width = 220,
                            Children =
                            {
                                withIcon,
                                iconButton,
                                new NpToggleButton { IsChecked = true },
                                labeled,
                                comboBox,
                                new ActionIndicator { Classes = { "RoundIndicator" }, IsOn = true },
                                new PieSegment { OuterRadius = 50, InnerRadius = 30, StartAngle = 0, EndAngle = 90, Background = Brushes.SteelBlue }
                            }
                        },
                        new StackPanel { Spacing = 10, Width = 420, Children = { grid, openPopup, popupTarget } }
                    }
                }
            };
        }
    }

    public record Person(string Name, string City);

    public static class Program
    {
        /// <summary>
        /// `StartWithClassicDesktopLifetime` gives the lifetime that
        /// `OnFrameworkInitializationCompleted` tests for, so the window is created.
        /// </summary>
        [STAThread]
        public static void Main(string[] args) =>
            AppBuilder.Configure<App>().UsePlatformDetect().StartWithClassicDesktopLifetime(args);
    }
}
