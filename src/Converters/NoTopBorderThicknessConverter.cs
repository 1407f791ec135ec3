/*
 * Copies a thickness with its top set to 0 and the other three sides kept, so (1,2,3,4) becomes
 * (1,0,3,4).
 */
using Avalonia;
using Avalonia.Data.Converters;

namespace NP.Ava.Visuals.Converters
{
    /// <summary>
    /// A thickness without its top.
    /// </summary>
    public class NoTopBorderThicknessConverter : FuncValueConverter<Thickness, Thickness>
    {
        public static NoTopBorderThicknessConverter Instance { get; } = new NoTopBorderThicknessConverter();

        public NoTopBorderThicknessConverter() : base(thickness => new Thickness(thickness.Left, 0, thickness.Right, thickness.Bottom))
        {
        }
    }
}
