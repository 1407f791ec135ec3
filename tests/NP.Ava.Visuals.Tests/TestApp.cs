/*
 * Sets up the headless Avalonia application that every test in the assembly runs under, registered
 * through the assembly attribute. `BuildAvaloniaApp` configures Skia with real drawing and the
 * Inter font. `Initialize` adds the Fluent and DataGrid styles first, merges the geometry and
 * default-colour dictionaries into the application resources, then appends the compiled style
 * sets. Later styles take precedence over earlier ones for equal selectors, so the custom styles
 * override Fluent.
 */
using System;
using Avalonia;
using Avalonia.Headless;
using Avalonia.Markup.Xaml.Styling;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Media;
using Avalonia.Styling;
using Avalonia.Themes.Fluent;
using CompiledAvaloniaXaml;

[assembly: AvaloniaTestApplication(typeof(NP.Ava.Visuals.Tests.TestApp))]

namespace NP.Ava.Visuals.Tests
{
    /// <summary>
    /// A headless application that loads the style sets as the README tells a host to.
    /// </summary>
    public class TestApp : Application
    {
        /// <summary>
        /// With `UseHeadlessDrawing` off, Skia measures text with the real Inter font, so the text
        /// and icon bounds the layout tests compare have real sizes.
        /// </summary>
        public static AppBuilder BuildAvaloniaApp() =>
            AppBuilder.Configure<TestApp>()
                .UseSkia()
                .WithInterFont()
                .With(new FontManagerOptions { DefaultFamilyName = "fonts:Inter#Inter" })
                .UseHeadless(new AvaloniaHeadlessPlatformOptions { UseHeadlessDrawing = false });

        public override void Initialize()
        {
            Styles.Add(new FluentTheme());
            // The base URI only gives the include a context; the DataGrid source is itself an
            // absolute `avares` URI.
            Styles.Add(new StyleInclude(new Uri("avares://NP.Ava.Visuals.Tests")) { Source = new Uri("avares://Avalonia.Controls.DataGrid/Themes/Fluent.xaml") });

            // Merged here, the geometries and colours resolve as application resources for every
            // window the tests open.
            Resources.MergedDictionaries.Add(CompiledStyles.Create(XamlIlRuntimeHelpers.CreateRootServiceProviderV2()));
            Resources.MergedDictionaries.Add(CompiledStyles.CreateDefaultColors(XamlIlRuntimeHelpers.CreateRootServiceProviderV2()));

            var themeStyles = new Styles();
            // `PopulateThemeStyles` fills a Styles instance it is given rather than returning one,
            // so the instance is created first and added once it is filled.
            CompiledStyles.PopulateThemeStyles(XamlIlRuntimeHelpers.CreateRootServiceProviderV2(), themeStyles);
            Styles.Add(themeStyles);
            Styles.Add(CompiledStyles.CreateButtonStyles(XamlIlRuntimeHelpers.CreateRootServiceProviderV2()));
            Styles.Add(CompiledStyles.CreateCustomWindowStyles(XamlIlRuntimeHelpers.CreateRootServiceProviderV2()));
            Styles.Add(CompiledStyles.CreateOverlayingPopupStyles(XamlIlRuntimeHelpers.CreateRootServiceProviderV2()));
            Styles.Add(CompiledStyles.BuildPieSegmentStyles(XamlIlRuntimeHelpers.CreateRootServiceProviderV2()));
            Styles.Add(CompiledStyles.BuildTextStyles(XamlIlRuntimeHelpers.CreateRootServiceProviderV2()));
        }
    }
}
