using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using HardwareId.Api;
namespace HardwareId.Api
{
    /// <summary>
    /// A license.
    /// </summary>
    internal sealed class License : LicenseRecord
    {
        /// <summary>
        /// The version passed to the key generator of license containers.
        /// </summary>
        public static int FormatVersion = 1;
        private string name;
        private string key;
        private System.Type licenseType;
        private object licenseObject;
        private System.Nullable<System.DateTime> createdDate;
        private System.Nullable<System.DateTime> blockedUntil;
        private System.Nullable<System.DateTime> validUntil;
        private string description;
        private System.Nullable<int> maxFloatingSessions;
        private HardwareLockState hardwareLock;
        private TimeLockState timeLock;
        private System.Collections.Generic.List<string> customFields;
        private System.Collections.Generic.List<string> permissions;
        private System.Collections.Generic.ICollection<LicenseRelease> releases;
        private System.Collections.Generic.ICollection<TransactionRecord> transactions;
        private LicenseFeatureCollection features;
        /// <summary>
        /// The license key.
        /// </summary>
        public string LicenseKey { get { return (this.key); } }
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get { return (this.name); } set { (this.name) = (value); } }
        /// <summary>
        /// Gets or sets the creation date.
        /// </summary>
        /// <value>The creation date.</value>
        public System.Nullable<System.DateTime> CreatedDate { get { return (this.createdDate); } set { (this.createdDate) = (value); } }
        /// <summary>
        /// Gets or sets the blocked until date.
        /// </summary>
        /// <value>The blocked until date.</value>
        public System.Nullable<System.DateTime> BlockedUntil { get { return (this.blockedUntil); } set { (this.blockedUntil) = (value); } }
        /// <summary>
        /// Gets or sets the valid until date.
        /// </summary>
        /// <value>The valid until date.</value>
        public System.Nullable<System.DateTime> ValidUntil { get { return (this.validUntil); } set { (this.validUntil) = (value); } }
        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description { get { return (this.description); } set { (this.description) = (value); } }
        /// <summary>
        /// Gets or sets the maximum number of floating sessions.
        /// </summary>
        /// <value>The maximum number of floating sessions.</value>
        public System.Nullable<int> MaxFloatingSessions { get { return (this.maxFloatingSessions); } set { (this.maxFloatingSessions) = (value); } }
        /// <summary>
        /// Gets or sets the hardware locked state.
        /// </summary>
        /// <value>The hardware locked state.</value>
        public HardwareLockState HardwareLock { get { return (this.hardwareLock); } set { (this.hardwareLock) = (value); } }
        /// <summary>
        /// Gets or sets the time locked state.
        /// </summary>
        /// <value>The time locked state.</value>
        public TimeLockState TimeLock { get { return (this.timeLock); } set { (this.timeLock) = (value); } }
        /// <summary>
        /// The permissions.
        /// </summary>
        /// <returns>The permissions.</returns>
        public System.Collections.Generic.ICollection<string> Permissions { get { return (this.permissions); } }
        /// <summary>
        /// The custom fields.
        /// </summary>
        /// <returns>The custom fields.</returns>
        public System.Collections.Generic.ICollection<string> CustomFields { get { return (this.customFields); } }
        /// <summary>
        /// The releases.
        /// </summary>
        /// <returns>The releases.</returns>
        public System.Collections.Generic.ICollection<LicenseRelease> Releases { get { return (this.releases); } }
        /// <summary>
        /// The transaction records.
        /// </summary>
        /// <returns>The transaction records.</returns>
        public System.Collections.Generic.ICollection<TransactionRecord> Transactions { get { return (this.transactions); } }
        /// <summary>
        /// The features.
        /// </summary>
        public System.Collections.Generic.ICollection<LicenseFeature> Features { get { return (this.features); } }
        /// <summary>
        /// Initializes a new instance of the <see cref="License"/> class.
        /// </summary>
        public License()
 : this(string.Empty, default, default)
            { }
        /// <summary>
        /// Initializes a new instance of the <see cref="License"/> class.
        /// </summary>
        /// <param name="key">The license key.</param>
        internal License(string key)
            : this(key, default, default)
            { }
        /// <summary>
        /// Initializes a new instance of the <see cref="License"/> class.
        /// </summary>
        /// <param name="key">The license key.</param>
        /// <param name="type">The license type.</param>
        /// <param name="object">The object encapsulating license.</param>
        /// <exception cref="ArgumentNullException">key</exception>
        internal License(string key
            , System.Type type
            , object @object
            )
        {
            if (key == default) { throw new System.ArgumentNullException(nameof(key)); }
            this.InitializeValues(key, type, @object);
        }
        /// <summary>
        /// Finalizes an instance of the <see cref="License"/> class.
        /// </summary>
        ~License()
        {
            this.ReleaseReferences(false);
        }
        /// <summary>
        /// Releases the references held by the <see cref="License"/>.
        /// </summary>
        /// <param name="disposing">
        /// <see langword="true"/> when called explicitly; <see langword="false"/> when called from the finalizer.
        /// </param>
        private void ReleaseReferences(bool disposing)
        {
            this.key = default;
            this.licenseType = default;
            this.licenseObject = default;
        }
        /// <summary>
        /// Initializes the values.
        /// </summary>
        /// <param name="key">The license key.</param>
        /// <param name="type">The license type.</param>
        /// <param name="object">The object encapsulating license.</param>
        private void InitializeValues(string key
            , System.Type type
            , object @object
            )
        {
            this.key = key;
            this.releases = new List<LicenseRelease>();
            this.permissions = new List<string>();
            this.licenseType = type;this.licenseObject = @object;
            this.features = new LicenseFeatureCollection(this);
            this.transactions = new List<TransactionRecord>();
            this.customFields = new List<string>();
        }
    }
}
namespace HardwareId
{
    /// <summary>
    /// A set of license records that can be signed, verified and encoded as a string.
    /// </summary>
    internal sealed class LicenseContainer : ILicenseContainer, ISignable, ILicenseSerializable, IEncodable
    {
        private System.Collections.Generic.List<LicenseRecord> records;
        private SignatureProvider signatureProvider;
        private int encodingMode;
        private byte[] key;
        private byte[] signature;
        private byte[] payload;
        /// <summary>
        /// Gets the encoding mode.
        /// </summary>
        public int EncodingMode { get { return (this.encodingMode); } }
        /// <summary>
        /// Occurs when a feature is resolved by its name.
        /// </summary>
        public event System.EventHandler<FeatureResolvingEventArgs> FeatureResolving;
        /// <summary>
        /// Occurs when a signature provider is resolved by its name.
        /// </summary>
        public event System.EventHandler<SignatureProviderResolvingEventArgs> SignatureProviderResolving;
        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseContainer"/> class.
        /// </summary>
        public LicenseContainer()
        {
            this.Initialize(null);
        }
        /// <summary>
        /// Initializes the values.
        /// </summary>
        /// <param name="provider">The signature provider to use.</param>
        private void Initialize(SignatureProvider provider)
        {
            this.records = new System.Collections.Generic.List<LicenseRecord>();
            this.signatureProvider = (provider);
            this.key = KeyGenerator.Generate(License.FormatVersion);
            this.encodingMode = 0x00;
        }
        /// <summary>
        /// Converts this container to an encoded string.
        /// </summary>
        /// <param name="encoding">The name of the encoding.</param>
        /// <returns>The converted string.</returns>
        public string ToString(string encoding)
        {
            return (this.Encode(encoding));
        }
        /// <summary>
        /// Raises the event.
        /// </summary>
        /// <param name="e">The data being passed.</param>
        private void OnFeatureResolving(FeatureResolvingEventArgs e)
        {
            var handler = (System.EventHandler<FeatureResolvingEventArgs>) this.FeatureResolving;
            if (!(handler == default))
            {
                handler.Invoke(this, e);
            }
        }
        /// <summary>
        /// Raises the event.
        /// </summary>
        /// <param name="e">The data being passed.</param>
        internal void RaiseFeatureResolving(FeatureResolvingEventArgs e)
        {
            this.OnFeatureResolving(e);
        }
        /// <summary>
        /// Raises the event.
        /// </summary>
        /// <param name="e">The data being passed.</param>
        private void OnSignatureProviderResolving(SignatureProviderResolvingEventArgs e)
        {
            var handler = (System.EventHandler<SignatureProviderResolvingEventArgs>) this.SignatureProviderResolving;
            if (!(handler == default))
            {
                handler.Invoke(this, e);
            }
        }
        /// <summary>
        /// Raises the event.
        /// </summary>
        /// <param name="e">The data being passed.</param>
        internal void RaiseSignatureProviderResolving(SignatureProviderResolvingEventArgs e)
        {
            this.OnSignatureProviderResolving(e);
        }
        /// <summary>
        /// Converts this container to an encoded string.
        /// </summary>
        /// <param name="encoding">The name of the encoding.</param>
        /// <returns>The converted string.</returns>
        public string Encode(string encoding)
        {
            if ((encoding == default))
            {
                throw new System.ArgumentNullException(StringTable.Get("", 61616));
            }
            if (encoding == string.Empty)
            {
                return (this.ToString());
            }
            LicenseTextEncoder encoder = default;
            string name = encoding.ToLowerInvariant();
            if (name == StringTable.Get("", 61712))
            {
                encoder = (new DefaultLicenseTextEncoder());
            }
            else if (name == StringTable.Get("", 61983))
            {
                encoder = (new AlternateLicenseTextEncoder());
            }
            else
            {
                throw new System.ArgumentException(StringTable.Get("", 59642));
            }
            return (encoder.Encode(this.Serialize()));
        }
        /// <summary>
        /// Converts this container to a string.
        /// </summary>
        /// <returns>The converted string.</returns>
        public override string ToString()
        {
            byte[] data = this.Serialize();
            if (this.EncodingMode == 0x01)
            {
                return (new AlternateLicenseTextEncoder().Encode(data));
            }
            return (new DefaultLicenseTextEncoder().Encode(data));
        }
        /// <summary>
        /// Gets or sets the signature provider.
        /// </summary>
        /// <value>The signature provider.</value>
        public SignatureProvider SignatureProvider { get { return (this.signatureProvider); } set { (this.signatureProvider) = (value); } }
        /// <summary>
        /// Returns the records of this container.
        /// </summary>
        /// <returns>The records.</returns>
        public System.Collections.Generic.IEnumerable<LicenseRecord> GetRecords()
        {
            return (this.records);
        }
        /// <summary>
        /// Loads the container from a stream.
        /// </summary>
        /// <param name="stream">The input stream.</param>
        /// <exception cref="ArgumentNullException">stream</exception>
        public void Load(System.IO.Stream stream)
        {
            if (stream == default)
            {
                throw new System.ArgumentNullException(nameof(stream));
            }
            using (System.IO.StreamReader reader = new System.IO.StreamReader(stream))
            {
                this.Load(reader);
            }
        }
        /// <summary>
        /// Loads the container from a text reader.
        /// </summary>
        /// <param name="reader">The text reader.</param>
        public void Load(System.IO.TextReader reader)
        {
            if (reader == default)
            {
                throw new System.ArgumentNullException(nameof(reader));
            }
            string text = reader.ReadToEnd();
            LicenseReader licenseReader = new LicenseReader(new Resolver(this));
            licenseReader.KeyLength = this.key.Length;
            licenseReader.Read(text);
            this.records = new System.Collections.Generic.List<LicenseRecord>(licenseReader.Records);
            if (!(this.signatureProvider != default))
            {
                this.signatureProvider = licenseReader.SignatureProvider;
            }
            this.payload = licenseReader.Payload;
            this.signature = licenseReader.Signature;
        }
        /// <summary>
        /// Loads the container from a string.
        /// </summary>
        /// <param name="expression">The encoded container.</param>
        public void Load(string expression)
        {
            LicenseReader licenseReader = new LicenseReader(new Resolver(this));
            licenseReader.KeyLength = this.key.Length;
            licenseReader.Read(expression);
            this.records = new System.Collections.Generic.List<LicenseRecord>(licenseReader.Records);
            if (!(this.signatureProvider != default))
            {
                this.signatureProvider = licenseReader.SignatureProvider;
            }
            this.payload = licenseReader.Payload;
            this.signature = licenseReader.Signature;
        }
        /// <summary>
        /// Writes the container to a stream as UTF-8 text.
        /// </summary>
        /// <param name="stream">The output stream.</param>
        /// <exception cref="ArgumentNullException">stream</exception>
        public void Save(System.IO.Stream stream)
        {
            if (stream == default)
            {
                throw new System.ArgumentNullException(nameof(stream));
            }
            System.IO.StreamWriter writer = new System.IO.StreamWriter(stream, System.Text.Encoding.UTF8);
            this.Save(writer);
            writer.Flush();
        }
        /// <summary>
        /// Writes the container to a text writer.
        /// </summary>
        /// <param name="writer">The text writer.</param>
        /// <exception cref="ArgumentNullException">writer</exception>
        public void Save(System.IO.TextWriter writer)
        {
            if (writer == default)
            {
                throw new System.ArgumentNullException(StringTable.Get("", 62656));
            }
            writer.Write(ToString());
        }
        /// <summary>
        /// Adds a record to this container or replaces the matching one.
        /// </summary>
        /// <param name="record">The record.</param>
        /// <exception cref="ArgumentNullException">record</exception>
        public void AddRecord(LicenseRecord record)
        {
            if (record == default)
            {
                throw new System.ArgumentNullException(nameof(record));
            }
            var index = this.FindRecordIndex(record);
            if (!(index != -0x01))
            {
                this.records.Add(record);
            }
            else
            {
                this.records[index] = (record);
            }
            this.ResetCache();
        }
        /// <summary>
        /// Removes a record from this container.
        /// </summary>
        /// <param name="record">The record.</param>
        /// <returns><see langword="true"/> if it was removed, <see langword="false"/> if not.</returns>
        /// <exception cref="ArgumentNullException">record</exception>
        public bool RemoveRecord(LicenseRecord record)
        {
            if (record == default)
            {
                throw new System.ArgumentNullException(nameof(record));
            }
            var index = this.FindRecordIndex(record);
            if (!(index == -0x01))
            {
                records.RemoveAt(index);
                this.ResetCache();
                return true;
            }
            return false;
        }
        /// <summary>
        /// Signs the serialized records.
        /// </summary>
        public void Sign()
        {
            SignatureProvider provider = this.GetSignatureProvider();
            byte[] data = this.GetPayload();
            try
            {
                signature = provider.Sign(data);
            }
            catch (System.Exception exception)
            {
                throw new System.InvalidOperationException(StringTable.Get("", 60370)
                    , exception);
            }
        }
        /// <summary>
        /// Checks the signature of the serialized records.
        /// </summary>
        public bool Verify()
        {
            SignatureProvider provider = this.GetSignatureProvider();
            byte[] data = this.GetPayload();
            return provider.Verify(data, signature);
        }
        /// <summary>
        /// Returns the signature provider.
        /// </summary>
        /// <returns>The signature provider.</returns>
        /// <exception cref="InvalidOperationException">No signature provider is set.</exception>
        private SignatureProvider GetSignatureProvider()
        {
            if ((this.signatureProvider == default))
            {
                throw new System.InvalidOperationException(StringTable.Get("", 63126));
            }
            return (this.signatureProvider);
        }
        /// <summary>
        /// Clears the cached payload and the signature.
        /// </summary>
        private void ResetCache()
        {
            payload = default;
            signature = default;
        }
        /// <summary>
        /// Finds the index of the specified record.
        /// </summary>
        /// <param name="record">The record.</param>
        /// <returns>The index, or -1 if not found.</returns>
        private int FindRecordIndex(LicenseRecord record)
        {
            if ((record == default))
            {
                return -0x01;
            }
            var position = (int) 0x00;var index = (int) records.IndexOf(item: record);
            if (index == -0x01)
            {
                if (record.Name != default)
                {
                    while (position < records.Count)
                    {
                        if (records[position].Name == record.Name)
                        {
                            return position;
                        }
                        ++position;
                    }
                }
            }
            return index;
        }
        /// <summary>
        /// Returns the serialized records, computing them if needed.
        /// </summary>
        private byte[] GetPayload()
        {
            if (this.payload == default)
            {
                LicenseWriter writer = new LicenseWriter();
                writer.Key = (this.key);
                writer.SignatureProvider = (this.SignatureProvider);
                writer.Write(this.records);
                this.payload = (writer.Payload);
            }
            return (this.payload);
        }
        /// <summary>
        /// Serializes the records together with the signature.
        /// </summary>
        private byte[] Serialize()
        {
            LicenseWriter writer = new LicenseWriter();
            writer.Key = (this.key);
            writer.Signature = (this.signature);
            writer.SignatureProvider = (this.SignatureProvider);
            writer.Write(this.records);
            this.payload = (writer.Payload);
            return (writer.Result);
        }
        /// <summary>
        /// Resolves features and signature providers through the events of the owning container.
        /// </summary>
        private sealed class Resolver : ResolverBase, IFeatureResolver, ILicenseResolver, ISignatureProviderResolver, ITypeResolver
        {
            private LicenseContainer owner;
            public Resolver(LicenseContainer owner)
            {
                if (owner == default)
                {
                    throw new System.ArgumentNullException(StringTable.Get("", 61134));
                }
                this.owner = owner;
            }
            public LicenseFeature ResolveFeature(string name, string scope)
            {
                return this.ResolveFeature(name);
            }
            public override LicenseFeature CreateFeature(string name)
            {
                FeatureResolvingEventArgs e = new FeatureResolvingEventArgs(name);
                this.owner.RaiseFeatureResolving(e);
                return e.Feature;
            }
            public override SignatureProvider CreateSignatureProvider(string name)
            {
                SignatureProviderResolvingEventArgs e = new SignatureProviderResolvingEventArgs(name);
                this.owner.RaiseSignatureProviderResolving(e);
                return e.SignatureProvider;
            }
        }
    }
}
namespace HardwareId
{
    /// <summary>
    /// Creates license containers.
    /// </summary>
    internal sealed class LicenseProvider : LicenseProviderBase<Api.License>, ILicenseProvider
    {
        /// <summary>
        /// Returns a new license container.
        /// </summary>
        /// <returns>The license container.</returns>
        public ILicenseContainer CreateContainer()
        {
            return new LicenseContainer();
        }
        public LicenseProvider()
        {
        }
    }
}
