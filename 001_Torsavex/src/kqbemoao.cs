/// <summary>
/// Walks an XML tree depth-first. imkhvsku and imkhvskw let a kqbemoan node emit itself into a
/// StringBuilder or a HashAlgorithm. Any other node goes to imkhvskv or imkhvskx, which recurse
/// into each child in document order. Plain nodes add nothing themselves, so only their kqbemoan
/// descendants produce output, and position and context pass down unchanged.
/// </summary>
sealed class kqbemoao
{
    private kqbemoao()
    {
    }
    public static void imkhvsku(System.Xml.XmlNode node, System.Text.StringBuilder builder, int position, kqbemobd context)
    {
        if (node is kqbemoan)
        {
            ((kqbemoan)node).uupdrflz(builder, position, context);
            return;
        }
        // A null node reaches this call because the type test fails, and imkhvskv then throws
        // ArgumentNullException.
        imkhvskv(node, builder, position, context);
    }
    public static void imkhvskv(System.Xml.XmlNode node, System.Text.StringBuilder builder, int position, kqbemobd context)
    {
        if (node == null)
        {
            throw new System.ArgumentNullException(kqbemory.uivysowt(11225));
        }
        System.Xml.XmlNodeList nodeList = node.ChildNodes;
        foreach (System.Xml.XmlNode child in nodeList)
        {
            imkhvsku(child, builder, position, context);
        }
    }
    public static void imkhvskw(System.Xml.XmlNode node, System.Security.Cryptography.HashAlgorithm hash, int position, kqbemobd context)
    {
        if (node is kqbemoan)
        {
            ((kqbemoan)node).uupdrfma(hash, position, context);
            return;
        }
        imkhvskx(node, hash, position, context);
    }
    public static void imkhvskx(System.Xml.XmlNode node, System.Security.Cryptography.HashAlgorithm hash, int position, kqbemobd context)
    {
        if (node == null)
        {
            throw new System.ArgumentNullException(kqbemory.uivysowt(10421));
        }
        System.Xml.XmlNodeList nodeList = node.ChildNodes;
        foreach (System.Xml.XmlNode child in nodeList)
        {
            imkhvskw(child, hash, position, context);
        }
    }
}
