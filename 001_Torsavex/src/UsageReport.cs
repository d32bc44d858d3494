/*
 * Builds a usage report as a property document. Build must run before Content or Document is used.
 * It writes the properties, license, environment and system sections into a body. When an
 * encryption key is set, it replaces the body with a signature of the body's compact text. It then
 * wraps the body under a header that carries the format version, the date and an encryption flag.
 * Content serializes the finished document once and caches the string until the next Build.
 */
using System;

using Torsavex.Licensing;

internal sealed class UsageReport : Torsavex.Licensing.Report
{
    private LicenseUsageReportOptions options;

    private SignatureFactory signatureFactory;

    private PropertyCollection document;

    private string content;

    public override string Content
    {
        get
        {
            // The first read after Build serializes the document; later reads reuse the cached
            // string.
            if (this.content == null)
            {
                this.content = this.document.ToString();
            }

            return this.content;
        }
    }

    internal PropertyCollection Document
    {
        get { return this.document; }
    }

    public UsageReport(
            LicenseUsageReportOptions options) :
            base(StringTable3.GetString(12731))
    {
        if (options == null)
        {
            throw new ArgumentNullException(StringTable3.GetString(12676));
        }

        this.options = options;

        if (!string.IsNullOrEmpty(options.EncryptionKey))
        {
            this.signatureFactory = new KeyedSignatureFactory(
                    options.EncryptionKey);
        }
    }

    public override void Build()
    {
        this.document = new PropertyCollection();
        this.document.Indented = this.options.Formatted;
        // The cache is cleared so Content reflects this build rather than an earlier one.
        this.content = null;

        this.AddProperties();
        this.WriteLicense();
        this.WriteEnvironment();
        this.WriteSystem();

        var header = this.CreateHeader();
        var body = new JsonProperty(
                StringTable3.GetString(12700),
                this.document);

        // No signature is made without a key, or if the factory yields no provider; the body then
        // stays a readable document.
        if (this.signatureFactory != null)
        {
            var provider = this.signatureFactory.GetSignatureProvider();

            if (provider != null)
            {
                // Indentation is turned off so the signed text is compact whatever the Formatted
                // option says.
                this.document.Indented = false;
                // From here the body holds the signature string instead of the nested property
                // document.
                body.Value = provider.ComputeSignature(body.Value.ToString());
            }
        }

        header.Add(body);
        // After Build, Document refers to the header, which contains the body.
        this.document = header;
    }

    private PropertyCollection CreateHeader()
    {
        var a = new PropertyCollection();
        a.Indented = this.options.Formatted;

        a.AddValue(
                StringTable3.GetString(12692),
                StringTable3.GetString(12689));

        a.AddValue(
                StringTable3.GetString(12796),
                FormatVersion);

        // The report's Date is used when set; otherwise the current UTC time.
        a.AddValue(
                StringTable3.GetString(12788),
                this.Date ?? DateTime.UtcNow);

        // This flag uses the constructor's key test, so it is true whenever a key is set.
        a.AddValue(
                StringTable3.GetString(12785),
                !string.IsNullOrEmpty(this.options.EncryptionKey));

        return a;
    }

    private void AddProperties()
    {
        // Each section swallows its exceptions so the others still run. Anything a failing section
        // wrote before the failure stays in the document.
        try
        {
            this.Document.AddValue(
                    StringTable3.GetString(12743),
                    this.Properties);
        }
        catch
        {
        }
    }

    private void WriteLicense()
    {
        try
        {
            new LicenseReportBuilder(
                    this.Document,
                    this.options.License).WriteReport();
        }
        catch
        {
        }
    }

    private void WriteEnvironment()
    {
        try
        {
            new EnvironmentReportWriter(
                    this.Document,
                    this.options.Environment).WriteReport();
        }
        catch
        {
        }
    }

    private void WriteSystem()
    {
        try
        {
            new SystemReportGenerator(
                    this.Document,
                    this.options.System).WriteReport();
        }
        catch
        {
        }
    }
}
