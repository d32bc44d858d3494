/*
 * Resolves an alias string to a ResolvedEntry. The alias is parsed through a nested definition
 * source that asks the configured IDefinitionSource first and falls back to the DefinitionResolve
 * or ProviderResolve events. Resolve chooses a provider, stores it in Provider, checks that it
 * supports the alias, then validates lookup candidates against the validation policy and returns
 * the first one that passes. Event subscriptions use lock-free compare-and-swap loops instead of
 * locks.
 */
using System;
using System.Collections.Generic;
using System.Threading;

internal sealed class AliasResolver : IAliasResolver, IResolverConfiguration
{
	private IDefinitionSource definitionSource;

	private Provider provider;

	private ValidationPolicy validationPolicy;

	private EventHandler<DefinitionResolveEventArgs> definitionResolve;

	private EventHandler<ProviderResolveEventArgs> providerResolve;

	public event EventHandler<DefinitionResolveEventArgs> DefinitionResolve
	{
		add
		{
			// Snapshot the current delegate, build the combined one, and store it only if the
			// field still holds the snapshot; otherwise retry, so concurrent subscribers are not
			// lost.
			EventHandler<DefinitionResolveEventArgs> eventHandler = definitionResolve;
			EventHandler<DefinitionResolveEventArgs> eventHandler2;
			do
			{
				eventHandler2 = eventHandler;
				eventHandler = Interlocked.CompareExchange(ref definitionResolve, (EventHandler<DefinitionResolveEventArgs>)Delegate.Combine(eventHandler2, value), eventHandler2);
			}
			while (eventHandler != eventHandler2);
		}
		remove
		{
			// Same compare-and-swap retry as add, using Delegate.Remove.
			EventHandler<DefinitionResolveEventArgs> eventHandler = definitionResolve;
			EventHandler<DefinitionResolveEventArgs> eventHandler2;
			do
			{
				eventHandler2 = eventHandler;
				eventHandler = Interlocked.CompareExchange(ref definitionResolve, (EventHandler<DefinitionResolveEventArgs>)Delegate.Remove(eventHandler2, value), eventHandler2);
			}
			while (eventHandler != eventHandler2);
		}
	}

	protected void OnDefinitionResolve(DefinitionResolveEventArgs args)
	{
		// Copying to a local means an unsubscribe between the null check and the call cannot lead
		// to invoking null.
		EventHandler<DefinitionResolveEventArgs> eventHandler = definitionResolve;
		if (eventHandler != null)
		{
			eventHandler(this, args);
		}
	}

	internal void RaiseDefinitionResolve(DefinitionResolveEventArgs args)
	{
		OnDefinitionResolve(args);
	}

	public event EventHandler<ProviderResolveEventArgs> ProviderResolve
	{
		add
		{
			// Same lock-free subscription loop as DefinitionResolve.
			EventHandler<ProviderResolveEventArgs> eventHandler = providerResolve;
			EventHandler<ProviderResolveEventArgs> eventHandler2;
			do
			{
				eventHandler2 = eventHandler;
				eventHandler = Interlocked.CompareExchange(ref providerResolve, (EventHandler<ProviderResolveEventArgs>)Delegate.Combine(eventHandler2, value), eventHandler2);
			}
			while (eventHandler != eventHandler2);
		}
		remove
		{
			EventHandler<ProviderResolveEventArgs> eventHandler = providerResolve;
			EventHandler<ProviderResolveEventArgs> eventHandler2;
			do
			{
				eventHandler2 = eventHandler;
				eventHandler = Interlocked.CompareExchange(ref providerResolve, (EventHandler<ProviderResolveEventArgs>)Delegate.Remove(eventHandler2, value), eventHandler2);
			}
			while (eventHandler != eventHandler2);
		}
	}

	protected void OnProviderResolve(ProviderResolveEventArgs args)
	{
		// Local copy guards against a concurrent unsubscribe, as in OnDefinitionResolve.
		EventHandler<ProviderResolveEventArgs> eventHandler = providerResolve;
		if (eventHandler != null)
		{
			eventHandler(this, args);
		}
	}

	internal void RaiseProviderResolve(ProviderResolveEventArgs args)
	{
		OnProviderResolve(args);
	}

	public IDefinitionSource DefinitionSource
	{
		get
		{
			return definitionSource;
		}
		set
		{
			definitionSource = value;
		}
	}

	public Provider Provider
	{
		get
		{
			return provider;
		}
		set
		{
			provider = value;
		}
	}

	public ValidationPolicy ValidationPolicy
	{
		get
		{
			// Falls back lazily to the shared default policy; assigning null makes the next read
			// pick up the default again.
			if (validationPolicy == null)
			{
				validationPolicy = ResolverDefaults.Instance.DefaultPolicy;
			}
			return validationPolicy;
		}
		set
		{
			validationPolicy = value;
		}
	}

	public ResolvedEntry Resolve(string aliasName, Type targetType = null, object state = null)
	{
		if (aliasName == null)
		{
			throw new ArgumentNullException("aliasName");
		}
		// Names inside the alias are resolved through this resolver's DefinitionSource and events,
		// with targetType and state bound for that lookup.
		AliasName alias = new AliasName(new ResolverDefinitionSource(this, targetType, state));
		alias.Parse(aliasName);
		Provider selectedProvider = Provider;
		if (selectedProvider == null)
		{
			// Provider selection runs only when none is set: the default for targetType, else the
			// alias's own provider.
			DefaultProvider defaultProvider = ResolverHelper.GetDefaultProvider(targetType);
			if (defaultProvider == null)
			{
				selectedProvider = alias.Provider;
			}
			else
			{
				selectedProvider = defaultProvider;
				// A configurable alias provider takes the default provider's settings and is used
				// in place of the default.
				if (alias.Provider is ConfigurableProvider)
				{
					((ConfigurableProvider)alias.Provider).Settings = defaultProvider.Settings;
					selectedProvider = alias.Provider;
				}
			}
			if (selectedProvider == null)
			{
				throw ValidationErrors.NoProvider.ToException(null);
			}
			// The chosen provider is stored, so later calls skip selection even when they pass a
			// different targetType.
			Provider = selectedProvider;
		}
		ResolverHelper.EnsureProvider(selectedProvider);
		if (!selectedProvider.Supports(alias.Qualifier, alias.Kind))
		{
			throw ValidationErrors.UnsupportedAlias.ToException(null);
		}
		ValidationPolicy policy = ValidationPolicy;
		List<ValidationResult> list = new List<ValidationResult>();
		// Candidates are tried in order; the first valid one returns at once and each failure is
		// kept for reporting.
		foreach (ResolvedEntry item in CandidateLookup.FindCandidates(alias.Key, targetType))
		{
			ValidationResult result = ResolverHelper.Validate(item, policy, targetType, state);
			if (result.IsValid())
			{
				return item;
			}
			list.Add(result);
		}
		// One failed candidate rethrows its own error, two or more give an aggregate, and no
		// candidates at all give NotFound.
		if (list.Count == 1)
		{
			throw list[0].ToException(null);
		}
		if (list.Count > 1)
		{
			throw ResolverHelper.CreateAggregateException(list);
		}
		throw ValidationErrors.NotFound.ToException(null);
	}

	private sealed class ResolverDefinitionSource : DefinitionSourceBase
	{
		private AliasResolver resolver;

		private Type targetType;

		private object state;

		public ResolverDefinitionSource(AliasResolver resolver, Type targetType, object state)
		{
			if (resolver == null)
			{
				throw new ArgumentNullException("resolver");
			}
			this.resolver = resolver;
			this.state = state;
			this.targetType = targetType;
		}

		/// <summary>
		/// The configured source wins; the event is raised only when it is absent or returns null,
		/// and a handler that sets nothing leaves the result null.
		/// </summary>
		public override Definition ResolveDefinition(string name)
		{
			Definition definition = null;
			IDefinitionSource source = resolver.DefinitionSource;
			if (source != null)
			{
				definition = source.ResolveDefinition(name);
			}
			if (definition == null)
			{
				DefinitionResolveEventArgs args = new DefinitionResolveEventArgs(name);
				resolver.RaiseDefinitionResolve(args);
				definition = args.Definition;
			}
			return definition;
		}

		/// <summary>
		/// Same fallback order as ResolveDefinition: configured source first, then the
		/// ProviderResolve event.
		/// </summary>
		public override Provider ResolveProviderCore(string name)
		{
			Provider provider = null;
			IDefinitionSource source = resolver.DefinitionSource;
			if (source != null)
			{
				provider = source.ResolveProvider(name);
			}
			if (provider == null)
			{
				ProviderResolveEventArgs args = new ProviderResolveEventArgs(name);
				resolver.RaiseProviderResolve(args);
				provider = args.Provider;
			}
			return provider;
		}
	}
}
