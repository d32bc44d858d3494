/*
 * Supports licensing with a set of helpers. They parse a comma-separated name and license
 * descriptor, encrypt text to Base64 through a cipher transform, deep-copy object graphs by
 * reflection, check hardware identifiers, and load RSA keys from blob files or machine key
 * containers. The classes share no state, and each works only on its own inputs. Failures in file
 * reading or ciphering are rethrown as InvalidOperationException carrying the original message,
 * while the hardware check turns any exception into false.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Torsavex.Licensing;
using Torsavex.Licensing.Properties;

internal sealed class NameValuePair
{
	private string name;

	private LicenseDescriptor value;

	/// <summary>
	/// Cleared whenever Name or Value is set, so text built from an earlier name or value is never
	/// reused.
	/// </summary>
	private string cachedText;

	public string Name
	{
		set
		{
			name = value;
			cachedText = null;
		}
	}

	public LicenseDescriptor Value
	{
		get
		{
			return value;
		}
		set
		{
			this.value = value;
			cachedText = null;
		}
	}

	internal NameValuePair()
	{
	}

	/// <summary>
	/// Splits at the first comma only. The part before it, trimmed, becomes the name, and
	/// everything after it, untrimmed, goes to LicenseDescriptor.Parse, so for "Pro, abc,def" the
	/// name is "Pro" and the descriptor parses " abc,def". Null, empty or comma-free text throws
	/// before any descriptor parsing.
	/// </summary>
	public static NameValuePair Parse(string text)
	{
		if (text == null)
		{
			throw new ArgumentNullException(StringLookup.GetString("", 63119));
		}
		if (text.Length == 0)
		{
			throw new ArgumentException(StringLookup.GetString("", 60778));
		}
		NameValuePair pair = new NameValuePair();
		int separator = text.IndexOf(',');
		if (separator == -1)
		{
			throw new ArgumentException(StringLookup.GetString("", 57823));
		}
		pair.Name = text.Substring(0, separator).Trim();
		pair.Value = LicenseDescriptor.Parse(text.Substring(separator + 1));
		return pair;
	}
}

internal sealed class TextEncryptor
{
	private readonly System.Text.Encoding encoding;

	private readonly CipherKeyProvider keyProvider;

	/// <summary>
	/// Rebuilt on every Transform call, so it only holds the cipher of the most recent encrypt or
	/// decrypt.
	/// </summary>
	private CipherTransform transform;

	private CipherMode mode;

	public TextEncryptor()
	{
		keyProvider = new DefaultCipherKey();
		mode = new CipherIvSource();
		encoding = System.Text.Encoding.UTF8;
	}

	/// <summary>
	/// Text is encoded as UTF-8, ciphered, then Base64-encoded; Decrypt undoes these steps in
	/// reverse order and needs the same key to recover the text.
	/// </summary>
	public string Encrypt(string text, byte[] key)
	{
		return Convert.ToBase64String(Transform(true, encoding.GetBytes(text), key));
	}

	public string Decrypt(string text, byte[] key)
	{
		byte[] result = Transform(false, Convert.FromBase64String(text), key);
		return encoding.GetString(result, 0, result.Length);
	}

	private byte[] Transform(bool encrypt, byte[] data, byte[] key)
	{
		try
		{
			// A fresh cipher is built and initialised per call so an encrypt and a decrypt never
			// share cipher state; the constructor without a mode is used only when mode is null.
			transform = mode == null ? new CipherTransform(keyProvider) : new CipherTransform(keyProvider, mode);
			transform.Init(encrypt, new KeyBlob2(key));
			return transform.DoFinal(data);
		}
		catch (CryptoException exception)
		{
			// Only the message is carried over, so callers see InvalidOperationException instead
			// of the cipher library's exception type.
			throw new InvalidOperationException(exception.Message);
		}
	}
}

/// <summary>
/// Provides the ability to perform reflection based utilities.
/// </summary>
internal static class ObjectCloner
{
	/// <summary>
	/// Creates a deep copy of the <paramref name="original"/>.
	/// </summary>
	public static TObject DeepClone<TObject>(TObject original)
	{
		// Casting to object lets the null check work for any TObject, including a nullable value
		// type with no value.
		if ((object)original == null)
		{
			throw new ArgumentNullException(StringLookup.GetString(Resources.ReflectionCopier_Copy_OriginalIsNull, 63709));
		}
		return (TObject) Clone(original);
	}

	/// <summary>
	/// Copies recursively. Primitives, enums and strings are returned as they are, and arrays get a
	/// new array with each element cloned. Other classes and structs get a new instance from their
	/// parameterless constructor, with every instance field cloned into it, so a type without such
	/// a constructor makes Activator throw.
	/// </summary>
	private static object Clone(object original)
	{
		if (original == null)
		{
			return null;
		}
		Type type = original.GetType();
		if (type.IsPrimitive || type.IsEnum || type == typeof(string))
		{
			return original;
		}
		if (type.IsArray)
		{
			// The element type comes from removing a fixed text from the array's full type name
			// and resolving the result with Type.GetType.
			Type elementType = Type.GetType(type.FullName.Replace(StringLookup.GetString(Resources.ReflectionCopier_Copy_ArrayReplacer, 60882), string.Empty));
			Array source = original as Array;
			Array copy = Array.CreateInstance(elementType, source.Length);
			for (int index = 0; index < source.Length; index++)
			{
				copy.SetValue(Clone(source.GetValue(index)), index);
			}
			return copy;
		}
		if (!type.IsClass && !type.IsValueType)
		{
			return original;
		}
		object result = Activator.CreateInstance(original.GetType());
		System.Collections.Generic.List<FieldInfo> fieldList = new System.Collections.Generic.List<FieldInfo>();
		// Walks up the base types with DeclaredOnly, so private fields of base classes are copied
		// too and no field is collected twice.
		for (Type t = type; t != null; t = t.BaseType)
		{
			fieldList.AddRange(t.GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly));
		}
		FieldInfo[] fields = fieldList.ToArray();
		for (int index = 0; index < fields.Length; index++)
		{
			FieldInfo field = fields[index];
			object fieldValue = field.GetValue(original);
			// Null fields are skipped, so the copy keeps whatever its constructor set for them.
			if (fieldValue != null)
			{
				field.SetValue(result, Clone(fieldValue));
			}
		}
		return result;
	}
}

/// <summary>
/// Represents a mechanism for verifying system information.
/// </summary>
internal sealed class HardwareValidator
{
	private ISystemInformation systemInformation;

	public HardwareValidator(ISystemInformation systemInformation)
	{
		if (systemInformation == null)
		{
			throw new ArgumentNullException(StringLookup.GetString("", 57622));
		}
		this.systemInformation = systemInformation;
	}

	/// <summary>
	/// Any exception thrown by the check is reported as an invalid id instead of propagating to the
	/// caller.
	/// </summary>
	public bool IsValidHardwareId(string hardwareId)
	{
		try
		{
			return HardwareId.IsValid(hardwareId);
		}
		catch (Exception)
		{
		}
		return false;
	}
}

/// <summary>
/// Provides the ability to work with Rsa cryptography.
/// </summary>
internal static class RsaKeyHelper
{
	/// <summary>
	/// Gets an <see cref="RSACryptoServiceProvider"/> object for the specified public key in a S/NET RSA Byte Blob (Public) File.
	/// </summary>
	/// <param name="publicKeyFile">The public key file.</param>
	/// <returns></returns>
	public static RSACryptoServiceProvider LoadKeyFile(string publicKeyFile)
	{
		if (publicKeyFile == null)
		{
			throw new ArgumentNullException(StringLookup.GetString(Resources.RsaCryptographyHelper_GetPublicKeyFromStrongNamePublicKey_PublicKeyFileIsNull, 58617));
		}
		byte[] keyBytes = ReadKeyBytes(publicKeyFile);
		// Sets the high bit of the byte at offset 5 of the blob before importing it; only the
		// in-memory bytes change, not the file.
		keyBytes[5] |= 128;
		return ImportKey(keyBytes);
	}

	/// <summary>
	/// Gets an <see cref="RSACryptoServiceProvider"/> object for the specified container.
	/// </summary>
	/// <param name="container">The Crypto Service Provider Container.</param>
	/// <returns></returns>
	public static RSACryptoServiceProvider OpenKeyContainer(string container)
	{
		if (container == null)
		{
			throw new ArgumentNullException(StringLookup.GetString(Resources.RsaCryptographyHelper_GetPublicKeyFromStrongNamePublicKey_PublicKeyFileIsNull, 58617));
		}
		// UseExistingKey makes the constructor throw if the named container is absent instead of
		// creating it, and the key is taken from the machine store under the signature key slot.
		return new RSACryptoServiceProvider(new CspParameters(1)
		{
			Flags = CspProviderFlags.UseExistingKey | CspProviderFlags.UseMachineKeyStore,
			KeyContainerName = container,
			KeyNumber = (int) KeyNumber.Signature,
		});
	}

	public static void ClearKeyContainer(string container, string provider, int type)
	{
		RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(new CspParameters()
		{
			KeyContainerName = container,
			ProviderName = provider,
			ProviderType = type,
		});
		// With persistence turned off, Clear deletes the key from the container instead of only
		// releasing it; a container that did not exist is created by the constructor and then
		// removed.
		rsa.PersistKeyInCsp = false;
		rsa.Clear();
	}

	/// <summary>
	/// Gets a byte array for the specified file.
	/// </summary>
	public static byte[] ReadKeyBytes(string fileName)
	{
		FileStream stream = null;
		try
		{
			// FileShare.Read lets other readers open the file at the same time, and the whole file
			// length is read in a single call.
			stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
			return new BinaryReader(stream).ReadBytes((int) stream.Length);
		}
		catch (Exception exception)
		{
			// Any failure, such as a missing file or denied access, is rethrown with the file name
			// and the original message, and the finally block still closes the stream.
			throw new InvalidOperationException(string.Format(StringLookup.GetString(Resources.RsaCryptographyHelper_GetKeyBytesFromFile_CouldNotReadFile, 62181), fileName, exception.Message));
		}
		finally
		{
			if (stream != null)
			{
				stream.Close();
			}
		}
	}

	/// <summary>
	/// Gets an <see cref="RSACryptoServiceProvider"/> object for the specified public key.
	/// </summary>
	/// <param name="publicKey">The public key.</param>
	private static RSACryptoServiceProvider ImportKey(byte[] publicKey)
	{
		if (publicKey == null)
		{
			throw new ArgumentNullException(StringLookup.GetString(Resources.RsaCryptographyHelper_GetPublicKeyFromStrongNamePublicKey_PublicKeyIsNull, 58591));
		}
		RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
		rsa.ImportCspBlob(publicKey);
		return rsa;
	}
}
