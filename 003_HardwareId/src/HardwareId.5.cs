/*
 * Holds a list of hardware components with an optional signing key, and converts them to text, to
 * a signature, or back from text. Serialize and GetSignedData both hand the header, key and
 * components to a HardwareIdentifierWriter and cache the bytes to be signed in _signedData, which
 * Sign and Verify then use with the key. Load and LoadString parse text with a
 * HardwareIdentifierReader whose nested EventResolver turns component-type and key lookups into
 * the ComponentTypeRequested and KeyRequested events. Adding or removing a component clears the
 * cached signed bytes and signature, so Sign has to run again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

internal sealed class HardwareIdentifier : IHardwareIdentifier, ITextFormattable, IPersistable, ISignable
{
    /// <summary>
    /// Kept in insertion order; AddComponent replaces an entry that matches by equality or by Name
    /// rather than adding a second one.
    /// </summary>
    private List<HardwareComponent> _components;

    private ISigningKey _key;

    /// <summary>
    /// Initialize sets this to 0; ToString() uses FormatV1 only when it equals 1 and FormatV2
    /// otherwise.
    /// </summary>
    private int _formatVersion;

    private byte[] _header;

    private byte[] _signature;

    /// <summary>
    /// Bytes the signature covers; null means GetSignedData rebuilds them from the current
    /// components, and Serialize overwrites them each time it runs.
    /// </summary>
    private byte[] _signedData;

    public int FormatVersion => _formatVersion;

    public event EventHandler<ComponentTypeRequestEventArgs> ComponentTypeRequested;

    public event EventHandler<KeyRequestEventArgs> KeyRequested;

    public HardwareIdentifier()
    {
        Initialize(null);
    }

    private void Initialize(ISigningKey key)
    {
        _components = new List<HardwareComponent>();
        _key = key;
        // The header's Length is later given to the reader as HeaderLength, so parsing depends on
        // this same header size.
        _header = TypeHeader.Create(HardwareIdentifierType.Id);
        _formatVersion = 0;
    }

    public string Format(string format)
    {
        return ToString(format);
    }

    private void OnComponentTypeRequested(ComponentTypeRequestEventArgs e)
    {
        ComponentTypeRequested?.Invoke(this, e);
    }

    internal void RaiseComponentTypeRequested(ComponentTypeRequestEventArgs e)
    {
        OnComponentTypeRequested(e);
    }

    private void OnKeyRequested(KeyRequestEventArgs e)
    {
        KeyRequested?.Invoke(this, e);
    }

    internal void RaiseKeyRequested(KeyRequestEventArgs e)
    {
        OnKeyRequested(e);
    }

    public string ToString(string format)
    {
        if (format == null)
        {
            throw new ArgumentNullException(ProtectedStrings.Get("", 60745));
        }

        // An empty format falls back to ToString(), which picks the encoder from FormatVersion.
        if (format == string.Empty)
        {
            return ToString();
        }

        IdentifierFormat encoder = null;
        // Lowering with the invariant culture makes the match case-insensitive; any other name
        // throws ArgumentException.
        string text = format.ToLowerInvariant();
        if (text == ProtectedStrings.Get("", 63544))
        {
            encoder = new FormatV2();
        }
        else if (text == ProtectedStrings.Get("", 58823))
        {
            encoder = new FormatV1();
        }
        else
        {
            throw new ArgumentException(ProtectedStrings.Get("", 63018));
        }

        // Serialization runs only after the format is accepted, so a bad format throws before any
        // writer work.
        byte[] data = Serialize();
        return encoder.Encode(data);
    }

    public override string ToString()
    {
        byte[] data = Serialize();
        if (FormatVersion == 1)
        {
            return new FormatV1().Encode(data);
        }

        return new FormatV2().Encode(data);
    }

    public ISigningKey Key
    {
        get
        {
            return _key;
        }
        set
        {
            _key = value;
        }
    }

    public IEnumerable<HardwareComponent> GetComponents()
    {
        return _components;
    }

    public void Load(Stream stream)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(ProtectedStrings.Get("", 61582));
        }

        // Disposing the StreamReader in finally also closes the caller's stream, even when parsing
        // throws.
        StreamReader reader = new StreamReader(stream);
        try
        {
            Load(reader);
        }
        finally
        {
            if (reader != null)
            {
                ((IDisposable)reader).Dispose();
            }
        }
    }

    public void Load(TextReader reader)
    {
        if (reader == null)
        {
            throw new ArgumentNullException(ProtectedStrings.Get("", 59946));
        }

        // The whole text is read at once and then goes through the same steps as LoadString.
        string text = reader.ReadToEnd();
        HardwareIdentifierReader parser = new HardwareIdentifierReader(new EventResolver(this));
        parser.HeaderLength = _header.Length;
        parser.Parse(text);
        _components = new List<HardwareComponent>(parser.Components);
        // A key set beforehand wins; the parser's key is adopted only when none is set.
        if (_key == null)
        {
            _key = parser.Key;
        }

        // Signed bytes and signature come from the parsed text, so Verify checks the loaded
        // signature against the loaded bytes instead of re-serializing.
        _signedData = parser.SignedData;
        _signature = parser.Signature;
    }

    /// <summary>
    /// Same steps as Load(TextReader) applied directly to the given string.
    /// </summary>
    public void LoadString(string text)
    {
        HardwareIdentifierReader parser = new HardwareIdentifierReader(new EventResolver(this));
        parser.HeaderLength = _header.Length;
        parser.Parse(text);
        _components = new List<HardwareComponent>(parser.Components);
        if (_key == null)
        {
            _key = parser.Key;
        }

        _signedData = parser.SignedData;
        _signature = parser.Signature;
    }

    public void Save(Stream stream)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(ProtectedStrings.Get("", 60817));
        }

        // The writer is flushed but not disposed, so the caller's stream stays open after saving.
        StreamWriter writer = new StreamWriter(stream, Encoding.UTF8);
        Save(writer);
        writer.Flush();
    }

    public void Save(TextWriter writer)
    {
        if (writer == null)
        {
            throw new ArgumentNullException(ProtectedStrings.Get("", 61361));
        }

        // Saved text is the ToString() output, so it uses the FormatVersion encoder and includes
        // the current signature.
        writer.Write(ToString());
    }

    public void AddComponent(HardwareComponent component)
    {
        if (component == null)
        {
            throw new ArgumentNullException(ProtectedStrings.Get("", 58051));
        }

        // Example: adding a new object named "Disk" when an entry named "Disk" exists puts it at
        // that entry's index, keeping the order.
        int index = IndexOf(component);
        if (index == -1)
        {
            _components.Add(component);
        }
        else
        {
            _components[index] = component;
        }

        // Cleared on replacement too, since a replaced component changes the signed bytes.
        ClearSignature();
    }

    public bool RemoveComponent(HardwareComponent component)
    {
        if (component == null)
        {
            throw new ArgumentNullException(ProtectedStrings.Get("", 62759));
        }

        int index = IndexOf(component);
        if (index != -1)
        {
            _components.RemoveAt(index);
            ClearSignature();
            return true;
        }

        return false;
    }

    public void Sign()
    {
        // GetKey throws InvalidOperationException when no key is set; failures inside key.Sign are
        // rethrown as InvalidOperationException with the original as inner exception.
        ISigningKey key = GetKey();
        byte[] data = GetSignedData();
        try
        {
            _signature = key.Sign(data);
        }
        catch (Exception innerException)
        {
            throw new InvalidOperationException(ProtectedStrings.Get("", 58621), innerException);
        }
    }

    public bool Verify()
    {
        ISigningKey key = GetKey();
        byte[] data = GetSignedData();
        // Unlike Sign, exceptions from the key pass through unwrapped, and _signature is null
        // after any add, remove or fresh construction.
        return key.Verify(data, _signature);
    }

    private ISigningKey GetKey()
    {
        if (_key == null)
        {
            throw new InvalidOperationException(ProtectedStrings.Get("", 58216));
        }

        return _key;
    }

    private void ClearSignature()
    {
        _signedData = null;
        _signature = null;
    }

    private int IndexOf(HardwareComponent component)
    {
        if (component == null)
        {
            return -1;
        }

        int result = _components.IndexOf(component);
        // The Name fallback runs only when the equality lookup fails and Name is non-null; the
        // first entry with that name is returned.
        if (result == -1 && component.Name != null)
        {
            for (int i = 0; i < _components.Count; i++)
            {
                if (_components[i].Name == component.Name)
                {
                    return i;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Built lazily and without a signature, so the signed bytes never include the signature
    /// itself.
    /// </summary>
    private byte[] GetSignedData()
    {
        if (_signedData == null)
        {
            HardwareIdentifierWriter writer = new HardwareIdentifierWriter
            {
                Header = _header,
                Key = Key
            };
            writer.Write(_components);
            _signedData = writer.SignedData;
        }

        return _signedData;
    }

    /// <summary>
    /// Unlike GetSignedData, this passes the current signature to the writer and always refreshes
    /// _signedData, so any ToString or Save call resets the bytes Sign and Verify use.
    /// </summary>
    private byte[] Serialize()
    {
        HardwareIdentifierWriter writer = new HardwareIdentifierWriter
        {
            Header = _header,
            Signature = _signature,
            Key = Key
        };
        writer.Write(_components);
        _signedData = writer.SignedData;
        return writer.Data;
    }

    /// <summary>
    /// Bridges parser lookups to the owner's events: each Core method wraps the name in event args,
    /// raises the event, and returns whatever the args hold once handlers have run.
    /// </summary>
    private sealed class EventResolver : ResolverBase, IComponentTypeSource, IResolver, IKeySource, IComponentTypeResolver
    {
        private HardwareIdentifier _owner;

        public EventResolver(HardwareIdentifier owner)
        {
            if (owner == null)
            {
                throw new ArgumentNullException(ProtectedStrings.Get("", 58317));
            }

            _owner = owner;
        }

        /// <summary>
        /// The context argument is ignored; only the name reaches the event.
        /// </summary>
        public ComponentType ResolveComponentType(string name, string context)
        {
            return ResolveComponentType(name);
        }

        public override ComponentType ResolveComponentTypeCore(string name)
        {
            ComponentTypeRequestEventArgs e = new ComponentTypeRequestEventArgs(name);
            _owner.RaiseComponentTypeRequested(e);
            return e.ComponentType;
        }

        public override ISigningKey ResolveKeyCore(string name)
        {
            KeyRequestEventArgs e = new KeyRequestEventArgs(name);
            _owner.RaiseKeyRequested(e);
            return e.Key;
        }
    }
}

/// <summary>
/// Each Create call returns a new identifier with no key, no components and FormatVersion 0.
/// </summary>
internal sealed class HardwareIdentifierFactory : IdentifierFactory<HardwareIdentifierType>, IIdentifierFactory
{
    public IHardwareIdentifier Create()
    {
        return new HardwareIdentifier();
    }
}
