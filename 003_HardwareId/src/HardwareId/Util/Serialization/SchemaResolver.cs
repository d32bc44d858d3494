/*
 * Resolves a schema name to the first definition that binds to an optional target type. Resolve
 * loads a SchemaDocument through a nested provider. That provider asks the resolver's Provider
 * first, then raises SourceRequired or FormatRequired so handlers can supply what is missing.
 * Resolve then picks a format, checks it against the document's requirements and tries each
 * filtered entry in turn. Format and Settings persist between calls, so the first resolution's
 * chosen format carries into later ones.
 */
using System;
using System.Collections.Generic;

namespace HardwareId.Util.Serialization
{
    internal sealed class SchemaResolver : ISchemaResolver, ISchemaResolverEvents
    {
        public event EventHandler<SourceRequiredEventArgs> SourceRequired;

        /// <summary>
        /// Copying the delegate to a local first means an unsubscribe between the null check and
        /// the call cannot cause a null invocation.
        /// </summary>
        protected void OnSourceRequired(SourceRequiredEventArgs args)
        {
            var eventHandler = SourceRequired;
            if (eventHandler != null)
                eventHandler(this, args);
        }

        internal void RaiseSourceRequired(SourceRequiredEventArgs args)
        {
            OnSourceRequired(args);
        }

        public event EventHandler<FormatRequiredEventArgs> FormatRequired;

        protected void OnFormatRequired(FormatRequiredEventArgs args)
        {
            var eventHandler = FormatRequired;
            if (eventHandler != null)
                eventHandler(this, args);
        }

        internal void RaiseFormatRequired(FormatRequiredEventArgs args)
        {
            OnFormatRequired(args);
        }

        ISchemaProvider provider;

        public ISchemaProvider Provider
        {
            get { return provider; }
            set { provider = value; }
        }

        SchemaFormat format;

        public SchemaFormat Format
        {
            get { return format; }
            set { format = value; }
        }

        SchemaSettings settings;

        public SchemaSettings Settings
        {
            get
            {
                // Read lazily. Assigning null makes the next read fall back to the default
                // settings again.
                if (settings == null) settings = SchemaDefaults.Instance.Settings;
                return settings;
            }
            set { settings = value; }
        }

        public SchemaDefinition Resolve(string name, Type targetType = null, Object context = null)
        {
            if (name == null)
                throw new ArgumentNullException("name");

            var document = new SchemaDocument(
                new EventSchemaProvider(this, targetType, context));
            document.Load(name);

            var resolvedFormat = Format;

            // Format selection runs only while Format is null. After the first successful pick,
            // later calls reuse it whatever their target type.
            if (resolvedFormat == null)
            {
                var typeFormat = SchemaFormats.ForType(targetType);
                if (typeFormat == null)
                {
                    resolvedFormat = document.DeclaredFormat;
                }
                else
                {
                    resolvedFormat = typeFormat;
                    // If the document's declared format is configurable, it wins over the type's
                    // format but takes that format's options. If the type has format T and the
                    // document declares configurable D, the result is D with T's Options.
                    var configurable = document.DeclaredFormat as ConfigurableSchemaFormat;
                    if (configurable != null)
                    {
                        configurable.Options = typeFormat.Options;
                        resolvedFormat = document.DeclaredFormat;
                    }
                }

                // This is reached only when neither the target type nor the document yields a
                // format.
                if (resolvedFormat == null)
                    throw SchemaErrors.FormatNotFound.ToException(null);

                Format = resolvedFormat;
            }

            SchemaFormats.EnsureRegistered(resolvedFormat);

            // An explicitly set or cached Format still has to satisfy the version and features
            // this particular document requires.
            if (!resolvedFormat.IsCompatible(document.RequiredVersion, document.RequiredFeatures))
            {
                throw SchemaErrors.FormatNotSupported.ToException(null);
            }

            var currentSettings = Settings;
            var failures = new List<BindResult>();

            // Entries are tried in the order the filter yields them. The first successful bind
            // returns at once, so later entries are never bound.
            foreach (SchemaDefinition definition in SchemaEntryFilter.Select(document.Entries, targetType))
            {
                var result = SchemaFormats.TryBind(definition, currentSettings, targetType, context);
                if (result.Succeeded())
                    return definition;
                failures.Add(result);
            }

            // Process results
            if (failures.Count == 1)
                throw failures[0].ToException(null);

            // A single failure is rethrown as its own exception, and several are wrapped into one
            // aggregate. No failures at all means the filter yielded no entries.
            if (failures.Count > 1)
                throw SchemaFormats.CreateAggregateException(failures);

            throw SchemaErrors.NoMatchingEntry.ToException(null);
        }

        private sealed class EventSchemaProvider : SchemaProviderBase
        {
            SchemaResolver owner;
            Type targetType;
            Object context;

            /// <summary>
            /// Keeps the target type and context, although the two lookups below use only the
            /// owner.
            /// </summary>
            public EventSchemaProvider(SchemaResolver owner, Type targetType, Object context)
            {
                if (owner == null)
                    throw new ArgumentNullException("owner");

                this.owner = owner;
                this.targetType = targetType;
                this.context = context;
            }

            public override SchemaSource GetSource(string name)
            {
                // A missing Provider, or one that returns null, falls through to the event. If no
                // handler sets Source, the result is null.
                SchemaSource source = null;
                var ownerProvider = owner.Provider;
                if (ownerProvider != null)
                    source = ownerProvider.GetSource(name);

                if (source == null)
                {
                    var args = new SourceRequiredEventArgs(name);
                    owner.RaiseSourceRequired(args);
                    source = args.Source;
                }

                return source;
            }

            public override SchemaFormat LoadFormat(string name)
            {
                // Mirrors GetSource. The event is raised only when the Provider is absent or
                // returns null.
                SchemaFormat loadedFormat = null;
                var ownerProvider = owner.Provider;
                if (ownerProvider != null)
                    loadedFormat = ownerProvider.GetFormat(name);

                if (loadedFormat == null)
                {
                    var args = new FormatRequiredEventArgs(name);
                    owner.RaiseFormatRequired(args);
                    loadedFormat = args.Format;
                }

                return loadedFormat;
            }
        }
    }
}
