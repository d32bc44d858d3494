using System;

namespace Crownwood.DotNetMagic.Licensing
{
	/// <summary>
	/// ContentInfo ::= SEQUENCE {
	///  contentType ContentType,
	///  content [0] EXPLICIT ANY DEFINED BY contentType OPTIONAL }
	/// 
	/// ContentType ::= OBJECT IDENTIFIER
	/// 
	/// </summary>
	/// <remarks>
	/// As of PKCS 7 in a signed message, no content attribute is supplied.
	/// </remarks>
	internal sealed class ASN1ContentInfo : iiykpqab
	{
		private iiykpqbt contentType; // contentType = OBJECT IDENTIFIER
		private iiykpqbt content; // content [0] EXPLICIT ANY DEFINED BY contentType OPTIONAL 
		private iiykpqbt opaque; // Opaque field of BER data

		/// <summary>
		/// Initializes a new instance of the <see cref="ASN1ContentInfo"/> class.
		/// </summary>
		/// <param name="contentType">The content type.</param>
		/// <param name="content">The content.</param>
		public ASN1ContentInfo(iiykpqbt contentType, iiykpqbt content) : this(contentType, content, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ASN1ContentInfo"/> class.
		/// </summary>
		/// <param name="contentType">The content type.</param>
		/// <param name="content">The content.</param>
		/// <param name="opaque">The Opaque BER data.</param>
		public ASN1ContentInfo(iiykpqbt contentType, iiykpqbt content, iiykpqbt opaque)
		{
			if (contentType == null)
			{
				throw new System.ArgumentNullException(iiykpqeg.cpuhcaaz("\x001e\x0036\x002d\x002f\x0036\x0039\x00bd\x00c1\x00c2\x00c1\x006f\x007c\x0069\x0066\x0068\x007b\x0068\x00cc\x00c8\x0003\x0005\x0006\x00ff\x0009\x0001\x001b\x001a\x0010", 62103));
			}
			if (content == null)
			{
				throw new System.ArgumentNullException(iiykpqeg.cpuhcaaz("\x0024\x002a\x0033\x0033\x0023\x0020\x00a3\x00b4\x00a5\x0046\x006d\x0036\x0064\x002b\x0060\x003a\x0033\x00b6\x00bf\x00b0", 58885));
			}
			this.contentType  = contentType;
			this.content  = content;
            this.opaque = opaque;
		}

		/// <summary>
		/// Writes the ASN.1 representation of this object
		/// </summary>
		public override iiykpqag yywnqffi()
		{
			iiykpqac contentInfo = new iiykpqac(new iiykpqab[]{contentType, content});
			if (opaque != null)
			{
			    contentInfo.lmoagjby(new iiykpqab[]{opaque});
			}

			return new iiykpqct(contentInfo);
		}


	}
}
