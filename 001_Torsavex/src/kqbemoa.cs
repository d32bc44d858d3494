/// <summary>
/// Wraps its input in a kqbemobe object and hands back that object's output. wrqvkvgu accepts a
/// Stream, XmlDocument or XmlNodeList and stores the result in canonicalXml. After that, wrqvkvgw
/// returns its bytes as a fresh MemoryStream and wrqvkvgx returns its hash. The arrays from
/// wkmnnjkp and wkmnnjkq match these input and output cases. wrqvkvgu must run before either output
/// method, because canonicalXml stays null until then.
/// </summary>
sealed class kqbemoaj : kqbemocn
{
    private System.Type[] inputTypes;
    private System.Type[] outputTypes;
    private kqbemobe canonicalXml;
    private bool includeComments;
    public kqbemoaj() : base()
    {
        inputTypes = new System.Type[] {
                typeof(System.IO.Stream),
                typeof(System.Xml.XmlDocument),
                typeof(System.Xml.XmlNodeList)};
        outputTypes = new System.Type[] { typeof(System.IO.Stream)};
        // Comments are excluded, and each kqbemobe this instance builds receives this flag.
        includeComments = false;
        uwrckwbz = kqbemory.uivysowt(11128);
    }
    public override System.Type[] wkmnnjkp
    {
        get
        {
            return inputTypes;
        }
    }
    public override System.Type[] wkmnnjkq
    {
        get
        {
            return outputTypes;
        }
    }
    public override void wrqvkvgs(System.Xml.XmlNodeList nodeList)
    {
    }
    protected override System.Xml.XmlNodeList wrqvkvgt()
    {
        return null;
    }
    public override void wrqvkvgu(object input)
    {
        // The resolver is fetched once per load and passed to whichever kqbemobe constructor the
        // input type selects.
        System.Xml.XmlResolver resolver = iibmjqgj();
        bool isStreamInput = input is System.IO.Stream;
        if (isStreamInput)
        {
            // Only the stream constructor also takes uwrckwbw.
            canonicalXml = new kqbemobe((System.IO.Stream)input, includeComments, resolver, uwrckwbw);
            return;
        }
        else if (input is System.Xml.XmlDocument)
            canonicalXml = new kqbemobe((System.Xml.XmlDocument)input, resolver, includeComments);
        else if (input is System.Xml.XmlNodeList)
            canonicalXml = new kqbemobe((System.Xml.XmlNodeList)input, resolver, includeComments);
        else
            throw new System.ArgumentException(kqbemoak.wdqjbsqm(kqbemory.uivysowt(12107)), kqbemory.uivysowt(9121));
    }
    public override object wrqvkvgw()
    {
        return new System.IO.MemoryStream(canonicalXml.yokxxunv());
    }
    public override object wrqvkvgw(System.Type type)
    {
        // Any Stream type passes, for example MemoryStream or FileStream, and the result is a
        // MemoryStream whatever type was asked for.
        bool acceptableStreamReturn = type == typeof(System.IO.Stream) || type.IsSubclassOf(typeof(System.IO.Stream));
        if (!acceptableStreamReturn)
            throw new System.ArgumentException(kqbemoak.wdqjbsqm(kqbemory.uivysowt(8973)), kqbemory.uivysowt(8379));
        return new System.IO.MemoryStream(canonicalXml.yokxxunv());
    }
    public override byte[] wrqvkvgx(System.Security.Cryptography.HashAlgorithm hash)
    {
        return canonicalXml.yokxxunw(hash);
    }
}
static class kqbemoak
{
    internal static string wdqjbsqm(string name)
    {
        return string.Empty;
    }
}
