/*
 * Holds two positive ByteSource values in modulus and exponent, taken from caller arguments or
 * parsed out of a ComponentCollection. The public constructor checks null and sign before
 * assigning. The private one checks Kind, then reads two indexed components through
 * ComponentHandle.Parse and keeps each Value. Access and encoding forward to CallDispatcher.
 */
using System;
using System.Security;
using System.Security.Cryptography;

sealed class PublicKeyInfo : BindingBase
{
	ByteSource modulus;

	ByteSource exponent;
		public static PublicKeyInfo FromObject(object value)
		{
			return (PublicKeyInfo)CallDispatcher
				.Invoke("\uE6A8", value);
		}

		public
		PublicKeyInfo(ByteSource first, ByteSource second)
		{
			// The null checks run before the sign checks, so Sign is never read on a null
			// argument.
			if (first == null)
			{
				throw new ArgumentNullException("privateExponent");
			}
			if (second == null)
			{
				throw new ArgumentNullException("publicExponent");
			}
			// A Sign equal to the ResourceLookup3.GetInt(0) result is rejected along with smaller
			// ones.
			if (first.Sign <= ResourceLookup3.GetInt(0))
			{
				throw new ArgumentException("Private exponent must be positive.", "privateExponent");
			}
			if (second.Sign <= ResourceLookup3.GetInt(0))
			{
				throw new ArgumentException("Public exponent must be positive.", "publicExponent");
			}
			// Fields are set only after all four checks pass, so a rejected call stores nothing.
			modulus = first;
			exponent = second;
		}

		PublicKeyInfo(ComponentCollection parameters)
		{
			if (parameters
				.Kind != ResourceLookup3.GetInt(13))
			{
				throw new ArgumentException(
					"Unknown algorithm type: " + parameters.Kind);
			}
			modulus =
				ComponentHandle
				.Parse(parameters[ResourceLookup3.GetInt(0)])
				.Value;
			exponent =
				ComponentHandle
				.Parse(parameters[ResourceLookup3.GetInt(1)])
				.Value;
		}

		public ByteSource Modulus
		{
			get
			{
				return (ByteSource)CallDispatcher
					.Invoke("\uE6A9", this);
			}
		}

		public ByteSource Exponent
		{
			get
			{
				return (ByteSource)CallDispatcher
					.Invoke("\uE6AA", this);
			}
		}

		public override BindingSource EncodeValue()
		{
			return (BindingSource)CallDispatcher
				.Invoke("\uE6AB", this);
		}
	}
