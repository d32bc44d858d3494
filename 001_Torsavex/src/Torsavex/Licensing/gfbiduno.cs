/*
 * Decrypts and extracts content from the XML document held in the base-class member sfauhnuk,
 * producing a new XmlDocument. ynufnliv must run first: it finds a root element, removes one
 * optional child and certain matching nodes from the content element, and then decrypts encrypted
 * nodes in place. Only after that does ynufnlix return the result. Both the accepted and the
 * produced type are XmlDocument.
 */
using System;
using System.Xml;
using System.IO;
using System.Security;
using System.Security.Cryptography;
using System.Security.AccessControl;
namespace Torsavex.Licensing
{
	/// <exclude />
	internal sealed class gfbiduno : gfbidung
	{
		 /// <summary>
		 /// Built on the output document's name table in ynufnliv; every XPath lookup here depends
		 /// on the prefixes registered there.
		 /// </summary>
		 private XmlNamespaceManager namespaceManager;

		 /// <summary>
		 /// Replaced on each ynufnliv call and null before the first one; ynufnlix returns it.
		 /// </summary>
		 private XmlDocument document;

		 /// <summary>
		 /// If encrypted nodes are found while this is null, ynufnliv throws a
		 /// CryptographicException.
		 /// </summary>
		 private gfbidunp decryptor;

		 /// <summary>
		 /// The same array instance is returned on every call, so a caller that edits it changes
		 /// what later callers see.
		 /// </summary>
		 private System.Type[] inputTypes = new System.Type[] { typeof(System.Xml.XmlDocument) };

		 private System.Type[] outputTypes = new System.Type[] { typeof(System.Xml.XmlDocument) };

		 public gfbiduno()
		 {
			 sfauhnui = gfbidvbk.oqvulxug("", 58053);
		 }

		 public override System.Type[] ycobcfdy
		 {
			 get
			 {
				 return inputTypes;
			 }
		 }

		 public override System.Type[] ycobcfdz
		 {
			 get
			 {
				 return outputTypes;
			 }
		 }

		 /// <summary>
		 /// A node is decrypted only when all three child elements are found; a node missing any of
		 /// them is skipped without error.
		 /// </summary>
		 private void DecryptNodes(XmlNodeList nodes, gfbidunp nodeDecryptor)
		 {
			 XmlElement algorithmElement = null;
			 XmlElement keyElement = default, cipherElement = default;
			 gfbidump key = default;
			 gfbidulz cipherData = default;
			 int index = default, count = default;
			 MemoryStream cipherStream = default;
			 Stream plainStream = default;
			 count = nodes.Count;
			 for (index = 0; index < count; index++)
			 {
				 algorithmElement = nodes[index].SelectSingleNode(gfbidvbk.oqvulxug("", 61253), namespaceManager) as XmlElement;
				 keyElement = nodes[index].SelectSingleNode(gfbidvbk.oqvulxug("", 61755), namespaceManager) as XmlElement;
				 cipherElement = nodes[index].SelectSingleNode(gfbidvbk.oqvulxug("", 58501), namespaceManager) as XmlElement;
				 if (algorithmElement != null && keyElement != null && cipherElement != null)
				 {
					 gfbidumj algorithm = new gfbidumj();
					 algorithm.xcsupfxv( algorithmElement );
					 key = new gfbidump();
					 key.gcikkjmh( keyElement );
					 cipherData = new gfbidulz();
					 cipherData.cwnxofiz( cipherElement );
					 cipherStream = null;
					 plainStream = null;
					 StreamReader reader = null;
					 try
					 {
						 cipherStream = new MemoryStream( cipherData.mundebte );
						 plainStream = decryptor.hepnjhkw( algorithm, key, cipherStream );
						 // A null or zero-length decryption result is treated as a failure rather
						 // than as empty content.
						 if ( plainStream == null || plainStream.Length == 0 )
						 {
							 throw new CryptographicException( gfbiduld.fkeoucxq( gfbidvbk.oqvulxug( "", 60543 ) ) );
						 }
						 reader = new StreamReader( plainStream );
						 string xml = reader.ReadToEnd();
						 // This replaces every child of the parent, not just the node: a parent
						 // holding the encrypted node and one sibling ends up holding only the
						 // decrypted XML.
						 nodes[index].ParentNode.InnerXml = xml;
					 }
					 finally
					 {
						 // The streams are closed even when decryption or the InnerXml parse
						 // throws.
						 if ( cipherStream != null )
						 {
							 cipherStream.Close();
						 }
						 if ( plainStream != null )
						 {
							 plainStream.Close();
						 }
						 if ( reader != null )
						 {
							 reader.Close();
						 }
					 }
					 algorithm = null;
					 key = null;
					 cipherData = null;
				 }
				 algorithmElement = null;
				 keyElement = null;
				 cipherElement = null;
			 }

		 }

		 protected override System.Xml.XmlNodeList ynufnliu()
		 {
			 return null;
		 }

		 public override System.Object ynufnlix()
		 {
			 return document;
		 }

		 /// <summary>
		 /// Accepts XmlDocument or any subclass of it; a null or other type throws
		 /// ArgumentException.
		 /// </summary>
		 public override object ynufnlix(System.Type type)
		 {
			 if (type == null || (type != typeof(System.Xml.XmlDocument) && !type.IsSubclassOf(typeof(System.Xml.XmlDocument))))
			 {
				 throw new System.ArgumentException(gfbiduld.fkeoucxq(gfbidvbk.oqvulxug("", 60106)), gfbidvbk.oqvulxug("", 61452));
			 }
			 return ynufnlix();
		 }

		 /// <summary>
		 /// Node-list input is ignored; only the object overload does any work.
		 /// </summary>
		 public override void ynufnlit (System.Xml.XmlNodeList nodes)
		 {
		 }

		 public override void ynufnliv (System.Object input)
		 {
			 XmlElement rootElement = null;
			 XmlElement contentElement = null;
			 XmlNode removedElement = null;
			 // Without a source document, nothing can be selected, so this fails early.
			 if ( sfauhnuk == null )
			 {
				 throw new CryptographicException( gfbiduld.fkeoucxq( gfbidvbk.oqvulxug( "", 62545 ) ) );
			 }
			 document = new XmlDocument();
			 namespaceManager = new XmlNamespaceManager( document.NameTable );
			 // The prefixes are registered before the first lookup so that the XPath expressions
			 // can resolve them.
			 namespaceManager.AddNamespace( gfbidvbk.oqvulxug("", 62273), gfbidvbk.oqvulxug("", 59465) );
			 namespaceManager.AddNamespace( gfbidvbk.oqvulxug("", 57577), gfbidvbk.oqvulxug("", 59355) );
			 namespaceManager.AddNamespace( gfbidvbk.oqvulxug("", 62903), gfbidvbk.oqvulxug("", 63129) );
			 rootElement = sfauhnuk.SelectSingleNode( gfbidvbk.oqvulxug("", 60940), namespaceManager ) as XmlElement;
			 if ( rootElement == null )
			 {
				 throw new CryptographicException( gfbiduld.fkeoucxq( gfbidvbk.oqvulxug( "", 62627 ) ) );
			 }
			 // Set before the final InnerXml load so that whitespace inside the content is kept.
			 document.PreserveWhitespace = true;
			 removedElement = rootElement.SelectSingleNode( gfbidvbk.oqvulxug("", 58515), namespaceManager ) as XmlElement;
			 if ( removedElement != null )
			 {
				 // This edits the source document in sfauhnuk, not a copy.
				 removedElement.ParentNode.RemoveChild( removedElement );
			 }
			 contentElement = rootElement.SelectSingleNode( gfbidvbk.oqvulxug("", 62643), namespaceManager ) as XmlElement;
			 if ( contentElement == null )
			 {
				 throw new CryptographicException( gfbiduld.fkeoucxq( gfbidvbk.oqvulxug( "", 61195 ) ) );
			 }
			 XmlNodeList nodes = contentElement.SelectNodes( gfbidvbk.oqvulxug("", 57958), namespaceManager );
			 int count = nodes.Count;
			 for ( int index = 0; index < count; ++index )
			 {
				 // The root is skipped so that it is never detached, even if it matches.
				 if ( !Object.ReferenceEquals(nodes[index], rootElement) )

				 {
					 if ( nodes[index].LocalName == gfbidvbk.oqvulxug("", 62556) )
					 {
						 // This compares against the same URI value registered for the third
						 // prefix.
						 if ( nodes[index].NamespaceURI == gfbidvbk.oqvulxug("", 63129) )
						 {
							 nodes[index].ParentNode.RemoveChild( nodes[index] );
						 }
					 }
				 }
			 }
			 // Selected after the removals, so nodes that were detached are not decrypted.
			 XmlNodeList encryptedNodes = contentElement.SelectNodes( gfbidvbk.oqvulxug("", 61855), namespaceManager );
			 if ( encryptedNodes.Count > 0 )
			 {
				 if ( decryptor == null )
				 {
					 throw new CryptographicException( gfbiduld.fkeoucxq( gfbidvbk.oqvulxug( "", 61688 ) ) );
				 }
				 DecryptNodes( encryptedNodes, decryptor );
			 }
			 // Only the content element carries over; anything outside it in the source is
			 // dropped.
			 document.InnerXml = contentElement.OuterXml;
		 }
 }
}
