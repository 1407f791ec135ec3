using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Avalonia.Data.Converters;

namespace NP.Ava.Visuals.Converters
{
    /// <summary>
    /// The sum of its numeric inputs; numbers may come as text (invariant culture), other inputs
    /// count nothing.
    /// </summary>
    public class SumConverter : IMultiValueConverter
    {
        public static SumConverter Instance { get; } = new SumConverter();

        public object Convert(IList<object> values, Type targetType, object parameter, CultureInfo culture) =>
            values.Sum(value => ToNumber(value) ?? 0);

        /// <summary>
        /// A number, or a text that holds one, as a double; anything else is null.
        /// </summary>
        internal static double? ToNumber(object value) =>
            double.TryParse(System.Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out double number)
                ? number
                : null;
    }
}
