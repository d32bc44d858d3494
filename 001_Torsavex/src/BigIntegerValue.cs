/*
 * Holds a non-negative integer in an int array built from the bytes of an EncodedText, and exposes
 * word, bit, shift, xor, copy and conversion operations. Only the constructors touch the array
 * directly. Every other member packs this and its arguments into an object array, calls
 * Dispatcher2.Invoke with a key of its own, and casts the returned object. The byte-reading
 * constructor puts the earliest bytes in the highest-index word, so words[0] receives the last
 * bytes.
 */
using System;

internal sealed class BigIntegerValue
{
	/// <summary>
	/// Backing storage. Its length can exceed the number of words the value needs when minLength is
	/// larger.
	/// </summary>
	private int[] words;
	public BigIntegerValue(int size)
	{
		words = new int[size];
	}

	/// <summary>
	/// Adopts the given array as storage without copying it, so later writes through the caller's
	/// reference are visible here.
	/// </summary>
	private BigIntegerValue(int[] values)
	{
		words = values;
	}

	public BigIntegerValue(EncodedText value, int minLength)
	{
		// Negative inputs throw before any array is allocated.
		if (value.Sign == -1)
		{
			throw new ArgumentException(StringDecoder.Get("潦걸ヴ", 60433), StringDecoder.Get("潦걨レ䴣叕㩮腷谸", 63663));
		}
		int sign = value.Sign;
		if (sign == 0)
		{
			// Zero gets a fixed-size array, and minLength is ignored.
			words = new int[IntConstants.Mask(1)];
			return;
		}
		byte[] array = value.ToByteArray();
		int length = array.Length;
		// Starts as the number of words the byte length calls for, then counts down as each word
		// is filled, from the highest index to zero.
		int wordIndex = (length + IntConstants.Mask(3)) / IntConstants.Mask(5);
		words = new int[Math.Max(wordIndex, minLength)];
		// Bytes left over after whole words are read first and packed alone into the top word.
		int headBytes = length % IntConstants.Mask(5);
		int position = IntConstants.Mask(0);
		if (IntConstants.Mask(0) < headBytes)
		{
			int head = array[position];
			position += IntConstants.Mask(1);
			while (position < headBytes)
			{
				// array[position] is a byte, so it widens to a non-negative int and the OR sets
				// only the low bits freed by the shift.
				head = (head << IntConstants.Mask(39)) | array[position];
				position += IntConstants.Mask(1);
			}
			wordIndex -= IntConstants.Mask(1);
			words[wordIndex] = head;
		}
		// Each pass packs the next Mask(5) bytes, in reading order, into one word and stores it
		// one index lower, ending at words[0].
		while (wordIndex > IntConstants.Mask(0))
		{
			int word = array[position];
			position += IntConstants.Mask(1);
			int count = IntConstants.Mask(1);
			while (count < IntConstants.Mask(5))
			{
				word = (word << IntConstants.Mask(39)) | array[position];
				position += IntConstants.Mask(1);
				count += IntConstants.Mask(1);
			}
			wordIndex -= IntConstants.Mask(1);
			words[wordIndex] = word;
		}
	}

	public int CountBits()
	{
		object[] args = new object[1] { this };
		return (int)Dispatcher2.Invoke("\uE3B9", args);
	}

	public int Length
	{
		get
		{
			object[] args = new object[1] { this };
			return (int)Dispatcher2.Invoke("\uE3BA", args);
		}
	}

	private int[] GetWords(int count)
	{
		object[] args = new object[2] { this, count };
		return (int[])Dispatcher2.Invoke("\uE3BB", args);
	}

	public EncodedText ToInteger()
	{
		object[] args = new object[1] { this };
		return (EncodedText)Dispatcher2.Invoke("\uE3BC", args);
	}

	public void Normalize()
	{
		object[] args = new object[1] { this };
		Dispatcher2.Invoke("\uE3BD", args);
	}

	public BigIntegerValue ShiftLeft(int count)
	{
		object[] args = new object[2] { this, count };
		return (BigIntegerValue)Dispatcher2.Invoke("\uE3BE", args);
	}

	public void CopyWordsFrom(BigIntegerValue source, int offset)
	{
		object[] args = new object[3] { this, source, offset };
		Dispatcher2.Invoke("\uE3BF", args);
	}

	public int WordCount
	{
		get
		{
			object[] args = new object[1] { this };
			return (int)Dispatcher2.Invoke("\uE3C0", args);
		}
	}

	public bool TestBit(int bit)
	{
		object[] args = new object[2] { this, bit };
		return (bool)Dispatcher2.Invoke("\uE3C1", args);
	}

	public void SetBit(int bit)
	{
		object[] args = new object[2] { this, bit };
		Dispatcher2.Invoke("\uE3C2", args);
	}

	public void FlipBit(int bit)
	{
		object[] args = new object[2] { this, bit };
		Dispatcher2.Invoke("\uE3C3", args);
	}

	public BigIntegerValue Xor(BigIntegerValue other, int shift)
	{
		object[] args = new object[3] { this, other, shift };
		return (BigIntegerValue)Dispatcher2.Invoke("\uE3C4", args);
	}

	public void ReplaceWords(int count, int[] values)
	{
		object[] args = new object[3] { this, count, values };
		Dispatcher2.Invoke("\uE3C5", args);
	}

	public BigIntegerValue ShiftRight(int count)
	{
		object[] args = new object[2] { this, count };
		return (BigIntegerValue)Dispatcher2.Invoke("\uE3C6", args);
	}

	public override bool Equals(object o)
	{
		object[] args = new object[2] { this, o };
		return (bool)Dispatcher2.Invoke("\uE3C7", args);
	}

	public override int GetHashCode()
	{
		object[] args = new object[1] { this };
		return (int)Dispatcher2.Invoke("\uE3C8", args);
	}

	internal BigIntegerValue Copy()
	{
		object[] args = new object[1] { this };
		return (BigIntegerValue)Dispatcher2.Invoke("\uE3C9", args);
	}

	public override string ToString()
	{
		object[] args = new object[1] { this };
		return (string)Dispatcher2.Invoke("\uE3CA", args);
	}
}
