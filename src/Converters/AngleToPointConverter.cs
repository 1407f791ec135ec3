using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Avalonia;
using Avalonia.Data.Converters;

namespace NP.Ava.Visuals.Converters
{
    /// <summary>
    /// The point at an angle (degrees, clockwise from the x axis) on a circle around (0,0). The
    /// values are (angle, radius), or (startAngle, radius, endAngle, fraction) for the angle that
    /// lies the fraction of the way from startAngle to endAngle; the parameter multiplies the
    /// radius. Numbers may come as text (invariant culture).
    /// </summary>
    public class AngleToPointConverter : IMultiValueConverter
    {
        public static AngleToPointConverter TheInstance { get; } = new AngleToPointConverter();

        public object Convert(IList<object> values, Type targetType, object parameter, CultureInfo culture)
        {
            double?[] numbers = values.Select(SumConverter.ToNumber).ToArray();

            if (numbers.Any(number => number == null))
            {
                return AvaloniaProperty.UnsetValue;
            }

            double angle = numbers.Length < 4 ? numbers[0].Value : numbers[0].Value + (numbers[2].Value - numbers[0].Value) * numbers[3].Value;
            double radius = numbers[1].Value * (SumConverter.ToNumber(parameter) ?? 1);
            double radians = angle * Math.PI / 180;

            return new Point(radius * Math.Cos(radians), radius * Math.Sin(radians));
        }
    }
}
