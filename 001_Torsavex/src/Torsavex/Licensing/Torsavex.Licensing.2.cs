/*
 * Supplies hex encoding and licence, elliptic-curve and number-encoding helpers for the
 * Torsavex.Licensing namespace. HexEncoder does its work inline. Outside HexEncoder and the curve
 * constructors, most properties and methods hand their work to VirtualMachine.Execute, passing a
 * numeric id, the instance (or null for static members) and a boxed argument array, then cast the
 * object it returns. The curve definition classes set up their identifier, name, curve and domain
 * parameters in their constructors. CurveDefinitions hands out a CurveDefinition by key size,
 * identifier bytes or key bytes, and EcdsaSigner pairs one with its own SecureRandom.
 */
using System;
using System.Net.Http;
using System.Management;
using System.Reflection;
using System.Collections;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.ComponentModel;
using System.Collections.Generic;
using Torsavex.Licensing;
using System.Runtime.CompilerServices;
using System.ComponentModel.Design.Serialization;
using System.Xml.Serialization;

namespace Torsavex.Licensing
{
	/// <summary>
	/// Turns a byte array, or a slice of one, into a string of two characters per byte, looked up
	/// in HexDigits.
	/// </summary>
	internal sealed class HexEncoder
	{
		
		
		/// <summary>
		/// Lookup table indexed by each digit value computed in Encode; every computed digit must
		/// fall inside its bounds.
		/// </summary>
		private static readonly char[] HexDigits;
		
		/// <summary>
		/// The private constructor stops instances from being created, so callers use only the
		/// static Encode overloads.
		/// </summary>
		private HexEncoder()
		{
		}
		
		internal static string Encode(byte[] data)
		{
			// Covers the whole array: the start comes from IntConstants and the end is
			// data.Length. A null array throws here when data.Length is read, before the null
			// check in the other overload runs.
			return Encode(data, (uint)IntConstants.Get(0), (uint)data.Length);
		}
		
		
		/// <summary>
		/// Reads bytes from start up to but not including end. A null array gives null rather than
		/// an exception. end must not exceed data.Length, or the indexing throws
		/// IndexOutOfRangeException.
		/// </summary>
		internal static string Encode(byte[] data, uint start, uint end)
		{
			string result = null;
			if (data != null)
			{
				// The buffer's length is the slice length times a constant from IntConstants. Each
				// byte fills two consecutive slots through position, which moves independently of
				// index.
				char[] chars = new char[(int)(end - start) * IntConstants.Get(4)];
				uint index = start;
				uint position = (uint)IntConstants.Get(0);
				while (index < end)
				{
					// The first character of each pair comes from masking the byte and shifting
					// the result right, both with IntConstants values, and the result is used as
					// an index into HexDigits.
					uint digit = (uint)((data[(int)index] & IntConstants.Get(34)) >> IntConstants.Get(14));
					chars[(int)position] = HexDigits[(int)digit];
					position += (uint)IntConstants.Get(1);
					// The second character comes from masking the same byte without a shift, so
					// each byte writes its two characters in a fixed order.
					digit = (uint)(data[(int)index] & IntConstants.Get(35));
					chars[(int)position] = HexDigits[(int)digit];
					position += (uint)IntConstants.Get(1);
					index += (uint)IntConstants.Get(1);
				}
				// The whole buffer becomes the string, including any slots the loop did not fill.
				result = new string(chars);
			}
			return result;
		}
	}
	/// <summary>
	/// Presents a Torsavex ILicense as a System.ComponentModel.License. It takes its ILicense in
	/// the constructor, and every property and Dispose call goes through VirtualMachine.Execute
	/// with this instance as the target.
	/// </summary>
	internal sealed class LicenseWrapper : System.ComponentModel.License, Torsavex.Licensing.ILicense
	{
		
		
		/// <summary>
		/// Set once in the constructor and known to be non-null from then on.
		/// </summary>
		private Torsavex.Licensing.ILicense innerLicense;
		
		public LicenseWrapper(Torsavex.Licensing.ILicense license)
		{
			// A null licence is refused at construction, so the wrapper never exists without an
			// inner licence.
			if (license == null)
			{
				throw new System.ArgumentNullException(Strings.Get(13916));
			}
			innerLicense = license;
		}
		
		
		~LicenseWrapper()
		{
			// The finalizer calls Dispose(bool) with the result of comparing an IntConstants value
			// against zero. This puts finalization and explicit disposal through the same private
			// method.
			Dispose(IntConstants.Get(0) != 0);
		}
		
		public System.Collections.Generic.ICollection<string> Assemblies
		{
			get
			
			{
				// Getters of this form resolve their own MethodBase from the current method handle
				// and the runtime type handle. They pass it along with this and no arguments, then
				// cast the result to the property type; an incompatible result throws
				// InvalidCastException.
				return (System.Collections.Generic.ICollection<string>)VirtualMachine.Execute(3201596, System.Reflection.MethodBase.GetMethodFromHandle(System.Reflection.MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, null);
			}
		}

		
		public System.Collections.Generic.ICollection<string> Components
		{
			get
			
			{
				return (System.Collections.Generic.ICollection<string>)VirtualMachine.Execute(3202346, System.Reflection.MethodBase.GetMethodFromHandle(System.Reflection.MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, null);
			}
		}

		
		public System.Nullable<System.DateTime> ExpireDate
		{
			get
			
			{
				return (System.Nullable<System.DateTime>)VirtualMachine.Execute(3202062, System.Reflection.MethodBase.GetMethodFromHandle(System.Reflection.MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, null);
			}
			set
			{
				// Setters wrap the incoming value in a one-element object array, boxing a nullable
				// DateTime. The call's return value is discarded.
				System.Object[] a = new System.Object[] { value };
				VirtualMachine.Execute(3203066, System.Reflection.MethodBase.GetMethodFromHandle(System.Reflection.MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, a);
			}
		}

		
		public System.Nullable<System.DateTime> SupportExpireDate
		{
			get
			
			{
				return (System.Nullable<System.DateTime>)VirtualMachine.Execute(3202781, System.Reflection.MethodBase.GetMethodFromHandle(System.Reflection.MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, null);
			}
			set
			{
				System.Object[] a = new System.Object[] { value };
				VirtualMachine.Execute(3199434, System.Reflection.MethodBase.GetMethodFromHandle(System.Reflection.MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, a);
			}
		}

		
		public System.Collections.Generic.ICollection<Torsavex.Licensing.Feature> Features
		{
			get
			
			{
				return (System.Collections.Generic.ICollection<Torsavex.Licensing.Feature>)VirtualMachine.Execute(3199148, System.Reflection.MethodBase.GetMethodFromHandle(System.Reflection.MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, null);
			}
		}

		
		public System.Collections.Generic.ICollection<Torsavex.Licensing.Field> Fields
		{
			get
			
			{
				return (System.Collections.Generic.ICollection<Torsavex.Licensing.Field>)VirtualMachine.Execute(3201390, System.Reflection.MethodBase.GetMethodFromHandle(System.Reflection.MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, null);
			}
		}

		
		public string Id
		{
			get
			
			{
				// Unlike the collection and date members, Id passes null instead of a resolved
				// MethodBase; Licensee, LicenseKey, Product and Type do the same.
				return (string)VirtualMachine.Execute(3199890, null, this, null);
			}
			set
			{
				System.Object[] a = new System.Object[] { value };
				VirtualMachine.Execute(3198019, null, this, a);
			}
		}

		
		public System.Nullable<System.DateTime> IssueDate
		{
			get
			
			{
				return (System.Nullable<System.DateTime>)VirtualMachine.Execute(3203814, System.Reflection.MethodBase.GetMethodFromHandle(System.Reflection.MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, null);
			}
			set
			{
				System.Object[] a = new System.Object[] { value };
				VirtualMachine.Execute(3204263, System.Reflection.MethodBase.GetMethodFromHandle(System.Reflection.MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, a);
			}
		}

		
		public Torsavex.Licensing.Licensee Licensee
		{
			get
			
			{
				return (Torsavex.Licensing.Licensee)VirtualMachine.Execute(3205005, null, this, null);
			}
			set
			{
				System.Object[] a = new System.Object[] { value };
				VirtualMachine.Execute(3204976, null, this, a);
			}
		}

		
		/// <summary>
		/// Overrides the abstract LicenseKey of System.ComponentModel.License, so code that holds
		/// this object only as a License still reaches the same call.
		/// </summary>
		public override string LicenseKey
		{
			get
			
			{
				return (string)VirtualMachine.Execute(3204695, null, this, null);
			}
		}

		
		public Torsavex.Licensing.Product Product
		{
			get
			
			{
				return (Torsavex.Licensing.Product)VirtualMachine.Execute(3209525, null, this, null);
			}
			set
			{
				System.Object[] a = new System.Object[] { value };
				VirtualMachine.Execute(3209249, null, this, a);
			}
		}

		
		public System.Collections.Generic.ICollection<Torsavex.Licensing.Restriction> Restrictions
		{
			get
			
			{
				return (System.Collections.Generic.ICollection<Torsavex.Licensing.Restriction>)VirtualMachine.Execute(3209998, System.Reflection.MethodBase.GetMethodFromHandle(System.Reflection.MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, null);
			}
		}

		
		public string Type
		{
			get
			
			{
				return (string)VirtualMachine.Execute(3209966, null, this, null);
			}
			set
			{
				System.Object[] a = new System.Object[] { value };
				VirtualMachine.Execute(3210705, null, this, a);
			}
		}

		
		public System.Nullable<int> Sites
		{
			get
			
			{
				return (System.Nullable<int>)VirtualMachine.Execute(3210431, System.Reflection.MethodBase.GetMethodFromHandle(System.Reflection.MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, null);
			}
			set
			{
				System.Object[] a = new System.Object[] { value };
				VirtualMachine.Execute(3211170, System.Reflection.MethodBase.GetMethodFromHandle(System.Reflection.MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, a);
			}
		}

		
		/// <summary>
		/// Overrides the abstract License.Dispose. It goes straight to VirtualMachine.Execute and
		/// does not call Dispose(bool) or GC.SuppressFinalize itself.
		/// </summary>
		public override void Dispose()
		{
			VirtualMachine.Execute(3210929, null, this, null);
		}
		
		private void Dispose(bool disposing)
		{
			System.Object[] a = new System.Object[] { disposing };
			// The flag is boxed as the sole argument, so one private path serves both the
			// finalizer and any other caller.
			VirtualMachine.Execute(3207666, null, this, a);
		}
	}
	/// <summary>
	/// Static entry points for getting a CurveDefinition from a key size, from identifier bytes or
	/// from key bytes. Each passes a null instance and casts the result to CurveDefinition.
	/// </summary>
	internal static class CurveDefinitions
	{
		
		
		public static CurveDefinition Create(Torsavex.Licensing.ECDsaKeySize keySize)
		{
			System.Object[] a = new System.Object[] { keySize };
			return (CurveDefinition)VirtualMachine.Execute(3200486, null, null, a);
		}
		
		public static CurveDefinition FromIdentifier(byte[] data)
		{
			System.Object[] a = new System.Object[] { data };
			return (CurveDefinition)VirtualMachine.Execute(3200756, null, null, a);
		}
		
		/// <summary>
		/// Takes raw key bytes rather than an identifier, so the curve is worked out from the key
		/// data itself.
		/// </summary>
		public static CurveDefinition FromKey(byte[] data)
		{
			System.Object[] a = new System.Object[] { data };
			return (CurveDefinition)VirtualMachine.Execute(3352608, null, null, a);
		}
	}
	/// <summary>
	/// Curve definition whose prime-field curve is built from explicit parameters rather than
	/// looked up by name. Its getters return their values through VirtualMachine.Execute.
	/// </summary>
	internal sealed class CustomCurveDefinition : CurveDefinition
	{
		
		
		private byte[] identifier;
		
		private EllipticCurve curve;
		
		private EcDomainParameters parameters;
		
		private string name;
		
		public Torsavex.Licensing.ECDsaKeySize KeySize
		{
			get
			
			{
				return (Torsavex.Licensing.ECDsaKeySize)VirtualMachine.Execute(3353345, null, this, null);
			}
		}

		
		public byte[] Identifier
		{
			get
			
			{
				return (byte[])VirtualMachine.Execute(3353312, null, this, null);
			}
		}

		
		public EllipticCurve Curve
		{
			get
			
			{
				return (EllipticCurve)VirtualMachine.Execute(3354045, null, this, null);
			}
		}

		
		public EcDomainParameters Parameters
		{
			get
			
			{
				return (EcDomainParameters)VirtualMachine.Execute(3353753, null, this, null);
			}
		}

		
		public string Name
		{
			get
			
			{
				return (string)VirtualMachine.Execute(3353722, null, this, null);
			}
		}

		
		public CustomCurveDefinition()
		{
			// The identifier is a BigInt parsed from a string and converted back to bytes, giving
			// the byte form that identifies this curve.
			identifier = BigIntegerConverter.ToBytes(new BigInt(Strings.Get(2952)));
			name = Strings.Get(2608);
			// The field prime, the coefficients a and b, and the order are all parsed with the
			// same radix taken from IntConstants.
			BigInt q = new BigInt(Strings.Get(2989), IntConstants.Get(17));
			BigInt a = new BigInt(Strings.Get(2319), IntConstants.Get(17));
			BigInt b = new BigInt(Strings.Get(3053), IntConstants.Get(17));
			BigInt order = new BigInt(Strings.Get(2282), IntConstants.Get(17));
			// FpCurve combines the prime q with a and b. The generator below must be a point on
			// this curve for DecodePoint to yield it.
			curve = new FpCurve(q, a, b);
			// The generator is stored as an encoded point string; it is hex-decoded into bytes,
			// then decoded by the curve.
			EcPoint generator = curve.DecodePoint(HexDecoder.Decode(Strings.Get(3881)));
			// Unlike the named definitions, this passes no cofactor, only the curve, generator and
			// order.
			parameters = new EcDomainParameters(curve, generator, order);
		}
	}
	/// <summary>
	/// Curve definition taken from a named curve table. The constructor copies that entry's curve,
	/// generator G, order N and cofactor H into its own fields.
	/// </summary>
	internal sealed class NamedCurveDefinitionA : CurveDefinition
	{
		
		
		private byte[] identifier;
		
		private EllipticCurve curve;
		
		private EcDomainParameters parameters;
		
		private string name;
		
		public Torsavex.Licensing.ECDsaKeySize KeySize
		{
			get
			
			{
				return (Torsavex.Licensing.ECDsaKeySize)VirtualMachine.Execute(3354458, null, this, null);
			}
		}

		
		public byte[] Identifier
		{
			get
			
			{
				return (byte[])VirtualMachine.Execute(3354169, null, this, null);
			}
		}

		
		public EllipticCurve Curve
		{
			get
			
			{
				return (EllipticCurve)VirtualMachine.Execute(3350809, null, this, null);
			}
		}

		
		public EcDomainParameters Parameters
		{
			get
			
			{
				return (EcDomainParameters)VirtualMachine.Execute(3350778, null, this, null);
			}
		}

		
		public string Name
		{
			get
			
			{
				return (string)VirtualMachine.Execute(3351510, null, this, null);
			}
		}

		
		public NamedCurveDefinitionA()
		{
			identifier = BigIntegerConverter.ToBytes(new BigInt(Strings.Get(536)));
			name = Strings.Get(888);
			// If GetByName returns null, reading curveParameters.Curve below throws
			// NullReferenceException and construction fails.
			NamedCurveParameters curveParameters = NamedCurves.GetByName(Strings.Get(526));
			curve = curveParameters.Curve;
			// The cofactor H is passed along with G and N, so these parameters carry all four
			// values of the table entry.
			parameters = new EcDomainParameters(curveParameters.Curve, curveParameters.G, curveParameters.N, curveParameters.H);
		}
	}
	/// <summary>
	/// Same construction as NamedCurveDefinitionA, with a different identifier, name and table
	/// entry.
	/// </summary>
	internal sealed class NamedCurveDefinitionB : CurveDefinition
	{
		
		
		private byte[] identifier;
		
		private EllipticCurve curve;
		
		private EcDomainParameters parameters;
		
		private string name;
		
		public Torsavex.Licensing.ECDsaKeySize KeySize
		{
			get
			
			{
				return (Torsavex.Licensing.ECDsaKeySize)VirtualMachine.Execute(3351221, null, this, null);
			}
		}

		
		public byte[] Identifier
		{
			get
			
			{
				return (byte[])VirtualMachine.Execute(3351953, null, this, null);
			}
		}

		
		public EllipticCurve Curve
		{
			get
			
			{
				return (EllipticCurve)VirtualMachine.Execute(3351923, null, this, null);
			}
		}

		
		public EcDomainParameters Parameters
		{
			get
			
			{
				return (EcDomainParameters)VirtualMachine.Execute(3351621, null, this, null);
			}
		}

		
		public string Name
		{
			get
			
			{
				return (string)VirtualMachine.Execute(3352347, null, this, null);
			}
		}

		
		public NamedCurveDefinitionB()
		{
			identifier = BigIntegerConverter.ToBytes(new BigInt(Strings.Get(2249)));
			name = Strings.Get(2679);
			NamedCurveParameters curveParameters = NamedCurves.GetByName(Strings.Get(2551));
			curve = curveParameters.Curve;
			parameters = new EcDomainParameters(curveParameters.Curve, curveParameters.G, curveParameters.N, curveParameters.H);
		}
	}
	/// <summary>
	/// Same construction as the other named definitions, except that its identifier string is
	/// parsed with a radix from IntConstants.
	/// </summary>
	internal sealed class NamedCurveDefinitionC : CurveDefinition
	{
		
		
		private byte[] identifier;
		
		private EllipticCurve curve;
		
		private EcDomainParameters parameters;
		
		private string name;
		
		public Torsavex.Licensing.ECDsaKeySize KeySize
		{
			get
			
			{
				return (Torsavex.Licensing.ECDsaKeySize)VirtualMachine.Execute(3352309, null, this, null);
			}
		}

		
		public byte[] Identifier
		{
			get
			
			{
				return (byte[])VirtualMachine.Execute(3357144, null, this, null);
			}
		}

		
		public EllipticCurve Curve
		{
			get
			
			{
				return (EllipticCurve)VirtualMachine.Execute(3356856, null, this, null);
			}
		}

		
		public EcDomainParameters Parameters
		{
			get
			
			{
				return (EcDomainParameters)VirtualMachine.Execute(3357589, null, this, null);
			}
		}

		
		public string Name
		{
			get
			
			{
				return (string)VirtualMachine.Execute(3357984, null, this, null);
			}
		}

		
		public NamedCurveDefinitionC()
		{
			identifier = BigIntegerConverter.ToBytes(new BigInt(Strings.Get(4087), IntConstants.Get(17)));
			name = Strings.Get(2087);
			NamedCurveParameters curveParameters = NamedCurves.GetByName(Strings.Get(3965));
			curve = curveParameters.Curve;
			parameters = new EcDomainParameters(curveParameters.Curve, curveParameters.G, curveParameters.N, curveParameters.H);
		}
	}
	/// <summary>
	/// Parses its identifier with an explicit radix, like NamedCurveDefinitionC, and looks up its
	/// own named table entry.
	/// </summary>
	internal sealed class NamedCurveDefinitionD : CurveDefinition
	{
		
		
		private byte[] identifier;
		
		private EllipticCurve curve;
		
		private EcDomainParameters parameters;
		
		private string name;
		
		public Torsavex.Licensing.ECDsaKeySize KeySize
		{
			get
			
			{
				return (Torsavex.Licensing.ECDsaKeySize)VirtualMachine.Execute(3357549, null, this, null);
			}
		}

		
		public byte[] Identifier
		{
			get
			
			{
				return (byte[])VirtualMachine.Execute(3204092, null, this, null);
			}
		}

		
		public EllipticCurve Curve
		{
			get
			
			{
				return (EllipticCurve)VirtualMachine.Execute(3178085, null, this, null);
			}
		}

		
		public EcDomainParameters Parameters
		{
			get
			
			{
				return (EcDomainParameters)VirtualMachine.Execute(3175337, null, this, null);
			}
		}

		
		public string Name
		{
			get
			
			{
				return (string)VirtualMachine.Execute(3175047, null, this, null);
			}
		}

		
		public NamedCurveDefinitionD()
		{
			identifier = BigIntegerConverter.ToBytes(new BigInt(Strings.Get(3818), IntConstants.Get(17)));
			name = Strings.Get(3464);
			NamedCurveParameters curveParameters = NamedCurves.GetByName(Strings.Get(3379));
			curve = curveParameters.Curve;
			parameters = new EcDomainParameters(curveParameters.Curve, curveParameters.G, curveParameters.N, curveParameters.H);
		}
	}
	/// <summary>
	/// Holds no state; Verify is its only operation, and it takes the data, signature and public
	/// key on each call.
	/// </summary>
	internal sealed class SignatureVerifier
	{
		
		
		public SignatureVerifier()
		{
		}
		
		public bool Verify(string data, byte[] signature, byte[] publicKey)
		{
			System.Object[] a = new System.Object[] { data, signature, publicKey };
			return (bool)VirtualMachine.Execute(3152187, null, this, a);
		}
	}
	/// <summary>
	/// Pairs one CurveDefinition with a SecureRandom owned by the signer. Key pair encoding,
	/// decoding, generation, signing and verification are forwarded with this instance.
	/// </summary>
	internal sealed class EcdsaSigner
	{
		
		
		/// <summary>
		/// Created afresh per signer, so separate signers do not share a random source.
		/// </summary>
		private SecureRandom random;
		
		private CurveDefinition curveDefinition;
		
		public CurveDefinition Definition
		{
			get
			
			{
				return (CurveDefinition)VirtualMachine.Execute(3151893, null, this, null);
			}
		}

		
		public EcdsaSigner(CurveDefinition definition)
		{
			random = new SecureRandom();
			// The definition is stored as given, without a null check; the Definition getter goes
			// through VirtualMachine.Execute rather than reading this field directly.
			curveDefinition = definition;
		}
		
		public byte[] EncodeKeyPair(EcdsaKeyPair keyPair)
		{
			System.Object[] a = new System.Object[] { keyPair };
			return (byte[])VirtualMachine.Execute(3153361, null, this, a);
		}
		
		public EcdsaKeyPair DecodeKeyPair(byte[] data)
		{
			System.Object[] a = new System.Object[] { data };
			return (EcdsaKeyPair)VirtualMachine.Execute(3153559, null, this, a);
		}
		
		public EcdsaKeyPair GenerateKeyPair()
		{
			return (EcdsaKeyPair)VirtualMachine.Execute(3149876, null, this, null);
		}
		
		public byte[] Sign(string data, byte[] privateKey)
		{
			System.Object[] a = new System.Object[] { data, privateKey };
			return (byte[])VirtualMachine.Execute(3150907, null, this, a);
		}
		
		public bool Verify(string data, byte[] signature, byte[] publicKey)
		{
			System.Object[] a = new System.Object[] { data, signature, publicKey };
			return (bool)VirtualMachine.Execute(3172525, null, this, a);
		}
	}
	/// <summary>
	/// SecureRandom subclass built only through Create from caller-supplied byte arrays; both
	/// NextBytes overrides are forwarded with this instance.
	/// </summary>
	internal sealed class FixedSecureRandom : SecureRandom
	{
		
		
		/// <summary>
		/// Keeps a reference to the array passed to the private constructor; the constructor does
		/// not copy it.
		/// </summary>
		private byte[] data;
		
		/// <summary>
		/// Starts at zero by default, since no constructor sets it.
		/// </summary>
		private int position;
		
		private FixedSecureRandom(byte[] values)
		{
			data = values;
		}
		
		public static FixedSecureRandom Create(params byte[][] values)
		{
			// The whole jagged array from the params argument goes in as a single element of the
			// argument array.
			System.Object[] a = new System.Object[] { values };
			return (FixedSecureRandom)VirtualMachine.Execute(3206666, null, null, a);
		}
		
		public override void NextBytes(byte[] buffer)
		{
			System.Object[] a = new System.Object[] { buffer };
			VirtualMachine.Execute(3203380, null, this, a);
		}
		
		/// <summary>
		/// Takes the buffer with offset and count, so only part of a caller's buffer need be
		/// filled.
		/// </summary>
		public override void NextBytes(byte[] buffer, int offset, int count)
		{
			System.Object[] a = new System.Object[] { buffer, offset, count };
			VirtualMachine.Execute(3182134, null, this, a);
		}
	}
	/// <summary>
	/// Converts int and ulong values to and from text written with a caller-supplied digit
	/// alphabet.
	/// </summary>
	internal static class NumberEncoding
	{
		
		
		public static string Encode(int value, string digits)
		{
			System.Object[] a = new System.Object[] { value, digits };
			return (string)VirtualMachine.Execute(3301971, null, null, a);
		}
		
		public static string Encode(ulong value, string digits)
		{
			System.Object[] a = new System.Object[] { value, digits };
			return (string)VirtualMachine.Execute(3295657, null, null, a);
		}
		
		public static bool TryDecode(string text, string digits, out int value)
		{
			// The out value is set first so it can be boxed into the argument array. If the call
			// leaves that slot alone, the caller gets default(int).
			value = default(int);
			System.Object[] a = new System.Object[] { text, digits, value };
			bool z = (bool)VirtualMachine.Execute(3283150, null, null, a);
			// The result is read back from slot 2 after the call; anything there other than a
			// boxed int throws InvalidCastException.
			value = (int)a[2];
			return z;
		}
		
		public static bool TryDecode(string text, string digits, out ulong value)
		{
			value = default(ulong);
			System.Object[] a = new System.Object[] { text, digits, value };
			bool z = (bool)VirtualMachine.Execute(3286049, null, null, a);
			// Same read-back as the int overload, but the slot must hold a boxed ulong; the
			// returned flag is passed on unchanged.
			value = (ulong)a[2];
			return z;
		}
	}
}
