/*
 * Keeps an ordered list of hardware components and an optional signature provider, and turns them
 * into a text identifier through HardwareIdWriter and one of two encoders. Parsing works the other
 * way: HardwareIdReader asks the nested resolver for components and providers by name, and the
 * resolver passes each request to the ResolveComponent and ResolveSignatureProvider event
 * handlers. The data and signature fields cache the writer's output. Adding or removing a
 * component clears both fields, so Sign has to run again after any change before a current
 * signature exists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

internal sealed class HardwareId : IHardwareId, IPersistable, ISignable, IFormattableId
{
    /// <summary>
    /// Order is kept. AddComponent replaces an entry that matches by equality or by name instead of
    /// adding a second one.
    /// </summary>
    List<IHardwareComponent> components;
    ISignatureProvider signatureProvider;
    /// <summary>
    /// Initialize sets this to 0. ToString picks CompactEncoder only when it is 1 and
    /// StandardEncoder for any other value.
    /// </summary>
    int encodingKind;
    byte[] key;
    byte[] signature;
    /// <summary>
    /// Cached writer bytes that get signed and verified. Null means GetData must rebuild them from
    /// the components.
    /// </summary>
    byte[] data;
    EventHandler<ComponentResolveEventArgs> resolveComponent;
    EventHandler<SignatureProviderResolveEventArgs> resolveSignatureProvider;

    public int EncodingKind
    {
        get
        {
            return this.encodingKind;
        }
    }

    public HardwareId()
    {
        Initialize((ISignatureProvider)null);
    }

    void Initialize(ISignatureProvider provider)
    {
        this.components = new List<IHardwareComponent>();
        this.encodingKind = 0;
        this.signatureProvider = provider;
        // The key's length is also handed to HardwareIdReader as KeyLength, so parsing expects the
        // same key size that writing uses.
        this.key = KeyDerivation.DeriveKey(HardwareIdOptions.DefaultSeed);
    }

    public ISignatureProvider SignatureProvider
    {
        get
        {
            return this.signatureProvider;
        }
        set
        {
            this.signatureProvider = value;
        }
    }

    /// <summary>
    /// Passes straight to ToString(format), so a null format throws and an empty format gives the
    /// default encoding.
    /// </summary>
    public string Format(string format)
    {
        return ToString(format);
    }

    private void OnResolveComponent(ComponentResolveEventArgs args)
    {
        // Copying the delegate to a local first means a handler removed on another thread between
        // the check and the call cannot cause a null invocation.
        EventHandler<ComponentResolveEventArgs> handler = this.resolveComponent;

        if (handler != (EventHandler<ComponentResolveEventArgs>)null)
        {
            handler((object)this, args);
        }
    }

    internal void RaiseResolveComponent(ComponentResolveEventArgs args)
    {
        this.OnResolveComponent(args);
    }

    private void OnResolveSignatureProvider(SignatureProviderResolveEventArgs args)
    {
        EventHandler<SignatureProviderResolveEventArgs> handler = this.resolveSignatureProvider;

        if (handler != (EventHandler<SignatureProviderResolveEventArgs>)null)
        {
            handler((object)this, args);
        }
    }

    internal void RaiseResolveSignatureProvider(SignatureProviderResolveEventArgs args)
    {
        this.OnResolveSignatureProvider(args);
    }

    public string ToString(string format)
    {
        // Null and empty are handled differently: null is an error, while empty falls back to the
        // parameterless ToString.
        if (format == null)
        {
            throw new ArgumentNullException(StringTable.Get("", 61740));
        }

        if (format == string.Empty)
        {
            return this.ToString();
        }

        IByteEncoder encoder = null;
        byte[] bytes;

        // The comparison ignores case because the input is lowered with ToLowerInvariant. Any
        // format that matches neither table string throws before bytes are built.
        if (format.ToLowerInvariant() == StringTable.Get("", 63624))
        {
            encoder = new StandardEncoder();
        }
        else if (format.ToLowerInvariant() == StringTable.Get("", 58229))
        {
            encoder = new CompactEncoder();
        }
        else
        {
            throw new ArgumentException(StringTable.Get("", 58556));
        }

        // BuildBytes also overwrites the data cache as a side effect.
        bytes = BuildBytes();
        return encoder.Encode(bytes);
    }

    /// <summary>
    /// The default form, chosen by EncodingKind. WriteTo uses this form.
    /// </summary>
    public override string ToString()
    {
        byte[] bytes = this.BuildBytes();

        if (this.EncodingKind == 1)
        {
            return new CompactEncoder().Encode(bytes);
        }

        return new StandardEncoder().Encode(bytes);
    }

    public IEnumerable<IHardwareComponent> GetComponents()
    {
        // Returns the live list, not a copy. Changing components while a caller enumerates it
        // makes the enumeration throw.
        return this.components;
    }

    public void ReadFrom(Stream stream)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(StringTable.Get("", 61204));
        }

        StreamReader reader = new StreamReader(stream);

        try
        {
            this.ReadFrom(reader);
        }
        finally
        {
            // Disposing the StreamReader also closes the stream the caller passed in.
            if (reader != (StreamReader)null)
            {
                reader.Dispose();
            }
        }
    }

    public void ReadFrom(TextReader reader)
    {
        HardwareIdReader parser = default(HardwareIdReader);

        if (reader == null)
        {
            throw new ArgumentNullException(StringTable.Get("", 60253));
        }

        // Reads all remaining text and then follows the same steps as Parse.
        string text = reader.ReadToEnd();
        // The resolver wraps this instance, so handlers attached to this object's events answer
        // the reader's name lookups.
        parser = new HardwareIdReader(new ComponentResolver(this));
        parser.KeyLength = this.key.Length;
        parser.Parse(text);
        // Copying into a new list replaces all earlier components and keeps the reader's
        // collection separate from this object.
        this.components = new List<IHardwareComponent>(parser.Components);

        // A provider that is already set wins. The parsed one is used only when none was set.
        if (this.signatureProvider == null)
        {
            this.signatureProvider = parser.SignatureProvider;
        }

        // Taking data and signature from the parse means a following Verify checks the parsed
        // signature against the parsed bytes without rewriting anything.
        this.data = parser.Data;
        this.signature = parser.Signature;
    }

    public void Parse(string text)
    {
        HardwareIdReader parser = new HardwareIdReader(new ComponentResolver(this));
        parser.KeyLength = this.key.Length;
        parser.Parse(text);
        this.components = new List<IHardwareComponent>(parser.Components);

        if (this.signatureProvider == null)
        {
            this.signatureProvider = parser.SignatureProvider;
        }

        this.data = parser.Data;
        this.signature = parser.Signature;
    }

    public void WriteTo(Stream stream)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(StringTable.Get("", 63353));
        }

        // The writer is flushed but not disposed, so the caller's stream stays open after writing.
        StreamWriter writer = new StreamWriter(stream, Encoding.UTF8);
        this.WriteTo(writer);
        writer.Flush();
    }

    public void WriteTo(TextWriter writer)
    {
        if (writer == null)
        {
            throw new ArgumentNullException(StringTable.Get("", 63632));
        }

        writer.Write(this.ToString());
    }

    public void AddComponent(IHardwareComponent component)
    {
        if (component == null)
        {
            throw new ArgumentNullException(StringTable.Get("", 62283));
        }

        // The position is kept on replacement, so the order of the other components does not
        // change.
        int index = this.IndexOfComponent(component);

        if (index == -1)
        {
            this.components.Add(component);
        }
        else
        {
            this.components[index] = component;
        }

        // The signature is cleared even when an existing entry is only replaced.
        this.ResetSignature();
    }

    public bool RemoveComponent(IHardwareComponent component)
    {
        if (component == null)
        {
            throw new ArgumentNullException(StringTable.Get("", 57815));
        }

        int index = this.IndexOfComponent(component);

        if (index != -1)
        {
            this.components.RemoveAt(index);
            this.ResetSignature();
            return true;
        }

        // Nothing matched, so the cached data and signature are left as they are.
        return false;
    }

    public void Sign()
    {
        // The provider is checked first, so a missing provider throws InvalidOperationException
        // before any data is built.
        ISignatureProvider provider = this.GetSignatureProvider();
        byte[] bytes = this.GetData();

        try
        {
            this.signature = provider.Sign(bytes);
        }
        catch (Exception ex)
        {
            throw new InvalidOperationException(StringTable.Get("", 58182), ex);
        }
    }

    public bool Verify()
    {
        ISignatureProvider provider = this.GetSignatureProvider();
        byte[] bytes = this.GetData();
        // After a component change the signature is null, and the provider receives that null as
        // it is.
        return provider.Verify(bytes, this.signature);
    }

    ISignatureProvider GetSignatureProvider()
    {
        if (this.signatureProvider == null)
        {
            throw new InvalidOperationException(StringTable.Get("", 59382));
        }

        return this.signatureProvider;
    }

    void ResetSignature()
    {
        this.data = null;
        this.signature = null;
    }

    int IndexOfComponent(IHardwareComponent component)
    {
        if (component == null)
        {
            return -1;
        }

        // IndexOf uses the component's equality first. The name scan runs only when that fails and
        // the name is not null, and it returns the first match. Example: a new object named like
        // the entry at index 2 gets index 2.
        int index = this.components.IndexOf(component);

        if (index == -1)
        {
            if (component.Name != null)
            {
                for (int i = 0; i < this.components.Count; ++i)
                {
                    if (this.components[i].Name == component.Name)
                    {
                        return i;
                    }
                }
            }
        }

        return index;
    }

    /// <summary>
    /// Lazy cache. The writer here gets no Signature, unlike BuildBytes, so the bytes that are
    /// signed are built without one.
    /// </summary>
    byte[] GetData()
    {
        if (this.data == null)
        {
            HardwareIdWriter writer = new HardwareIdWriter
            {
                Key = this.key,
                SignatureProvider = this.SignatureProvider
            };

            writer.Write(this.components);
            this.data = writer.Data;
        }

        return this.data;
    }

    /// <summary>
    /// Unlike GetData, this always rewrites, includes the current signature, and returns the
    /// encoded Output rather than Data.
    /// </summary>
    byte[] BuildBytes()
    {
        HardwareIdWriter writer = new HardwareIdWriter
        {
            Key = this.key,
            Signature = this.signature,
            SignatureProvider = this.SignatureProvider
        };

        writer.Write(this.components);
        this.data = writer.Data;
        return writer.Output;
    }

    /// <summary>
    /// Links HardwareIdReader's name lookups to the owner's events, so callers supply components
    /// and providers without the reader knowing about them.
    /// </summary>
    sealed class ComponentResolver : ResolverBase, IResolver, IHardwareIdResolver, ISignatureProviderResolver, IComponentResolver
    {
        HardwareId owner;

        public ComponentResolver(HardwareId owner)
        {
            if (owner == null)
            {
                throw new ArgumentNullException(StringTable.Get("", 60139));
            }

            this.owner = owner;
        }

        /// <summary>
        /// The argument is ignored. Lookup goes by name only, through the base class's Resolve.
        /// </summary>
        public IComponentProvider Resolve(string name, string argument)
        {
            return this.Resolve(name);
        }

        public override IComponentProvider ResolveComponent(string name)
        {
            ComponentResolveEventArgs args = new ComponentResolveEventArgs(name);
            this.owner.RaiseResolveComponent(args);
            // Returns whatever the handlers stored in args.Component. With no handler attached,
            // nothing sets it.
            return args.Component;
        }

        public override ISignatureProvider ResolveSignatureProvider(string name)
        {
            SignatureProviderResolveEventArgs args = new SignatureProviderResolveEventArgs(name);
            this.owner.RaiseResolveSignatureProvider(args);
            // Same pattern for providers. ReadFrom and Parse use the result only when no provider
            // was set.
            return args.SignatureProvider;
        }
    }

    public event EventHandler<ComponentResolveEventArgs> ResolveComponent
    {
        add
        {
            EventHandler<ComponentResolveEventArgs> expected;
            EventHandler<ComponentResolveEventArgs> current = this.resolveComponent;

            // Lock-free subscribe: CompareExchange stores the combined delegate only if the field
            // still holds the value that was read, and otherwise the loop retries with the newer
            // value, so concurrent subscriptions are not lost.
            do
            {
                expected = current;
                EventHandler<ComponentResolveEventArgs> combined = (EventHandler<ComponentResolveEventArgs>)Delegate.Combine(expected, value);
                current = System.Threading.Interlocked.CompareExchange(ref this.resolveComponent, combined, expected);
            }
            while (current != expected);
        }
        remove
        {
            EventHandler<ComponentResolveEventArgs> expected;
            EventHandler<ComponentResolveEventArgs> current = this.resolveComponent;

            // Same retry loop as add. Delegate.Remove leaves the list unchanged when the handler
            // was never added.
            do
            {
                expected = current;
                EventHandler<ComponentResolveEventArgs> removed = (EventHandler<ComponentResolveEventArgs>)Delegate.Remove(expected, value);
                current = System.Threading.Interlocked.CompareExchange(ref this.resolveComponent, removed, expected);
            }
            while (current != expected);
        }
    }

    public event EventHandler<SignatureProviderResolveEventArgs> ResolveSignatureProvider
    {
        add
        {
            EventHandler<SignatureProviderResolveEventArgs> expected;
            EventHandler<SignatureProviderResolveEventArgs> current = this.resolveSignatureProvider;

            // Same compare-and-swap loop as ResolveComponent, here for the provider event field.
            do
            {
                expected = current;
                EventHandler<SignatureProviderResolveEventArgs> combined = (EventHandler<SignatureProviderResolveEventArgs>)Delegate.Combine(expected, value);
                current = System.Threading.Interlocked.CompareExchange(ref this.resolveSignatureProvider, combined, expected);
            }
            while (current != expected);
        }
        remove
        {
            EventHandler<SignatureProviderResolveEventArgs> expected;
            EventHandler<SignatureProviderResolveEventArgs> current = this.resolveSignatureProvider;

            // Retries until the removal is applied to the current field value.
            do
            {
                expected = current;
                EventHandler<SignatureProviderResolveEventArgs> removed = (EventHandler<SignatureProviderResolveEventArgs>)Delegate.Remove(expected, value);
                current = System.Threading.Interlocked.CompareExchange(ref this.resolveSignatureProvider, removed, expected);
            }
            while (current != expected);
        }
    }
}
