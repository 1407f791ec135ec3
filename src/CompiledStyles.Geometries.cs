/*
 * Fills an Avalonia resource dictionary with named icon and border entries whose values are built
 * lazily, on first lookup, rather than when the dictionary is loaded. Create makes an empty
 * ResourceDictionary and hands it to Populate, which sets up one XamlIl context tied to the
 * service provider and the Geometries.axaml resource URI. Every entry that Populate registers is
 * given that same context, so the context stays reachable through the stored factories after
 * Populate returns. Populate ends by completing the context's name scope. It can also be called
 * directly to fill a dictionary the caller already holds.
 */
namespace CompiledAvaloniaXaml
{
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    public partial class CompiledStyles
    {
        /// <summary>
        /// Adds entries to __rootInstance without clearing it first. The service provider is
        /// captured by the context that every deferred builder later receives.
        /// </summary>
        static public void Populate(global::System.IServiceProvider @__avalonia_service_provider_temp, global::Avalonia.Controls.ResourceDictionary __rootInstance)
        {
            // The object array passes the ServiceSingletons singleton as the context's
            // parent-service list, and the URI string is recorded in the context as the source of
            // these resources.
            var __xamlIlContext = new global::XamlIlContext.Context<global::Avalonia.Controls.ResourceDictionary>(@__avalonia_service_provider_temp, new object[] { global::CompiledAvaloniaXaml.CompiledStyles.ServiceSingletons.Singleton }, @"avares://NP.Ava.Visuals/Themes/Geometries.axaml");
            // Both root fields point at the dictionary being filled, so a builder that asks the
            // context for either the root object or the intermediate root gets this same
            // dictionary.
            __xamlIlContext.RootObject = __rootInstance;
            __xamlIlContext.IntermediateRoot = __rootInstance;
            // Typed local alias for the root, used by the styled-element check at the end.
            global::Avalonia.Controls.ResourceDictionary __XamlIlRoot = __rootInstance;
            // AddDeferred stores only a factory under the key. The matching Closure's Build runs,
            // with the shared context, when the key is first looked up, so an entry that is never
            // requested is never built. DeferredTransformationFactoryV2<object> adapts Build into
            // the factory form the dictionary accepts.
            __rootInstance.AddDeferred(@"MinimizeIcon",
            global::Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<object>(global::CompiledAvaloniaXaml.CompiledStyles.MinimizeIconClosure.Build, __xamlIlContext));
            __rootInstance.AddDeferred(@"MaximizeIcon",
            global::Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<object>(global::CompiledAvaloniaXaml.CompiledStyles.MaximizeIconClosure.Build, __xamlIlContext));
            __rootInstance.AddDeferred(@"ArrowLeftIcon",
            global::Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<object>(global::CompiledAvaloniaXaml.CompiledStyles.ArrowLeftIconClosure.Build, __xamlIlContext));
            __rootInstance.AddDeferred(@"ArrowUpIcon",
            global::Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<object>(global::CompiledAvaloniaXaml.CompiledStyles.ArrowUpIconClosure.Build, __xamlIlContext));
            __rootInstance.AddDeferred(@"ArrowRightIcon",
            global::Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<object>(global::CompiledAvaloniaXaml.CompiledStyles.ArrowRightIconClosure.Build, __xamlIlContext));
            __rootInstance.AddDeferred(@"ArrowDownIcon",
            global::Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<object>(global::CompiledAvaloniaXaml.CompiledStyles.ArrowDownIconClosure.Build, __xamlIlContext));
            // The Empty* keys are separate entries with their own Build methods, not values
            // derived from the arrow entries above.
            __rootInstance.AddDeferred(@"EmptyArrowLeftIcon",
            global::Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<object>(global::CompiledAvaloniaXaml.CompiledStyles.EmptyArrowLeftIconClosure.Build, __xamlIlContext));
            __rootInstance.AddDeferred(@"EmptyArrowUpIcon",
            global::Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<object>(global::CompiledAvaloniaXaml.CompiledStyles.EmptyArrowUpIconClosure.Build, __xamlIlContext));
            __rootInstance.AddDeferred(@"EmptyArrowRightIcon",
            global::Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<object>(global::CompiledAvaloniaXaml.CompiledStyles.EmptyArrowRightIconClosure.Build, __xamlIlContext));
            __rootInstance.AddDeferred(@"EmptyArrowDownIcon",
            global::Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<object>(global::CompiledAvaloniaXaml.CompiledStyles.EmptyArrowDownIconClosure.Build, __xamlIlContext));
            __rootInstance.AddDeferred(@"RestoreIcon",
            global::Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<object>(global::CompiledAvaloniaXaml.CompiledStyles.RestoreIconClosure.Build, __xamlIlContext));
            __rootInstance.AddDeferred(@"CloseIcon",
            global::Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<object>(global::CompiledAvaloniaXaml.CompiledStyles.CloseIconClosure.Build, __xamlIlContext));
            __rootInstance.AddDeferred(@"Pencil",
            global::Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<object>(global::CompiledAvaloniaXaml.CompiledStyles.PencilClosure.Build, __xamlIlContext));
            // The four Border* keys follow the same deferred pattern, each with its own builder.
            __rootInstance.AddDeferred(@"BorderTop",
            global::Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<object>(global::CompiledAvaloniaXaml.CompiledStyles.BorderTopClosure.Build, __xamlIlContext));
            __rootInstance.AddDeferred(@"BorderBottom",
            global::Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<object>(global::CompiledAvaloniaXaml.CompiledStyles.BorderBottomClosure.Build, __xamlIlContext));
            __rootInstance.AddDeferred(@"BorderLeft",
            global::Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<object>(global::CompiledAvaloniaXaml.CompiledStyles.BorderLeftClosure.Build, __xamlIlContext));
            __rootInstance.AddDeferred(@"BorderRight",
            global::Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<object>(global::CompiledAvaloniaXaml.CompiledStyles.BorderRightClosure.Build, __xamlIlContext));
            __rootInstance.AddDeferred(@"LockClosed",
            global::Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<object>(global::CompiledAvaloniaXaml.CompiledStyles.LockClosedClosure.Build, __xamlIlContext));
            __rootInstance.AddDeferred(@"LockOpen",
            global::Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<object>(global::CompiledAvaloniaXaml.CompiledStyles.LockOpenClosure.Build, __xamlIlContext));
            __rootInstance.AddDeferred(@"Anchor",
            global::Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<object>(global::CompiledAvaloniaXaml.CompiledStyles.AnchorClosure.Build, __xamlIlContext));
            __rootInstance.AddDeferred(@"Plus",
            global::Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<object>(global::CompiledAvaloniaXaml.CompiledStyles.PlusClosure.Build, __xamlIlContext));
            // Order of registration carries no meaning for consumers, because lookup is by key.
            __rootInstance.AddDeferred(@"CheckMark",
            global::Avalonia.Markup.Xaml.XamlIl.Runtime.XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<object>(global::CompiledAvaloniaXaml.CompiledStyles.CheckMarkClosure.Build, __xamlIlContext));
            // The name scope is attached to the root only when the root is also a StyledElement.
            // Otherwise the scope is held only by the context.
            if ((object)__XamlIlRoot is global::Avalonia.StyledElement ___styled_element___rootInstance)
            {
                global::Avalonia.Controls.NameScope.SetNameScope(___styled_element___rootInstance, __xamlIlContext.AvaloniaNameScope);
            }
            // Completing the scope marks that no more names will be registered in it. This runs
            // whether or not the scope was attached above.
            __xamlIlContext.AvaloniaNameScope.Complete();
            return;
        }
        /// <summary>
        /// Creates and fills a new dictionary. Because the dictionary starts empty, it ends up
        /// holding exactly the keys Populate registers, with none of their values built yet.
        /// </summary>
        static public global::Avalonia.Controls.ResourceDictionary Create(global::System.IServiceProvider @__avalonia_service_provider_temp)
        {
            var __rootInstance = new global::Avalonia.Controls.ResourceDictionary();
            // Population must come before the return, so that callers never see a half-filled
            // dictionary from this path.
            Populate(@__avalonia_service_provider_temp, __rootInstance);
            return __rootInstance;
        }
    }
}
