using Avalonia.Controls;
using Avalonia.Data.Converters;

namespace NP.Ava.Visuals.Converters
{
    /// <summary>
    /// A number of pixels to a grid length of that many pixels.
    /// </summary>
    public class ToGridLengthConverter : FuncValueConverter<double, GridLength>
    {
        public static ToGridLengthConverter Instance { get; } = new ToGridLengthConverter();

        public ToGridLengthConverter() : base(pixels => new GridLength(pixels))
        {
        }
    }
}
