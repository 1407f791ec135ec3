using Avalonia.Data.Converters;

namespace NP.Ava.Visuals.Converters
{
    /// <summary>
    /// A number to that number times the factor.
    /// </summary>
    public class FactorConverter : FuncValueConverter<double, double>
    {
        /// <summary>A number to twice it.</summary>
        public static FactorConverter TheDoubleConverter { get; } = new FactorConverter(2);

        public FactorConverter(double factor) : base(value => value * factor)
        {
        }
    }
}
