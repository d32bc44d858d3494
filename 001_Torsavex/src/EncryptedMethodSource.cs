internal sealed partial class EncryptedMethodSource : System.IDisposable {

	private static System.Reflection.Emit.OpCode[] oneByteOpCodes;

	private static System.Reflection.Emit.OpCode[] twoByteOpCodes;

	private struct IndexedEntry {

		public int Index;

		public int Value;

		public IndexedEntry(int index, int value) {
			this.Index = index;
			this.Value = value;
		}
	}

	private System.IO.BinaryReader reader;

	private System.Collections.Hashtable methodOffsets;

	private System.Collections.ArrayList types;

	private System.Collections.ArrayList assemblies;

	private System.Collections.ArrayList strings;

	/// <summary>
	/// This builds opcode lookup tables from the public OpCodes fields. Single-byte opcodes are
	/// indexed by value. Two-byte opcodes all start with 0xFE and are indexed by their second byte.
	/// </summary>
	static EncryptedMethodSource() {
		oneByteOpCodes = new System.Reflection.Emit.OpCode[256];
		twoByteOpCodes = new System.Reflection.Emit.OpCode[256];

		System.Reflection.FieldInfo[] fields = typeof(System.Reflection.Emit.OpCodes).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);
		foreach (System.Reflection.FieldInfo field in fields) {
			System.Reflection.Emit.OpCode opCode = (System.Reflection.Emit.OpCode)field.GetValue(null);
			ushort value = (ushort)opCode.Value;
			if (value < 256) {
				oneByteOpCodes[(int)value] = opCode;
			}
			else if ((value & 65280) == 65024) {
				twoByteOpCodes[value & 255] = opCode;
			}
		}
	}

	public EncryptedMethodSource(System.IO.Stream stream) {
		// The UTF-8 decoder is created to throw on invalid bytes, so corrupt string data fails
		// instead of being silently replaced.
		reader = new System.IO.BinaryReader(stream, new System.Text.UTF8Encoding(false, true));
		// A wrong leading marker rejects the stream before any table is read.
		if (reader.ReadUInt32() != 48826) {
			throw new System.InvalidOperationException();
		}
		types = new System.Collections.ArrayList();
		// Type index 0 stands for no type, so reading index 0 yields null.
		types.Add(null);
		assemblies = new System.Collections.ArrayList();
		strings = new System.Collections.ArrayList();
		methodOffsets = new System.Collections.Hashtable();
		if (!ReadHeader()) {
			throw new System.InvalidOperationException();
		}
	}

	/// <summary>
	/// The finalizer only runs cleanup with disposing set to false, so managed members are left
	/// untouched on this path.
	/// </summary>
	~EncryptedMethodSource() {
		Dispose(false);
	}

	public void Dispose() {
		Dispose(true);
		System.GC.SuppressFinalize(this);
	}

	/// <summary>
	/// Looks up the stored offset for the method, seeks there, and reads the body in stream order:
	/// name, reference, attributes, max stack, locals, instructions, then the extra clause records.
	/// </summary>
	public DecryptedMethodBody ReadModule(string name) {
		object offset = this.methodOffsets[name];
		if (offset == null) {
			throw new System.ArgumentException("Method not found.");
		}
		long position = (long)offset;
		this.reader.BaseStream.Seek(position, System.IO.SeekOrigin.Begin);
		// The name repeated at the offset must match the key that was looked up. A mismatch means
		// the offset table and the body are out of step.
		string storedName = this.GetString(this.ReadCompressedInt(out int size));
		if (storedName != name) {
			throw new System.InvalidOperationException();
		}
		DecryptedMethodBody body = new DecryptedMethodBody(name);
		this.FillMethodReference(body);
		body.Attributes = this.reader.ReadUInt16();
		body.MaxStack = this.reader.ReadUInt16();
		int localCount = this.ReadCompressedInt(out size);
		body.LocalTypes = new TypeDescriptor[localCount];
		for (int index = 0; index < localCount; index++) {
			body.LocalTypes[index] = this.ReadType();
		}
		int instructionCount = this.ReadCompressedInt(out size);
		Instruction[] instructions = new Instruction[instructionCount];
		int instructionIndex = 0;
		while (instructionIndex < instructionCount) {
			instructions[instructionIndex] = this.ReadInstruction();
			instructionIndex++;
		}
		body.Instructions = instructions;
		int marshalCount = this.ReadCompressedInt(out size);
		MarshalInfo[] marshalInfos = new MarshalInfo[marshalCount];
		int marshalIndex = 0;
		while (marshalIndex < marshalCount) {
			marshalInfos[marshalIndex] = this.ReadMarshalInfo(body.InitLocals);
			marshalIndex++;
		}
		body.MarshalInfos = marshalInfos;
		return body;
	}

	private MethodReference ReadMethodReference() {
		int size;
		MethodReference method = new MethodReference(GetString(ReadCompressedInt(out size)));
		FillMethodReference(method);
		return method;
	}

	/// <summary>
	/// Generic arguments are present in the stream only when the method reports itself generic, so
	/// the generic-count byte must be read before that check.
	/// </summary>
	private void FillMethodReference(MethodReference method) {
		method.ElementType = this.ReadType();
		method.ReturnType = this.ReadType();
		method.ParameterTypes = this.ReadTypeArray();
		method.GenericParameterCount = (int)this.reader.ReadByte();
		if (method.IsGeneric) {
			method.GenericArguments = this.ReadTypeArray();
		}
	}

	/// <summary>
	/// The kind byte chooses the token form: 0 for a type, 1 for a field, 2 for a method. Any other
	/// value throws.
	/// </summary>
	private object ReadToken() {
		int kind = this.reader.ReadByte();
		switch (kind) {
		case 0:
			return this.ReadType();
		case 1:
			return this.ReadFieldReference();
		case 2:
			return this.ReadMethodReference();
		default:
			throw new System.NotSupportedException("Inline token.");
		}
	}

	private TypeDescriptor[] ReadTypeArray() {
		int count = this.ReadCompressedInt(out int size);
		TypeDescriptor[] result = new TypeDescriptor[count];
		int index = 0;
		while (index < count) {
			result[index] = this.ReadType();
			index++;
		}
		return result;
	}

	private MarshalInfo ReadMarshalInfo(bool initLocals) {
		MarshalInfo info = new MarshalInfo();
		info.Index = this.ReadCompressedInt(out int size);
		info.Offset = this.ReadCompressedInt(out size);
		info.Flags = this.ReadCompressedInt(out size);
		info.Rank = this.ReadCompressedInt(out size);
		info.Count = this.ReadCompressedInt(out size);
		info.ElementSpec = (int)this.reader.ReadByte();
		info.ElementTypeSpec = this.ReadType();
		return info;
	}

	private int[] ReadSwitchTargets() {
		// The switch target count is an unsigned 32-bit value, followed by one signed 32-bit
		// offset per target.
		int[] targets = new int[this.reader.ReadUInt32()];
		for (long index = 0L; index < targets.LongLength; index++) {
			targets.SetValue(this.reader.ReadInt32(), index);
		}
		return targets;
	}

	private MethodSignature ReadSignature() {
		MethodSignature signature = new MethodSignature();
		signature.CallingConvention = (System.Runtime.InteropServices.CallingConvention)this.reader.ReadInt32();
		signature.ReturnType = this.ReadType();
		signature.ParameterTypes = this.ReadTypeArray();
		return signature;
	}

	private TypeDescriptor ReadType() {
		int size;
		return this.GetTypeAt(this.ReadCompressedInt(out size));
	}

	private FieldReference ReadFieldReference() {
		int size;
		FieldReference field = new FieldReference(this.GetString(this.ReadCompressedInt(out size)));
		field.ElementType = this.ReadType();
		return field;
	}

	/// <summary>
	/// The trailer marker is searched for in the last 25 four-byte slots from the end of the
	/// stream, so up to 96 bytes of padding after it are tolerated. The four table offsets follow
	/// right after the marker.
	/// </summary>
	private bool ReadHeader() {
		int key = 0;
		int position = 1;
		for (; position <= 25; position++) {
			this.reader.BaseStream.Seek(-4 * position, System.IO.SeekOrigin.End);
			key = this.reader.ReadInt32();
			if (key == 20878116) {
				break;
			}
		}
		if (position > 25) {
			return false;
		}
		long methodsOffset = this.reader.ReadInt64() ^ key;
		// Each offset is masked with a different key derived from the marker. The key is doubled,
		// then raised by 1000, then doubled again, so the reads must stay in this order.
		key <<= 1;
		long typesOffset = this.reader.ReadInt64() ^ key;
		key += 1000;
		long assembliesOffset = this.reader.ReadInt64() ^ key;
		key <<= 1;
		long stringsOffset = this.reader.ReadInt64() ^ key;
		// Strings must load first because every later table resolves names through string indices.
		// Assemblies must load before types, and types before the method table. Short-circuiting
		// stops at the first table whose marker does not match.
		if (ReadStrings(stringsOffset) && ReadAssemblies(assembliesOffset) && ReadTypes(typesOffset) && ReadMethodTable(methodsOffset)) {
			return true;
		}
		return false;
	}

	private bool ReadStrings(long offset) {
		this.reader.BaseStream.Seek(offset, System.IO.SeekOrigin.Begin);
		if (this.reader.ReadInt32() != 33799866) {
			return false;
		}
		int count = this.ReadCompressedInt(out int size);
		for (int index = 0; index < count; index++) {
			this.strings.Add(this.reader.ReadString());
		}
		return true;
	}

	private bool ReadAssemblies(long offset) {
		this.reader.BaseStream.Seek(offset, System.IO.SeekOrigin.Begin);
		if (this.reader.ReadInt32() != 33668772) {
			return false;
		}
		int count = this.ReadCompressedInt(out int size);
		for (int index = 0; index < count; index++) {
			this.assemblies.Add(new AssemblyNameHolder(this.GetString(this.ReadCompressedInt(out size))));
		}
		return true;
	}

	private bool ReadTypes(long offset) {
		this.reader.BaseStream.Seek(offset, System.IO.SeekOrigin.Begin);
		if (this.reader.ReadInt32() != 37524260) {
			return false;
		}
		System.Collections.Hashtable pendingArguments = new System.Collections.Hashtable();
		// The type count is stored masked with 30 and is unmasked here. Index 0 of the types list
		// is the null placeholder added in the constructor, so the first type read lands at index
		// 1.
		int count = this.reader.ReadInt32() ^ 30;
		for (int index = 0; index < count; index++) {
			TypeDescriptor type = null;
			int kind = this.reader.ReadByte();
			int size;
			try {
				switch (kind) {
				case 0:
					type = new TypeDescriptor(this.GetString(this.ReadCompressedInt(out size)));
					type.Assembly = this.GetAssembly(this.ReadCompressedInt(out size));
					type.ElementType = this.GetTypeAt(this.ReadCompressedInt(out size));
					break;
				case 2:
					type = new PointerType(this.GetTypeAt(this.ReadCompressedInt(out size)));
					break;
				case 4:
					type = new ByRefType(this.GetTypeAt(this.ReadCompressedInt(out size)));
					break;
				case 3:
					type = new ArrayType(this.GetTypeAt(this.ReadCompressedInt(out size)), this.ReadCompressedInt(out size));
					break;
				case 1: {
					TypeDefinition definition = new TypeDefinition(this.GetTypeAt(this.ReadCompressedInt(out size)));
					int argumentCount = this.ReadCompressedInt(out size);
					System.Collections.ArrayList pending = new System.Collections.ArrayList();
					if (argumentCount > 0) {
						TypeDescriptor[] arguments = new TypeDescriptor[argumentCount];
						for (int argumentIndex = 0; argumentIndex < argumentCount; argumentIndex++) {
							int typeIndex = this.ReadCompressedInt(out size);
							// A generic argument may name a type that appears later in the table.
							// Such slots are left null and recorded with their position, then
							// filled in after the whole table has been read.
							if (typeIndex >= this.types.Count) {
								pending.Add(new IndexedEntry(argumentIndex, typeIndex));
							}
							else {
								arguments[argumentIndex] = this.GetTypeAt(typeIndex);
							}
						}
						definition.GenericArguments = arguments;
						if (pending.Count > 0) {
							pendingArguments.Add(definition, pending);
						}
					}
					type = definition;
				}
				break;
				default:
					throw new System.InvalidOperationException();
				}
				this.types.Add(type);
			}
			catch (System.Exception exception) {
				// The wrapped message carries the entry number and kind byte, so a malformed table
				// can be located in the stream.
				throw new System.InvalidOperationException(string.Format("Exception reading type #{0} id {1} name '{2}' definition.", index, kind, type != null ? type.FullName : "null"), exception);
			}
		}
		// Every type now exists, so the deferred generic-argument indices resolve. An index still
		// beyond the table throws here.
		foreach (System.Collections.DictionaryEntry entry in pendingArguments) {
			TypeDefinition definition = (TypeDefinition)entry.Key;
			foreach (IndexedEntry item in (System.Collections.ArrayList)entry.Value) {
				definition.GenericArguments[item.Index] = this.GetTypeAt(item.Value);
			}
		}
		return true;
	}

	/// <summary>
	/// The method count here is a plain 32-bit value, unlike the compressed counts used elsewhere.
	/// A duplicate method name makes the Hashtable add throw.
	/// </summary>
	private bool ReadMethodTable(long offset) {
		this.reader.BaseStream.Seek(offset, System.IO.SeekOrigin.Begin);
		if (this.reader.ReadInt32() != 37655332) {
			return false;
		}
		int count = this.reader.ReadInt32();
		for (int index = 0; index < count; index++) {
			string name = this.GetString(this.ReadCompressedInt(out int size));
			// Offsets are stored compressed, which limits method positions to 30 bits.
			long position = this.ReadCompressedInt(out size);
			this.methodOffsets.Add(name, position);
		}
		return true;
	}

	private string GetString(int index) {
		return (string)this.strings[index];
	}

	private AssemblyNameHolder GetAssembly(int index) {
		return (AssemblyNameHolder)this.assemblies[index];
	}

	private TypeDescriptor GetTypeAt(int index) {
		return (TypeDescriptor)this.types[index];
	}

	private Instruction ReadInstruction() {
		System.Reflection.Emit.OperandType opType =
			System.Reflection.Emit.OperandType.InlineNone;
		System.Reflection.Emit.OpCode opCode =
			System.Reflection.Emit.OpCodes.Nop;
		byte num;
		// A first byte of 254 (0xFE) marks a two-byte opcode whose second byte selects from the
		// second table.
		if ((num = this.reader.ReadByte()) != 254)
		{
			opCode = oneByteOpCodes[(int)num];
		}
		else
		{
			num = this.reader.ReadByte();
			opCode = twoByteOpCodes[(int)num];
		}
		object obj = null;
		opType = opCode.OperandType;
		switch (opType)
		{
		case System.Reflection.Emit.OperandType.ShortInlineVar:
		case System.Reflection.Emit.OperandType.ShortInlineBrTarget:
			obj = this.reader.ReadByte(); break;
		case System.Reflection.Emit.OperandType.InlineBrTarget:
			obj = this.reader.ReadInt32(); break;
		case System.Reflection.Emit.OperandType.InlineString:
			obj = this.GetString(this.ReadCompressedInt(out int size)); break;
		case System.Reflection.Emit.OperandType.InlineI:
			obj = this.reader.ReadInt32(); break;
		case System.Reflection.Emit.OperandType.InlineI8:
			obj = this.reader.ReadInt64(); break;
		case System.Reflection.Emit.OperandType.ShortInlineR:
			obj = this.reader.ReadSingle(); break;
		case System.Reflection.Emit.OperandType.InlineR:
			obj = this.reader.ReadDouble(); break;
		case System.Reflection.Emit.OperandType.InlineVar:
			obj = this.reader.ReadInt16(); break;
		case System.Reflection.Emit.OperandType.ShortInlineI:
			// ldc.i4.s takes a signed byte. Other short-immediate opcodes keep an unsigned byte.
			if (opCode != System.Reflection.Emit.OpCodes.Ldc_I4_S)
			{
				obj = this.reader.ReadByte();
			}
			else
			{
				obj = this.reader.ReadSByte();
			}
			break;
		case System.Reflection.Emit.OperandType.InlineSig:
			obj = this.ReadSignature(); break;
		case System.Reflection.Emit.OperandType.InlineTok:
			obj = this.ReadToken(); break;
		case System.Reflection.Emit.OperandType.InlineMethod:
			obj = this.ReadMethodReference(); break;
		case System.Reflection.Emit.OperandType.InlineField:
			obj = this.ReadFieldReference(); break;
		case System.Reflection.Emit.OperandType.InlineType:
			obj = this.ReadType(); break;
		case System.Reflection.Emit.OperandType.InlineSwitch:
			obj = this.ReadSwitchTargets(); break;
		case System.Reflection.Emit.OperandType.InlineNone:
			break;
		default:
			throw new System.InvalidOperationException();
		}
		return new Instruction(opCode, obj);
	}

	/// <summary>
	/// This is a variable-length unsigned integer. With the top bit clear it takes one byte
	/// (0-127). With a 10 prefix it takes two bytes and 14 bits: 0x81 0x02 gives 0x0102 = 258. With
	/// an 11 prefix it takes four bytes and 30 bits. The size output reports how many bytes were
	/// consumed.
	/// </summary>
	private int ReadCompressedInt(out int size) {
		int value;
		size = 0;
		byte first = this.reader.ReadByte();
		if ((first & 128) == 0)
		{
			value = first;
			size = size + 1;
		}
		else if ((first & 64) == 0)
		{
			value = (first & 127) << 8;
			value |= this.reader.ReadByte();
			size = size + 2;
		}
		else
		{
			value = (first & 63) << 24;
			value |= this.reader.ReadByte() << 16;
			value |= this.reader.ReadByte() << 8;
			value |= this.reader.ReadByte();
			size = size + 4;
		}
		return value;
	}
}
