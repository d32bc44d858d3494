/*
 * Writes a list of licenses through a writer of type vyxtngvu, holding four key byte arrays and an
 * ISignatureProvider. Process takes the list. The private helpers each take that writer together
 * with a license, licensee or restriction, or test whether a license has a signature, whether a
 * licensee is present and whether a restriction is supported. Every helper forwards its arguments
 * to vyxtnhgc.jomalnti: instance helpers pass this, static ones pass null, and some also pass
 * their own MethodBase.
 */
using System.Collections.Generic;
using Torsavex.Licensing;
internal sealed class LicenseSigner
{
	/// <summary>
	/// primaryKey and secondaryKey are exposed through getters only, so outside code can read them
	/// but not replace them.
	/// </summary>
	private byte[] primaryKey;
	private byte[] secondaryKey;
	private byte[] extraKey;
	private byte[] additionalKey;
	private ISignatureProvider signatureProvider;
	public byte[] PrimaryKey
	{
		get
		{
			return (byte[])vyxtnhgc.jomalnti(5660518, null, this, null);
		}
	}
	public byte[] SecondaryKey
	{
		get
		{
			return (byte[])vyxtnhgc.jomalnti(5660238, null, this, null);
		}
	}
	/// <summary>
	/// The getter goes through vyxtnhgc.jomalnti while the setter writes extraKey directly, and the
	/// constructor leaves extraKey null.
	/// </summary>
	public byte[] ExtraKey
	{
		get
		{
			return (byte[])vyxtnhgc.jomalnti(5659927, null, this, null);
		}
		set
		{
			this.extraKey = value;
		}
	}
	/// <summary>
	/// A plain field-backed property, unlike the key getters above; the constructor assigns its
	/// first array through this setter.
	/// </summary>
	public byte[] AdditionalKey
	{
		get
		{
			return this.additionalKey;
		}
		set
		{
			this.additionalKey = value;
		}
	}
	/// <summary>
	/// Not set by the constructor, so it stays null until a caller assigns a provider.
	/// </summary>
	public ISignatureProvider SignatureProvider
	{
		get
		{
			return this.signatureProvider;
		}
		set
		{
			this.signatureProvider = value;
		}
	}
	/// <summary>
	/// All three arrays get the same length from vyxtnhfs.jomalnso(1), and every element starts at
	/// zero, as in any new byte array.
	/// </summary>
	public LicenseSigner()
	{
		this.primaryKey = new byte[vyxtnhfs.jomalnso(1)];
		this.secondaryKey = new byte[vyxtnhfs.jomalnso(1)];
		this.AdditionalKey = new byte[vyxtnhfs.jomalnso(1)];
	}
	/// <summary>
	/// The whole list travels as the single argument element. The MethodBase passed with it is
	/// resolved with this.GetType(), and because the class is sealed that type is always
	/// LicenseSigner.
	/// </summary>
	internal void Process(IList<ILicense> licenses)
	{
		object[] array = new object[]
		{
			licenses
		};
		vyxtnhgc.jomalnti(5656580, System.Reflection.MethodBase.GetMethodFromHandle(System.Reflection.MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, array);
	}
	private bool CheckLicense(ILicense license)
	{
		object[] array = new object[]
		{
			license
		};
		return (bool)vyxtnhgc.jomalnti(5654126, System.Reflection.MethodBase.GetMethodFromHandle(System.Reflection.MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, array);
	}
	/// <summary>
	/// Takes no arguments, so the call receives a null argument array together with the instance.
	/// </summary>
	private byte[] BuildKey()
	{
		return (byte[])vyxtnhgc.jomalnti(5654788, null, this, null);
	}
	/// <summary>
	/// The writer and the license go in that order, and the bool result is unboxed from the
	/// returned object.
	/// </summary>
	private bool TryWriteSignature(vyxtngvu writer, ILicense license)
	{
		object[] array = new object[]
		{
			writer,
			license
		};
		return (bool)vyxtnhgc.jomalnti(5654633, null, this, array);
	}
	private void WriteHeader(vyxtngvu writer, ILicense license)
	{
		object[] array = new object[]
		{
			writer,
			license
		};
		vyxtnhgc.jomalnti(5655745, System.Reflection.MethodBase.GetMethodFromHandle(System.Reflection.MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, array);
	}
	private void WriteFields(vyxtngvu writer, ILicense license)
	{
		object[] array = new object[]
		{
			writer,
			license
		};
		vyxtnhgc.jomalnti(5648980, null, this, array);
	}
	private bool HasSignature(ILicense license)
	{
		object[] array = new object[]
		{
			license
		};
		return (bool)vyxtnhgc.jomalnti(5648616, System.Reflection.MethodBase.GetMethodFromHandle(System.Reflection.MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, array);
	}
	private void WriteLicenseData(vyxtngvu writer, ILicense license)
	{
		object[] array = new object[]
		{
			writer,
			license
		};
		vyxtnhgc.jomalnti(5649963, null, this, array);
	}
	private void WriteRestrictions(vyxtngvu writer, ILicense license)
	{
		object[] array = new object[]
		{
			writer,
			license
		};
		vyxtnhgc.jomalnti(5652246, System.Reflection.MethodBase.GetMethodFromHandle(System.Reflection.MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, array);
	}
	/// <summary>
	/// Takes a single Restriction instead of a license, passing its own MethodBase along with this.
	/// </summary>
	private void WriteRestriction(vyxtngvu writer, Restriction restriction)
	{
		object[] array = new object[]
		{
			writer,
			restriction
		};
		vyxtnhgc.jomalnti(5647289, System.Reflection.MethodBase.GetMethodFromHandle(System.Reflection.MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), this, array);
	}
	/// <summary>
	/// The eight WriteLicensePart methods are static and share one signature. Parts 1 to 4, 7 and 8
	/// pass their MethodBase built from typeof(LicenseSigner), because there is no instance to call
	/// GetType on; parts 5 and 6 pass null there.
	/// </summary>
	private static void WriteLicensePart1(vyxtngvu writer, ILicense license)
	{
		object[] array = new object[]
		{
			writer,
			license
		};
		vyxtnhgc.jomalnti(5648106, System.Reflection.MethodBase.GetMethodFromHandle(System.Reflection.MethodBase.GetCurrentMethod().MethodHandle, typeof(LicenseSigner).TypeHandle), null, array);
	}
	private static void WriteLicensePart2(vyxtngvu writer, ILicense license)
	{
		object[] array = new object[]
		{
			writer,
			license
		};
		vyxtnhgc.jomalnti(5655249, System.Reflection.MethodBase.GetMethodFromHandle(System.Reflection.MethodBase.GetCurrentMethod().MethodHandle, typeof(LicenseSigner).TypeHandle), null, array);
	}
	private static void WriteLicensePart3(vyxtngvu writer, ILicense license)
	{
		object[] array = new object[]
		{
			writer,
			license
		};
		vyxtnhgc.jomalnti(5664551, System.Reflection.MethodBase.GetMethodFromHandle(System.Reflection.MethodBase.GetCurrentMethod().MethodHandle, typeof(LicenseSigner).TypeHandle), null, array);
	}
	private static void WriteLicensePart4(vyxtngvu writer, ILicense license)
	{
		object[] array = new object[]
		{
			writer,
			license
		};
		vyxtnhgc.jomalnti(5668747, System.Reflection.MethodBase.GetMethodFromHandle(System.Reflection.MethodBase.GetCurrentMethod().MethodHandle, typeof(LicenseSigner).TypeHandle), null, array);
	}
	private static void WriteLicensePart5(vyxtngvu writer, ILicense license)
	{
		object[] array = new object[]
		{
			writer,
			license
		};
		vyxtnhgc.jomalnti(5610789, null, null, array);
	}
	private static void WriteLicensePart6(vyxtngvu writer, ILicense license)
	{
		object[] array = new object[]
		{
			writer,
			license
		};
		vyxtnhgc.jomalnti(5604216, null, null, array);
	}
	private static void WriteLicensePart7(vyxtngvu writer, ILicense license)
	{
		object[] array = new object[]
		{
			writer,
			license
		};
		vyxtnhgc.jomalnti(5605154, System.Reflection.MethodBase.GetMethodFromHandle(System.Reflection.MethodBase.GetCurrentMethod().MethodHandle, typeof(LicenseSigner).TypeHandle), null, array);
	}
	private static void WriteLicensePart8(vyxtngvu writer, ILicense license)
	{
		object[] array = new object[]
		{
			writer,
			license
		};
		vyxtnhgc.jomalnti(5606127, System.Reflection.MethodBase.GetMethodFromHandle(System.Reflection.MethodBase.GetCurrentMethod().MethodHandle, typeof(LicenseSigner).TypeHandle), null, array);
	}
	/// <summary>
	/// Static test on a Licensee alone, with no writer, whose result is an unboxed bool.
	/// </summary>
	private static bool HasLicensee(Licensee licensee)
	{
		object[] array = new object[]
		{
			licensee
		};
		return (bool)vyxtnhgc.jomalnti(5606000, null, null, array);
	}
	private static void WriteLicensee(vyxtngvu writer, Licensee licensee)
	{
		object[] array = new object[]
		{
			writer,
			licensee
		};
		vyxtnhgc.jomalnti(5606929, null, null, array);
	}
	/// <summary>
	/// Static like WriteLicensee and takes the same writer and licensee pair, but with a different
	/// integer.
	/// </summary>
	private static void WriteLicenseeDetails(vyxtngvu writer, Licensee licensee)
	{
		object[] array = new object[]
		{
			writer,
			licensee
		};
		vyxtnhgc.jomalnti(5665256, null, null, array);
	}
	/// <summary>
	/// An instance method, unlike the licensee helpers, so the call can reach the signer's keys and
	/// provider through this.
	/// </summary>
	private bool IsRestrictionSupported(Restriction restriction)
	{
		object[] array = new object[]
		{
			restriction
		};
		return (bool)vyxtnhgc.jomalnti(5664962, null, this, array);
	}
	private void WriteRestrictionData(vyxtngvu writer, Restriction restriction)
	{
		object[] array = new object[]
		{
			writer,
			restriction
		};
		vyxtnhgc.jomalnti(5666513, null, this, array);
	}
	/// <summary>
	/// params lets callers pass any number of bools. With none, flags is an empty array;
	/// CombineFlags(true, false) sends a two-element array, and in every case the whole array is
	/// one element of the argument array.
	/// </summary>
	private static int CombineFlags(params bool[] flags)
	{
		object[] array = new object[]
		{
			flags
		};
		return (int)vyxtnhgc.jomalnti(5666163, null, null, array);
	}
}
