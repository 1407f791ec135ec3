using System.Collections.Generic;
using Avalonia.Markup.Xaml.XamlIl.Runtime;

namespace CompiledAvaloniaXaml
{
    public partial class CompiledStyles
    {
        /// <summary>
        /// The XML namespaces that the type names of binding paths are resolved in: no prefix is
        /// Avalonia's controls (TemplatedControl in $parent[TemplatedControl;1]), np is this
        /// library's controls.
        /// </summary>
        private class ServiceSingletons : IAvaloniaXamlIlXmlNamespaceInfoProvider
        {
            public static ServiceSingletons Singleton { get; } = new ServiceSingletons();

            public IReadOnlyDictionary<string, IReadOnlyList<AvaloniaXamlIlXmlNamespaceInfo>> XmlNamespaces { get; } =
                new Dictionary<string, IReadOnlyList<AvaloniaXamlIlXmlNamespaceInfo>>
                {
                    [""] = new[]
                    {
                        new AvaloniaXamlIlXmlNamespaceInfo { ClrNamespace = "Avalonia.Controls", ClrAssemblyName = "Avalonia.Controls" },
                        new AvaloniaXamlIlXmlNamespaceInfo { ClrNamespace = "Avalonia.Controls.Primitives", ClrAssemblyName = "Avalonia.Controls" }
                    },
                    ["np"] = new[]
                    {
                        new AvaloniaXamlIlXmlNamespaceInfo { ClrNamespace = "NP.Ava.Visuals.Controls", ClrAssemblyName = "NP.Ava.Visuals" }
                    }
                };
        }
    }
}
