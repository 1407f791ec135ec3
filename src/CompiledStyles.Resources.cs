using System;
using System.Linq;
using Avalonia.Controls;
using Avalonia.Data.Converters;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using NP.Ava.Visuals.Converters;

namespace CompiledAvaloniaXaml
{
    public partial class CompiledStyles
    {
        /// <summary>
        /// The brushes and converters that the theme styles and templates look up by key.
        /// </summary>
        private static ResourceDictionary CreateBrushesAndConverters(IServiceProvider serviceProvider)
        {
            ResourceDictionary colors = CreateDefaultColors(serviceProvider);
            IBrush ColorBrush(string colorKey) => new ImmutableSolidColorBrush((Color)colors[colorKey]);
            IBrush accentBrush = new ImmutableSolidColorBrush(0xFF5B9BD5);

            return new ResourceDictionary
            {
                ["PrimaryForegroundBrush"] = ColorBrush("PrimaryForegroundColor"),
                ["SecondaryForegroundBrush"] = ColorBrush("SecondaryForegroundColor"),
                ["ControlBackground"] = ColorBrush("SectionBgColor"),
                ["ControlBorderBrush"] = ColorBrush("SectionBorderColor"),
                ["WindowBackgroundBrush"] = ColorBrush("WindowBgColor"),
                ["AccentBrush"] = accentBrush,
                ["SectionBackgroundBrush"] = ColorBrush("SectionBgColor"),
                ["SectionBorderBrush"] = ColorBrush("SectionBorderColor"),
                ["MostProminentBrush"] = ColorBrush("PrimaryForegroundColor"),
                ["MostProminentInvertedBrush"] = ColorBrush("WindowBgColor"),

                // A disabled control is dimmed.
                ["IsEnabledOpacityConverter"] = OpacityConverter(1, 0.5),

                // The opacities of the overlay that shades a control under the pointer and, more,
                // while pressed; TheOpacityConverter adds them up (a control without IsPressed
                // gives the text "0.05" in its place).
                ["PointerOverOpacityConverter"] = OpacityConverter(0.2, 0),
                ["IsPressedOpacityConverter"] = OpacityConverter(0.3, 0),
                ["TheOpacityConverter"] = SumConverter.Instance,

                // A focused control's border takes the focus brush, any other keeps its BorderBrush.
                ["FocusedBorderBrushConverter"] = new FuncValueConverter<bool, IBrush>(isFocused => isFocused ? accentBrush : null),
                ["BorderBrushConverter"] = new FuncMultiValueConverter<IBrush, IBrush>(brushes => brushes.LastOrDefault(brush => brush != null))
            };
        }
    }
}
