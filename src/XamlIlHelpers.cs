using System.Reflection;
using Avalonia.Data;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Styling;

namespace CompiledAvaloniaXaml
{
    /// <summary>
    /// The properties that the compiled styles provide values for; a markup extension reads the
    /// type it has to produce from them.
    /// </summary>
    internal static class XamlIlHelpers
    {
        /// <summary>Setter.Value</summary>
        public static PropertyInfo SetterValueProperty() => typeof(Setter).GetProperty(nameof(Setter.Value));

        /// <summary>The binding's Converter</summary>
        public static PropertyInfo BindingConverterProperty() => typeof(ReflectionBindingExtension).GetProperty(nameof(ReflectionBindingExtension.Converter));

        /// <summary>The binding's RelativeSource</summary>
        public static PropertyInfo BindingRelativeSourceProperty() => typeof(ReflectionBindingExtension).GetProperty(nameof(ReflectionBindingExtension.RelativeSource));

        /// <summary>MultiBinding.Bindings</summary>
        public static PropertyInfo MultiBindingBindingsProperty() => typeof(MultiBinding).GetProperty(nameof(MultiBinding.Bindings));
    }
}
