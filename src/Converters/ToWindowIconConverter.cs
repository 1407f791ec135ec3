using Avalonia.Controls;
using Avalonia.Data.Converters;
using Avalonia.Media.Imaging;

namespace NP.Ava.Visuals.Converters
{
    /// <summary>
    /// A bitmap to a window icon.
    /// </summary>
    public class ToWindowIconConverter : FuncValueConverter<Bitmap, WindowIcon>
    {
        public static ToWindowIconConverter Instance { get; } = new ToWindowIconConverter();

        /// <summary>
        /// A null bitmap gives null without reaching the WindowIcon constructor, so an unset image
        /// binding yields no icon.
        /// </summary>
        public ToWindowIconConverter() : base(bitmap => bitmap == null ? null : new WindowIcon(bitmap))
        {
        }
    }
}
