/*
 * Turns the XmlDocument held in hhhtljwm into a new XmlDocument built from one selected content
 * element. vpbyjjby does all of the work and must run before vpbyjjca, which returns null until
 * then. It removes one selected element and some matching nodes. When encrypted nodes are found,
 * DecryptNodes passes each one's cipher bytes through the decryptor and writes the plain text back
 * into the tree.
 */
using System;
using System.IO;
using System.Xml;
using System.Security.Cryptography;

internal sealed class wohvulpk : wohvulpc
{
	private XmlNamespaceManager namespaceManager;

	private XmlDocument document;

	private wohvulpl decryptor;

	private Type[] inputTypes = new Type[]
	{
		typeof(XmlDocument)
	};

	private Type[] outputTypes = new Type[]
	{
		typeof(XmlDocument)
	};

	public wohvulpk()
	{
		hhhtljwk = wohvumdg.wwilrnpc("", 63455);
	}

	public override Type[] tuqvnwcj => inputTypes;

	public override Type[] tuqvnwck => outputTypes;

	/// <summary>
	/// A node is decrypted only when all three child elements are found; any other node is skipped
	/// without error. Setting the parent's InnerXml replaces every child of that parent, not only
	/// the encrypted node.
	/// </summary>
	private void DecryptNodes(XmlNodeList encryptedNodes, wohvulpl nodeDecryptor)
	{
		XmlElement methodElement = null;
		XmlElement keyInfoElement = null;
		XmlElement cipherElement = null;
		wohvulof method = null;
		wohvulol keyInfo = null;
		wohvulnv cipherData = null;
		MemoryStream cipherStream = null;
		Stream plainStream = null;
		// Count is read once, and the loop then indexes the list while the document changes under
		// it.
		int count = encryptedNodes.Count;
		for (int i = 0; i < count; i++)
		{
			methodElement = encryptedNodes[i].SelectSingleNode(wohvumdg.wwilrnpc("", 63220), namespaceManager) as XmlElement;
			keyInfoElement = encryptedNodes[i].SelectSingleNode(wohvumdg.wwilrnpc("", 63029), namespaceManager) as XmlElement;
			cipherElement = encryptedNodes[i].SelectSingleNode(wohvumdg.wwilrnpc("", 61120), namespaceManager) as XmlElement;
			if (methodElement != null && keyInfoElement != null && cipherElement != null)
			{
				method = new wohvulof();
				keyInfo = new wohvulol();
				cipherData = new wohvulnv();
				method.dxiydiea(methodElement);
				keyInfo.pwadkgty(keyInfoElement);
				cipherData.oncqfqsg(cipherElement);
				cipherStream = null;
				plainStream = null;
				StreamReader streamReader = null;
				try
				{
					cipherStream = new MemoryStream(cipherData.ybwfhpir);
					plainStream = decryptor.kqsdeyro(method, keyInfo, cipherStream);
					// A null or zero-length result is treated as a failure instead of writing
					// empty content into the parent.
					if (plainStream == null || plainStream.Length == 0)
					{
						throw new CryptographicException(wohvulmz.pyxdadbj(wohvumdg.wwilrnpc("", 58967)));
					}
					// StreamReader uses a byte order mark if one is present and otherwise reads
					// UTF-8.
					streamReader = new StreamReader(plainStream);
					string text = streamReader.ReadToEnd();
					encryptedNodes[i].ParentNode.InnerXml = text;
				}
				finally
				{
					// The streams are closed here, so they are released even when the decryptor or
					// the InnerXml assignment throws.
					if (cipherStream != null)
					{
						cipherStream.Close();
					}
					if (plainStream != null)
					{
						plainStream.Close();
					}
					if (streamReader != null)
					{
						streamReader.Close();
					}
				}
				method = null;
				keyInfo = null;
				cipherData = null;
			}
			methodElement = null;
			keyInfoElement = null;
			cipherElement = null;
		}
	}

	protected override XmlNodeList vpbyjjbx()
	{
		return null;
	}

	public override object vpbyjjca()
	{
		return document;
	}

	public override object vpbyjjca(Type type)
	{
		if (type != typeof(XmlDocument) && !type.IsSubclassOf(typeof(XmlDocument)))
		{
			throw new ArgumentException(wohvulmz.pyxdadbj(wohvumdg.wwilrnpc("", 59668)), wohvumdg.wwilrnpc("", 60391));
		}
		return vpbyjjca();
	}

	/// <summary>
	/// Node-list input is ignored, so content is loaded only through vpbyjjby.
	/// </summary>
	public override void vpbyjjbw(XmlNodeList nodeList)
	{
	}

	/// <summary>
	/// The source is hhhtljwm, not the input argument, and it must be set beforehand.
	/// </summary>
	public override void vpbyjjby(object input)
	{
		if (hhhtljwm == null)
		{
			throw new CryptographicException(wohvulmz.pyxdadbj(wohvumdg.wwilrnpc("", 60360)));
		}
		document = new XmlDocument();
		// This keeps the whitespace of the copied content when InnerXml is assigned at the end.
		document.PreserveWhitespace = true;
		// The XPath queries against hhhtljwm and in DecryptNodes resolve their prefixes through
		// this manager.
		namespaceManager = new XmlNamespaceManager(document.NameTable);
		namespaceManager.AddNamespace(wohvumdg.wwilrnpc("", 62072), wohvumdg.wwilrnpc("", 61172));
		namespaceManager.AddNamespace(wohvumdg.wwilrnpc("", 59612), wohvumdg.wwilrnpc("", 60111));
		namespaceManager.AddNamespace(wohvumdg.wwilrnpc("", 62383), wohvumdg.wwilrnpc("", 60773));
		XmlElement rootElement = null;
		XmlElement contentElement = null;
		XmlElement signatureElement = null;
		rootElement = hhhtljwm.SelectSingleNode(wohvumdg.wwilrnpc("", 58288), namespaceManager) as XmlElement;
		if (rootElement == null)
		{
			throw new CryptographicException(wohvulmz.pyxdadbj(wohvumdg.wwilrnpc("", 58925)));
		}
		signatureElement = rootElement.SelectSingleNode(wohvumdg.wwilrnpc("", 58207), namespaceManager) as XmlElement;
		if (signatureElement != null)
		{
			// The removal happens in the source tree held by hhhtljwm, before the content element
			// is copied.
			signatureElement.ParentNode.RemoveChild(signatureElement);
		}
		contentElement = rootElement.SelectSingleNode(wohvumdg.wwilrnpc("", 60555), namespaceManager) as XmlElement;
		if (contentElement == null)
		{
			throw new CryptographicException(wohvulmz.pyxdadbj(wohvumdg.wwilrnpc("", 57374)));
		}
		XmlNodeList childNodes = contentElement.SelectNodes(wohvumdg.wwilrnpc("", 60557), namespaceManager);
		int count = childNodes.Count;
		for (int i = 0; i < count; i++)
		{
			// The rootElement check stops the outer element from being removed even if it matches
			// the name and namespace.
			if (childNodes[i] != rootElement && childNodes[i].LocalName == wohvumdg.wwilrnpc("", 61902) && childNodes[i].NamespaceURI == wohvumdg.wwilrnpc("", 60773))
			{
				childNodes[i].ParentNode.RemoveChild(childNodes[i]);
			}
		}
		XmlNodeList encryptedNodes = contentElement.SelectNodes(wohvumdg.wwilrnpc("", 58853), namespaceManager);
		// A decryptor is needed only when at least one encrypted node is selected.
		if (encryptedNodes.Count > 0)
		{
			if (decryptor == null)
			{
				throw new CryptographicException(wohvulmz.pyxdadbj(wohvumdg.wwilrnpc("", 58177)));
			}
			DecryptNodes(encryptedNodes, decryptor);
		}
		// contentElement becomes the root of the new document, and anything outside it is dropped.
		document.InnerXml = contentElement.OuterXml;
	}
}
