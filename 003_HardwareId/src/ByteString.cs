/*
 * Wraps a byte array as a value compared by content, with a hash built from the same bytes and
 * conversions to and from text in a chosen encoding.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

[DefaultMember("Item")]
internal sealed class ByteString : IEnumerable<byte>, IEnumerable, IEquatable<ByteString>
{
	private readonly byte[] bytes;

	/// <summary>
	/// One shared zero-length instance.
	/// </summary>
	private static readonly ByteString empty = new ByteString(new byte[0]);

	public static ByteString Empty => empty;

	private ByteString(byte[] data)
	{
		bytes = data;
	}

	public byte[] ToByteArray()
	{
		return bytes;
	}

	/// <summary>
	/// Clones the input, so later writes to the caller's array do not change this instance.
	/// </summary>
	public static ByteString CopyFrom(params byte[] data)
	{
		return new ByteString((byte[])data.Clone());
	}

	/// <summary>
	/// The encoder returns a new array, so no clone is needed here.
	/// </summary>
	public static ByteString CopyFrom(string text, System.Text.Encoding encoding)
	{
		return new ByteString(encoding.GetBytes(text));
	}

	public static ByteString CopyFromUtf8(string text)
	{
		return CopyFrom(text, System.Text.Encoding.UTF8);
	}

	public string ToString(System.Text.Encoding encoding)
	{
		return encoding.GetString(bytes, 0, bytes.Length);
	}

	public string ToStringUtf8()
	{
		return ToString(System.Text.Encoding.UTF8);
	}

	public IEnumerator<byte> GetEnumerator()
	{
		return ((IEnumerable<byte>)bytes).GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	[SpecialName]
	public static bool op_Equality(ByteString lhs, ByteString rhs)
	{
		// Reference-equal operands, including two nulls, match at once; otherwise a single null
		// fails, then length and each byte are compared, so {1,2} and {1,3} differ at index 1.
		if ((object)lhs == (object)rhs)
		{
			return true;
		}
		if ((object)lhs == null || (object)rhs == null)
		{
			return false;
		}
		if (lhs.bytes.Length != rhs.bytes.Length)
		{
			return false;
		}
		for (int i = 0; i < lhs.bytes.Length; i++)
		{
			if (lhs.bytes[i] != rhs.bytes[i])
			{
				return false;
			}
		}
		return true;
	}

	public override bool Equals(object other)
	{
		return op_Equality(this, other as ByteString);
	}

	public override int GetHashCode()
	{
		// Starts at 23 and folds in each byte as hash*31+byte, so {1,2} gives 23*31+1=714, then
		// 714*31+2=22136; equal contents always give equal hashes.
		int hash = 23;
		for (int i = 0; i < bytes.Length; i++)
		{
			hash = hash * 31 + bytes[i];
		}
		return hash;
	}

	public bool Equals(ByteString other)
	{
		return op_Equality(this, other);
	}
}
