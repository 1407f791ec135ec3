using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Avalonia.Markup.Xaml.XamlIl.Runtime;

namespace XamlIlContext
{
    /// <summary>
    /// The service provider that one style set or dictionary is built through: markup extensions,
    /// type converters and deferred templates read the root, the parents pushed so far, the target
    /// of the value being provided and the base URI from it. Anything else goes to the parent
    /// provider.
    /// </summary>
    internal class Context<TTarget> : IServiceProvider, ITypeDescriptorContext, IUriContext, IRootObjectProvider,
        IAvaloniaXamlIlParentStackProvider, IProvideValueTarget
    {
        private readonly IServiceProvider _parentProvider;
        private readonly object[] _staticProviders;
        private readonly IServiceProvider _innerProvider;
        private readonly List<object> _parents = new List<object>();

        public Context(IServiceProvider parentProvider, object[] staticProviders, string baseUri)
        {
            _parentProvider = parentProvider;
            _staticProviders = staticProviders;
            BaseUri = baseUri == null ? null : new Uri(baseUri);
            AvaloniaNameScope = parentProvider?.GetService(typeof(INameScope)) as INameScope ?? new NameScope();
            _innerProvider = XamlIlRuntimeHelpers.CreateInnerServiceProviderV1(this);
        }

        public TTarget RootObject { get; set; }

        public object IntermediateRoot { get; set; }

        /// <summary>
        /// The property the value being provided is for; null between two provided values.
        /// </summary>
        public object ProvideTargetProperty { get; set; }

        public INameScope AvaloniaNameScope { get; }

        public Uri BaseUri { get; set; }

        object IRootObjectProvider.RootObject =>
            (object)RootObject ?? (_parentProvider?.GetService(typeof(IRootObjectProvider)) as IRootObjectProvider)?.RootObject;

        object IRootObjectProvider.IntermediateRootObject => IntermediateRoot;

        object IProvideValueTarget.TargetObject => _parents.LastOrDefault();

        object IProvideValueTarget.TargetProperty => ProvideTargetProperty;

        /// <summary>
        /// The pushed parents, newest first, then the parent provider's.
        /// </summary>
        public IEnumerable<object> Parents =>
            Enumerable.Reverse(_parents.ToArray()).Concat(
                (_parentProvider?.GetService(typeof(IAvaloniaXamlIlParentStackProvider)) as IAvaloniaXamlIlParentStackProvider)?.Parents
                ?? Enumerable.Empty<object>());

        IContainer ITypeDescriptorContext.Container => null;

        object ITypeDescriptorContext.Instance => null;

        PropertyDescriptor ITypeDescriptorContext.PropertyDescriptor => null;

        public void PushParent(object parent) => _parents.Add(parent);

        public void PopParent() => _parents.RemoveAt(_parents.Count - 1);

        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(INameScope))
            {
                return AvaloniaNameScope;
            }

            if (serviceType.IsInstanceOfType(this))
            {
                return this;
            }

            return _innerProvider.GetService(serviceType)
                ?? _staticProviders?.FirstOrDefault(serviceType.IsInstanceOfType)
                ?? _parentProvider?.GetService(serviceType);
        }

        bool ITypeDescriptorContext.OnComponentChanging() => false;

        void ITypeDescriptorContext.OnComponentChanged()
        {
        }
    }
}
