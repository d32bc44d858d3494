/*
 * Packs a non-negative ByteSource into an int array, writing the first bytes of its byte array
 * into the highest word indices and later bytes toward index zero. Only the constructors do work
 * here; bit access, shifting, XOR, equality and the other members pass this instance and their
 * arguments to CallDispatcher.Invoke.
 */
using System;
using System.Security;
using System.Security.Cryptography;

internal sealed class WordBuffer {
	private int[] words;

	public WordBuffer(int size) {
		words = new int[size];
	}

	/// <summary>
	/// Keeps the given array reference itself, so a change made through either reference is seen
	/// through both.
	/// </summary>
	private WordBuffer(int[] values) {
		words = values;
	}

	/// <summary>
	/// A negative source throws. A zero source gets an array of a looked-up size and returns before
	/// minLength is applied.
	/// </summary>
	public WordBuffer(ByteSource source, int minLength) {
		if (-1 == source.Sign)
			throw new System.ArgumentException(MessageResolver.GetMessage("", 61451), MessageResolver.GetMessage("", 59299));

		if (0 == source.Sign)
			{words = new int[ResourceLookup3.GetInt(1)]; return;}

		byte[] bytes = source.ToByteArray();
		int length = bytes.Length;
		// The word count adds a looked-up offset to the byte length before dividing, which rounds
		// it up. The array is widened to minLength when minLength is larger.
		int count = (length + ResourceLookup3.GetInt(4)) / ResourceLookup3.GetInt(8);
		words = new int[System.Math.Max(count, minLength)];
		// Leading bytes that do not fill a whole word are packed first into the highest used word.
		int remainder = length % ResourceLookup3.GetInt(8);
		int position = ResourceLookup3.GetInt(0);

		if (ResourceLookup3.GetInt(0) < remainder) {
			int word = bytes[position];
			position += ResourceLookup3.GetInt(1);
			while (position < remainder)
				{word = (word << ResourceLookup3.GetInt(14)) | bytes[position]; position += ResourceLookup3.GetInt(1);}

			words[count -= ResourceLookup3.GetInt(1)] = word;
		}

		// The remaining bytes fill whole words in descending index order, ending at index zero.
		while (count > ResourceLookup3.GetInt(0)) {
			int word = bytes[position];
			position += ResourceLookup3.GetInt(1);
			for (int i = ResourceLookup3.GetInt(1); i < ResourceLookup3.GetInt(8); i += ResourceLookup3.GetInt(1))
				{word = (word << ResourceLookup3.GetInt(14)) | bytes[position]; position += ResourceLookup3.GetInt(1);}

			words[count -= ResourceLookup3.GetInt(1)] = word;
		}
	}

	public int GetLength() {
		return (int) CallDispatcher.Invoke("", new object[] { this });
	}

	public int Length {
		get {return (int) CallDispatcher.Invoke("", new object[] { this });}
	}

	private int[] GetWords(int size) {
		return (int[]) CallDispatcher.Invoke("", new object[] { this, size });
	}

	public ByteSource ToBytes() {
		return (ByteSource) CallDispatcher.Invoke("", new object[] { this });
	}

	public void Clear() {
		CallDispatcher.Invoke("", new object[] { this });
	}

	public WordBuffer Shift(int count) {
		return (WordBuffer) CallDispatcher.Invoke("", new object[] { this, count });
	}

	public void OrWith(WordBuffer other, int offset) {
		CallDispatcher.Invoke("", new object[] { this, other, offset });
	}

	public int Capacity {
		get { return (int) CallDispatcher.Invoke("", new object[] { this });}
	}

	public bool GetBit(int index) {
		return (bool) CallDispatcher.Invoke("", new object[] { this, index });
	}

	public void SetBit(int index) {
		CallDispatcher.Invoke("", new object[] { this, index });
	}

	public void Fill(int value) {
		CallDispatcher.Invoke("", new object[] { this, value });
	}

	public WordBuffer Xor(WordBuffer other, int offset) {
		return (WordBuffer) CallDispatcher.Invoke("", new object[] { this, other, offset });
	}

	public void CopyInto(int offset, int[] target) {
		CallDispatcher.Invoke("", new object[] { this, offset, target });
	}

	public WordBuffer Slice(int count) {
		return (WordBuffer) CallDispatcher.Invoke("", new object[] { this, count });
	}

	public override bool Equals(object o) {
		return (bool) CallDispatcher.Invoke("", new object[] { this, o });
	}

	public override int GetHashCode() {
		return (int) CallDispatcher.Invoke("", new object[] { this });
	}

	internal WordBuffer Clone() {
		return (WordBuffer) CallDispatcher.Invoke("", new object[] { this });
	}

	public override string ToString() {
		return (string) CallDispatcher.Invoke("", new object[] { this });
	}
}
