using System.Xml;

/// <summary>
///   An <see cref="XmlWriter"/> that writes into a node of an existing document.
/// </summary>
internal sealed class DelegatingXmlWriter : XmlWriter {
    /// <summary>
    /// The node the writer was created for. It is kept apart from currentNode, which moves as
    /// elements are opened and closed.
    /// </summary>
    private XmlNode rootNode;
    /// <summary>
    /// The node that new content is written under. It changes as elements are started and ended.
    /// </summary>
    private XmlNode currentNode;
    /// <summary>
    /// The document that owns the target node. Nodes are created through it so they can be inserted
    /// into that node.
    /// </summary>
    private XmlDocument document;
    /// <summary>
    /// The attribute opened by WriteStartAttribute. Text written before WriteEndAttribute belongs
    /// to this attribute, not to currentNode.
    /// </summary>
    private XmlAttribute currentAttribute;
    /// <summary>
    /// The state returned by the WriteState property. It follows the XmlWriter state model, so
    /// calls out of order can be detected.
    /// </summary>
    private System.Xml.WriteState writeState;

    /// <summary>
    /// Shared setup for the constructor. The replace flag is passed on unchanged and decides how
    /// the target node's existing content is treated.
    /// </summary>
    private void Initialize( XmlNode node, bool replace ) { CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE208", new object[] { this, node, replace }); }

    /// <summary>
    /// The element must already belong to a document, because the writer adds nodes into it rather
    /// than building a new document.
    /// </summary>
    public DelegatingXmlWriter( XmlElement element, bool replace ) {
        // All state is set up in Initialize, so any other constructor can reuse the same setup.
        Initialize(element, replace);
    }

    /// <summary>
    /// Callers of XmlWriter use this value to decide which calls are allowed next, so it has to
    /// match the calls made so far.
    /// </summary>
    public override System.Xml.WriteState WriteState {
        // The boxed result is unboxed straight to WriteState. The dispatcher must therefore return
        // that exact enum type, or the cast throws InvalidCastException.
        get { return (System.Xml.WriteState)CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE209", new object[] { this }); }
    }

    /// <summary>
    /// Returns the xml:lang scope in effect at the current write position.
    /// </summary>
    public override string XmlLang {
        // A null result passes through the string cast unchanged.
        get { return (string)CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE20A", new object[] { this }); }
    }

    /// <summary>
    /// Returns the xml:space scope in effect at the current write position.
    /// </summary>
    public override System.Xml.XmlSpace XmlSpace {
        // The result is unboxed straight to XmlSpace, so the dispatcher must return that enum
        // type.
        get { return (System.Xml.XmlSpace)CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE20B", new object[] { this }); }
    }

    /// <summary>
    ///   Closes the writer.
    /// </summary>
    public override void Close() { CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE20C", new object[] { this }); }

    /// <summary>
    ///   Flushes the writer.
    /// </summary>
    public override void Flush() { CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE20D", new object[] { this }); }

    /// <summary>
    ///   Returns the prefix that is associated with a namespace ID.
    /// </summary>
    /// <param name="ns">
    ///   The namespace ID.
    /// </param>
    /// <returns>
    ///   The associated prefix.
    /// </returns>
    public override string LookupPrefix( string ns ) { return (string)CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE20E", new object[] { this, ns }); }

    /// <summary>
    ///   Encodes the given bytes as Base64 and writes the resulting text.
    /// </summary>
    /// <param name="buffer">
    ///   The binary data to write to the document.
    /// </param>
    /// <param name="index">
    ///   The 0-based index into the buffer where to start writing.
    /// </param>
    /// <param name="count">
    ///   The number of bytes to write.
    /// </param>
    public override void WriteBase64( byte[] buffer, int index, int count ) { CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE20F", new object[] { this, buffer, index, count }); }

    /// <summary>
    ///   Encodes a buffer in hexadecimal and writes the resulting text.
    /// </summary>
    /// <param name="buffer">
    ///   The buffer that contains the binary bytes to write.
    /// </param>
    /// <param name="index">
    ///   The 0-based index into the buffer where to start writing.
    /// </param>
    /// <param name="count">
    ///   The number of bytes to write.
    /// </param>
    public override void WriteBinHex( byte[] buffer, int index, int count ) { CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE210", new object[] { this, buffer, index, count }); }

    /// <summary>
    ///   Writes out a CDATA block containing the specified text.
    /// </summary>
    /// <param name="text">
    ///   Text to place inside the CDATA block.
    /// </param>
    public override void WriteCData( string text ) { CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE211", new object[] { this, text }); }

    /// <summary>
    ///   Forces the generation of a character entity for the
    ///   specified Unicode character value.
    /// </summary>
    /// <param name="ch">Unicode character for which to generate a character entity.</param>
    public override void WriteCharEntity( char ch ) { CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE212", new object[] { this, ch }); }

    /// <summary>
    ///   Writes text one buffer at a time.
    /// </summary>
    /// <param name="buffer">
    ///   The text buffer to write.
    /// </param>
    /// <param name="index">
    ///   The index into the buffer indicating where to start writing.
    /// </param>
    /// <param name="count">
    ///   The number of characters to write.
    /// </param>
    public override void WriteChars( char[] buffer, int index, int count ) { CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE213", new object[] { this, buffer, index, count }); }

    /// <summary>
    ///   Writes out a comment containing the specified text.
    /// </summary>
    /// <param name="text">
    ///   Text to place inside the comment.
    /// </param>
    public override void WriteComment( string text ) { CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE214", new object[] { this, text }); }

    /// <summary>
    ///   Writes the document type declaration.
    /// </summary>
    /// <param name="name">
    ///   The name of the document type.
    /// </param>
    /// <param name="pubid">
    ///   The public identifier that identifies a document type declaration.
    /// </param>
    /// <param name="sysid">
    ///   The system identifier that identifies an external document type
    ///   declaration.
    /// </param>
    /// <param name="subset">
    ///   The document type declaration subset.
    /// </param>
    public override void WriteDocType( string name, string pubid, string sysid, string subset ) { CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE215", new object[] { this, name, pubid, sysid, subset }); }
  
    /// <summary>
    ///   Closes any open attribute and moves out of the attribute scope.
    /// </summary>
    public override void WriteEndAttribute() { CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE216", new object[] { this }); }

    /// <summary>
    ///   Closes the document.
    /// </summary>
    public override void WriteEndDocument() { CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE217", new object[] { this }); }

    /// <summary>
    ///   Closes the current element.
    /// </summary>
    public override void WriteEndElement() { CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE218", new object[] { this }); }

    /// <summary>
    ///   Writes out an entity reference as <c>&amp;</c>+<paramref name="name"/>+<c>;</c>.
    /// </summary>
    /// <param name="name">
    ///   The name of the entity reference.
    /// </param>
    public override void WriteEntityRef( string name ) { CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE219", new object[] { this, name }); }

    /// <summary>
    ///   Closes the current element with a full end tag.
    /// </summary>
    public override void WriteFullEndElement() { CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE21A", new object[] { this }); }

    /// <summary>
    ///   Writes the specified name, ensuring that it is a valid name
    ///   according to the XML specification.
    /// </summary>
    /// <param name="name">
    ///   The name to write.
    /// </param>
    public override void WriteName( string name ) { CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE21B", new object[] { this, name }); }

    /// <summary>
    ///   Writes the specified name, ensuring that it holds a valid NmToken
    ///   according to the XML specification.
    /// </summary>
    /// <param name="name">
    ///   The name to write.
    /// </param>
    public override void WriteNmToken( string name ) { CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE21C", new object[] { this, name }); }

    /// <summary>
    ///   Writes out a processing instruction.
    /// </summary>
    /// <param name="name">
    ///   The name of the processing instruction.
    /// </param>
    /// <param name="text">
    ///   The text to include in the processing instruction.
    /// </param>
    public override void WriteProcessingInstruction( string name, string text ) { CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE21D", new object[] { this, name, text }); }
  
    /// <summary>
    ///   Writes the specified value as a qualified name.
    /// </summary>
    /// <param name="localName">
    ///   The local name of the qualified name.
    /// </param>
    /// <param name="ns">
    ///   The namespace URI of the name.
    /// </param>
    public override void WriteQualifiedName( string localName, string ns ) { CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE21E", new object[] { this, localName, ns }); }

    /// <summary>
    ///   Writes raw markup manually from a string.
    /// </summary>
    /// <param name="data">
    ///   The string containing the raw data to be interpreted as markup.
    /// </param>
    public override void WriteRaw( string data ) { CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE21F", new object[] { this, data }); }
 
    /// <summary>
    ///   Writes raw markup manually from a character buffer.
    /// </summary>
    /// <param name="buffer">
    ///   The character buffer containing the text to write.
    /// </param>
    /// <param name="index">
    ///   The index into the buffer indicating where to start writing.
    /// </param>
    /// <param name="count">
    ///   The number of characters to write.
    /// </param>
    public override void WriteRaw( char[] buffer, int index, int count ) { CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE220", new object[] { this, buffer, index, count }); }

    /// <summary>
    ///   Writes the start of an attribute.
    /// </summary>
    /// <param name="prefix">
    ///   The namespace prefix of the attribute.
    /// </param>
    /// <param name="localName">
    ///   The local name of the attribute.
    /// </param>
    /// <param name="ns">
    ///   The namespace URI for the attribute.
    /// </param>
    public override void WriteStartAttribute( string prefix, string localName, string ns ) { CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE221", new object[] { this, prefix, localName, ns }); }

    /// <summary>
    ///   Starts the document.
    /// </summary>
    public override void WriteStartDocument() { CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE222", new object[] { this }); }

    /// <summary>
    ///   Starts the document with the given value of the
    ///   <paramref name="standalone">standalone</paramref> attribute.
    /// </summary>
    /// <param name="standalone">
    ///   If <c>true</c>, the document is marked standalone.
    /// </param>
    public override void WriteStartDocument( bool standalone ) { CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE223", new object[] { this, standalone }); }

    /// <summary>
    ///   Writes the start tag with the specified prefix, local name, and
    ///   namespace URI.
    /// </summary>
    /// <param name="prefix">
    ///   The namespace prefix.
    /// </param>
    /// <param name="localName">
    ///   The local name of the element.
    /// </param>
    /// <param name="ns">
    ///   The namespace URI for the element.
    /// </param>
    public override void WriteStartElement( string prefix, string localName, string ns ) { CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE224", new object[] { this, prefix, localName, ns }); }

    /// <summary>
    ///   Writes out the specified text.
    /// </summary>
    /// <param name="text">
    ///   Text to write.
    /// </param>
    public override void WriteString( string text ) { CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE225", new object[] { this, text }); }

    /// <summary>
    ///   Generates and writes the surrogate character entity for the
    ///   surrogate character pair.
    /// </summary>
    /// <param name="lowChar">
    ///   The low surrogate. This must be a value between 0xDC00 and 0xDFFF.
    /// </param>
    /// <param name="highChar">
    ///   The high surrogate. This must be a value between 0xD800 and 0xDBFF.
    /// </param>
    public override void WriteSurrogateCharEntity( char lowChar, char highChar ) { CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE226", new object[] { this, lowChar, highChar }); }

    /// <summary>
    ///   Writes out the given white space.
    /// </summary>
    /// <param name="ws">
    ///   White space to write.
    /// </param>
    public override void WriteWhitespace( string ws ) { CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE227", new object[] { this, ws }); }
}
