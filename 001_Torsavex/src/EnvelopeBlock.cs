/*
 * Pairs a ProxyFactory header with an EncodedBlob payload, built either from caller values or by
 * parsing a ComponentCollection. The public constructors wrap content or raw bytes in a new
 * EncodedBlob, and the private one checks Kind and then parses two components by index.
 * FromObject, the property getters and both encode methods forward to CallDispatcher.
 */
using System;
using System.Security;
using System.Security.Cryptography;

sealed class EnvelopeBlock : BindingBase
{
	/// <summary>
	/// Readonly and set by every constructor.
	/// </summary>
	readonly ProxyFactory header;

	readonly EncodedBlob payload;
		public static EnvelopeBlock FromObject(object value)
		{
			return (EnvelopeBlock)CallDispatcher
				.Invoke("\uE6A2", value);
		}

		public
		EnvelopeBlock(ProxyFactory algorithm, BindingBase content)
		{
			payload =
				new EncodedBlob(content);
			header = algorithm;
		}

		public
		EnvelopeBlock(ProxyFactory algorithm, byte[] data)
		{
			payload =
				new EncodedBlob(data);
			header = algorithm;
		}

		EnvelopeBlock(ComponentCollection parameters)
		{
			// Kind is checked before any component is read, so a wrong Kind fails before parsing
			// and the message reports the actual Kind.
			if (parameters
				.Kind != ResourceLookup3.GetInt(13))
			{
				throw new ArgumentException(
					"Unknown algorithm type: " + parameters.Kind,
					"parameters");
			}
			header =
				ProxyFactory.Parse(parameters[ResourceLookup3.GetInt(0)]);
			payload =
				EncodedBlob.Parse((object)parameters[ResourceLookup3.GetInt(1)]);
		}

		public ProxyFactory Header
		{
			get
			{
				return (ProxyFactory)CallDispatcher
					.Invoke("\uE6A3", this);
			}
		}

		public BindingSource Encode()
		{
			return (BindingSource)CallDispatcher
				.Invoke("\uE6A4", this);
		}

		public EncodedBlob Payload
		{
			get
			{
				return (EncodedBlob)CallDispatcher
					.Invoke("\uE6A5", this);
			}
		}

		public override BindingSource EncodeValue()
		{
			return (BindingSource)CallDispatcher
				.Invoke("\uE6A6", this);
		}
	}
