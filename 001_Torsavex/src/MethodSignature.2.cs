/*
 * Stores a method's shape as settable values: its return type, its parameter types and a
 * CallingConvention from System.Runtime.InteropServices. Nothing is validated, and the parameter
 * array is stored as given rather than copied.
 */
using System.Runtime.InteropServices;

internal sealed class MethodSignature
{
	public TypeDescriptor ReturnType
	{
		get
		{
			return this._returnType;
		}
		set
		{
			this._returnType = value;
		}
	}

	public TypeDescriptor[] ParameterTypes
	{
		get
		{
			return this._parameterTypes;
		}
		set
		{
			this._parameterTypes = value;
		}
	}

	public CallingConvention CallingConvention
	{
		get
		{
			return this._callingConvention;
		}
		set
		{
			this._callingConvention = value;
		}
	}

	private TypeDescriptor[] _parameterTypes;

	private TypeDescriptor _returnType;

	private CallingConvention _callingConvention;
}
