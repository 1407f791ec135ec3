using Avalonia;
using Avalonia.Data.Converters;

namespace NP.Ava.Visuals.Converters
{
    /// <summary>
    /// A radius to a margin that shifts by it from the top left corner, so that a figure centered on (0,0) lies in the box.
    /// </summary>
    public class ShiftFromTopLeftMarginConverter : FuncValueConverter<double, Thickness>
    {
        public static ShiftFromTopLeftMarginConverter TheInstance { get; } = new ShiftFromTopLeftMarginConverter();

        public ShiftFromTopLeftMarginConverter() : base(radius => new Thickness(radius, radius, 0, 0))
        {
        }
    }
}
