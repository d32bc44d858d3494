/*
 * Declares internal licensing data types, each a small holder of fields set through constructors
 * and properties. License keeps message, signature, feature and extra-data byte buffers plus an
 * ISignatureProvider signer. ProductFeatures keeps product metadata keyed by a required path, and
 * ProductFeaturesWriter holds one ProductFeatures. SystemInformation wraps a non-null
 * ISystemInformation source, and IndentedWriter builds text in a StringBuilder, padding by indent
 * level. ValueContainer is an abstract base with an Add method and a read-only flag.
 */
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;


namespace Torsavex.Licensing
{
    namespace Internal
    {
        #region Class: License

        sealed class License
        {
            #region Public

            /// <summary>
            /// Write-only: features can be supplied but no getter reads them back, and the field
            /// stays null until this setter runs.
            /// </summary>
            public byte[] ProductFeatures
            {
                set { productFeatures = value; }
            }
            public byte[] AdditionalData
            {
                get { return additionalData; }
                set { additionalData = value; }
            }
            public ISignatureProvider Signer
            {
                get { return signer; }
                set { signer = value; }
            }
            
            public License()
            {
                // The message, signature and additional-data buffers all get length
                // Constants.Int32(1), so they are non-null after construction; productFeatures and
                // signer stay null.
                messageBytes = new byte[Constants.Int32(1)];
                signatureBytes = new byte[Constants.Int32(1)];
                AdditionalData = new byte[Constants.Int32(1)];
            }
            
            #endregion
            #region Private
            #region Fields
            
            private byte[] messageBytes;
            private byte[] signatureBytes;
            private byte[] productFeatures;
            private byte[] additionalData;
            private ISignatureProvider signer;
            
            #endregion
            #endregion
        }
        
        #endregion
        #region Class: ProductFeatures
        sealed class ProductFeatures
        {
            #region Public

            /// <summary>
            /// Skips the path check, so friendlyName stays null when this constructor is used.
            /// </summary>
            internal ProductFeatures() { }
            
            public ProductFeatures(string path)
            {
                if (path == null)
                    throw new ArgumentNullException("path");
                
                this.friendlyName = path;
            }
            
            public ProductFeatures(string path, string productID)
            {
                // Only path must be non-null; productID is stored as given, null included.
                if (path == null)
                    throw new ArgumentNullException("path");
                
                this.friendlyName = path;
                this.productID = productID;
            }
            #region Fields
            
            private string friendlyName;
            private string productName;
            private string productID;
            private string productVersion;
            private string description;
            private bool storeFeatures;
            private bool machineCollecting;
            
            #endregion
            #endregion
        }
        #endregion
        #region Class: ProductFeaturesWriter

        sealed class ProductFeaturesWriter
        {
            #region Public

            /// <summary>
            /// The only constructor, so name, futures and productID all start null.
            /// </summary>
            internal ProductFeaturesWriter() { }
            #region Fields
            
            private string name;
            private ProductFeatures futures;
            private string productID;
            
            #endregion
            #endregion
        }
        #endregion
        #region Class: SystemInformation
        sealed class SystemInformation
        {
            #region Public

            public SystemInformation(ISystemInformation source)
            {
                // Rejects null here, so the stored source is non-null in every instance this
                // constructor creates.
                if (source == null)
                    throw new ArgumentNullException("source");
                
                this.source = source;
            }
            #region Private

            private ISystemInformation source;

            #endregion
            #endregion
        }

        #endregion
        #region Class: IndentedWriter

        sealed class IndentedWriter
        {
            #region Public

            public string NewLine
            {
                get { return newLine; }
                set { newLine = value; }
            }
            public bool Indent
            {
                get { return indent; }
                set { indent = value; }
            }
            public int IndentSize
            {
                get { return indentSize; }
                set { indentSize = value; }
            }

            /// <summary>
            /// indentLevel starts at zero and Indent at false; only the builder, line break and
            /// size are set here.
            /// </summary>
            public IndentedWriter()
            {
                builder = new StringBuilder();
                NewLine = Environment.NewLine;
                IndentSize = Constants.Int32(7);
            }
            #region Private

            private void WriteIndent()
            {
                // Appends indentLevel * IndentSize copies of one character, e.g. level 2 with size
                // 4 gives 8; level 0 appends nothing, and a negative product makes the string
                // constructor throw ArgumentOutOfRangeException.
                builder.Append(new string((char)Constants.Int32(19), indentLevel * IndentSize));
            }
            private void WriteNewLine()
            {
                builder.Append(NewLine);
            }
            #region Fields
            
            private int indentLevel;
            private StringBuilder builder;
            private string newLine;
            private bool indent;
            private int indentSize;
            
            #endregion
            #endregion
            #endregion
        }
        #endregion
        #region Class: ValueContainer

        abstract class ValueContainer
        {
            #region Public

            public abstract void Add(object value);

            /// <summary>
            /// The base class only stores this flag; nothing here checks it before Add.
            /// </summary>
            public bool IsReadOnly
            {
                get { return isReadOnly; }
                set { isReadOnly = value; }
            }

            protected ValueContainer() { }
            #region Fields
            
            private bool isReadOnly;
            
            #endregion
            #endregion
        }
        #endregion
    }
}
