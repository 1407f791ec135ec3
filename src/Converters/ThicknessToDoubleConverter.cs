using Avalonia;
using Avalonia.Data.Converters;

namespace NP.Ava.Visuals.Converters
{
    /// <summary>
    /// A thickness to one line width: the mean of its four sides.
    /// </summary>
    public class ThicknessToDoubleConverter : FuncValueConverter<Thickness, double>
    {
        public static ThicknessToDoubleConverter Instance { get; } = new ThicknessToDoubleConverter();

        public ThicknessToDoubleConverter() : base(thickness => (thickness.Left + thickness.Top + thickness.Right + thickness.Bottom) / 4)
        {
        }
    }
}
