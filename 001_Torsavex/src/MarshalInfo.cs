/*
 * Holds marshaling details as plain mutable values: a native type code, an offset, flags, a rank,
 * a count, an element type descriptor and an index. No property checks or derives anything; each
 * one only reads or writes its backing field.
 */
using System;

internal sealed class MarshalInfo
{
	public int NativeType
	{
		get
		{
			return this._nativeType;
		}
		set
		{
			this._nativeType = value;
		}
	}

	public int Offset
	{
		get
		{
			return this._offset;
		}
		set
		{
			this._offset = value;
		}
	}

	public int Flags
	{
		get
		{
			return this._flags;
		}
		set
		{
			this._flags = value;
		}
	}

	public int Rank
	{
		get
		{
			return this._rank;
		}
		set
		{
			this._rank = value;
		}
	}

	public int Count
	{
		get
		{
			return this._count;
		}
		set
		{
			this._count = value;
		}
	}

	/// <summary>
	/// Nothing here assigns a default, so this stays null until a caller sets it.
	/// </summary>
	public TypeDescriptor ElementSpec
	{
		get
		{
			return this._elementSpec;
		}
		set
		{
			this._elementSpec = value;
		}
	}

	public int Index
	{
		get
		{
			return this._index;
		}
		set
		{
			this._index = value;
		}
	}

	private int _nativeType;

	private int _offset;

	private int _flags;

	private int _rank;

	private int _count;

	private TypeDescriptor _elementSpec;

	private int _index;
}
