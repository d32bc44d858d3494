/*
 * Implements a strict reflection Binder that accepts a member only when types match exactly, with
 * no conversion or widening. The constructors fix the expected return type and, optionally,
 * generic arguments; a non-empty argument list limits method selection to generic method
 * definitions. BindToMethod and SelectMethod walk the candidates in order and return the first
 * whose parameters pass ParametersMatch, and SelectMethod also closes generic definitions and
 * checks the return type. Fields and properties are matched by exact type, and a candidate list
 * with no match yields null.
 */
using System;
using System.Reflection;
using System.Globalization;

internal sealed class TypeBinder : Binder
{
	public TypeBinder(Type a)
	{
		this._returnType = a;
	}

	/// <summary>
	/// A null or empty array leaves _isGeneric false, so the binder behaves like the one-argument
	/// constructor.
	/// </summary>
	public TypeBinder(Type a, Type[] @as)
	{
		this._returnType = a;
		this._genericArguments = @as;
		this._isGeneric = (@as != null && @as.Length > 0);
	}

	public override FieldInfo BindToField(BindingFlags bindingAttr, FieldInfo[] match, object value, CultureInfo culture)
	{
		if (match == null)
		{
			throw new ArgumentNullException("match");
		}
		int i = 0;
		while (i < match.Length)
		{
			FieldInfo fieldInfo = match[i];
			// Compares exact runtime types, so a boxed int does not match a long field; a null
			// value throws here because GetType is called on it.
			if (fieldInfo.FieldType.Equals(value.GetType()))
			{
				return fieldInfo;
			}
			i++;
		}
		return null;
	}

	public override MethodBase BindToMethod(BindingFlags bindingAttr, MethodBase[] match, ref object[] args, ParameterModifier[] modifiers, CultureInfo culture, string[] names, out object state)
	{
		if (match == null)
		{
			throw new ArgumentNullException("match");
		}
		state = null;
		for (int i = 0; i < match.Length; i++)
		{
			MethodBase methodBase = match[i];
			// Generic binders consider only generic method definitions, and non-generic binders
			// skip them; unlike SelectMethod, neither the generic arity nor the return type is
			// checked here.
			if (this._isGeneric && !methodBase.IsGenericMethodDefinition)
			{
				continue;
			}
			if (!this._isGeneric && methodBase.IsGenericMethodDefinition)
			{
				continue;
			}
			ParameterInfo[] parameters = methodBase.GetParameters();
			if (this.ParametersMatch(parameters, args))
			{
				return methodBase;
			}
		}
		return null;
	}

	public override object ChangeType(object value, Type type, CultureInfo culture)
	{
		object result;
		try
		{
			// Only InvalidCastException becomes null; other failures from Convert.ChangeType, such
			// as FormatException or OverflowException, still propagate.
			result = Convert.ChangeType(value, type);
		}
		catch (InvalidCastException)
		{
			result = null;
		}
		return result;
	}

	public override void ReorderArgumentArray(ref object[] args, object state)
	{
	}

	public override MethodBase SelectMethod(BindingFlags bindingAttr, MethodBase[] match, Type[] types, ParameterModifier[] modifiers)
	{
		if (match == null)
		{
			throw new ArgumentNullException("match");
		}
		for (int i = 0; i < match.Length; i++)
		{
			MethodBase methodBase = match[i];
			if (this._isGeneric)
			{
				if (!methodBase.IsGenericMethodDefinition)
				{
					continue;
				}
				Type[] genericArguments = methodBase.GetGenericArguments();
				// The arity must equal the stored argument count, or MakeGenericMethod below would
				// reject the closing types.
				if (genericArguments.Length != this._genericArguments.Length)
				{
					continue;
				}
			}
			else if (methodBase.IsGenericMethodDefinition)
			{
				continue;
			}
			// Constructors are not MethodInfo, so they skip the return type check and are judged
			// on parameters alone.
			if (methodBase is MethodInfo)
			{
				MethodInfo methodInfo = (MethodInfo)methodBase;
				if (this._isGeneric)
				{
					// The closed method replaces the candidate, so the return type and parameters
					// are compared with the generic parameters substituted, and the closed form is
					// what gets returned.
					methodBase = (methodInfo = methodInfo.MakeGenericMethod(this._genericArguments));
				}
				if (!methodInfo.ReturnType.Equals(this._returnType))
				{
					continue;
				}
			}
			ParameterInfo[] parameters = methodBase.GetParameters();
			if (ParametersMatch(parameters, types))
			{
				return methodBase;
			}
		}
		return null;
	}

	public override PropertyInfo SelectProperty(BindingFlags bindingAttr, PropertyInfo[] match, Type returnType, Type[] indexes, ParameterModifier[] modifiers)
	{
		if (match == null)
		{
			throw new ArgumentNullException("match");
		}
		for (int i = 0; i < match.Length; i++)
		{
			PropertyInfo propertyInfo = match[i];
			if (propertyInfo.PropertyType.Equals(returnType) && ParametersMatch(propertyInfo.GetIndexParameters(), indexes))
			{
				return propertyInfo;
			}
		}
		return null;
	}

	private bool ParametersMatch(ParameterInfo[] a, object[] @as)
	{
		int num = a.Length;
		// The counts must match first; then each argument's runtime type must equal its parameter
		// type exactly, and a null argument throws on GetType.
		int num2 = @as.Length;
		if (num != num2)
		{
			return false;
		}
		for (int i = 0; i < a.Length; i++)
		{
			if (!a[i].ParameterType.Equals(@as[i].GetType()))
			{
				return false;
			}
		}
		return true;
	}

	private static bool ParametersMatch(ParameterInfo[] a, Type[] @as)
	{
		int num = a.Length;
		int num2 = @as.Length;
		if (num != num2)
		{
			return false;
		}
		for (int i = 0; i < a.Length; i++)
		{
			if (!a[i].ParameterType.Equals(@as[i]))
			{
				return false;
			}
		}
		return true;
	}

	private Type _returnType;

	private Type[] _genericArguments;

	private bool _isGeneric;
}
