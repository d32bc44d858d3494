/*
 * Builds delegate types and delegate-making helper objects at run time inside a private dynamic
 * assembly. The constructor sets up one run-only assembly and its module. GetDelegateType turns a
 * return type and parameter types into a signature key. For each key it defines, once, a delegate
 * type whose methods the runtime implements, named by that key. CreateDelegateFactory emits a new
 * small class on each call that holds a DynamicMethod and a delegate type, and binds them to a
 * target object when its method runs.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;
using System.Text;
using System.Collections;
internal sealed class DynamicDelegateTypeBuilder
{
	private ModuleBuilder moduleBuilder;
	/// <summary>
	/// Maps a signature key to the delegate type already built for it, so each key, used as a type
	/// name, is defined only once in the module.
	/// </summary>
	private Hashtable delegateTypeCache;
	public Module DynamicModule;
	public DynamicDelegateTypeBuilder()
	{
		delegateTypeCache = new Hashtable();
		string name;
		Guid g = Guid.NewGuid();
		name = g.ToString();
		AssemblyName aname = new AssemblyName(name);
		aname.Version = new Version(1, 0, 0, 0);
		MethodInfo dyAsm = null;
		Type[] args = new Type[2]
		{
			typeof(AssemblyName),
			typeof(AssemblyBuilderAccess)
		};
		// The static AssemblyBuilder method is tried first; if it is absent, the AppDomain
		// instance method with the same parameters is used. The Invoke target below serves that
		// instance case and is ignored by the static one.
		dyAsm = typeof(AssemblyBuilder).GetMethod("DefineDynamicAssembly", args);
		if (dyAsm == null)
		{
			dyAsm = typeof(AppDomain).GetMethod("DefineDynamicAssembly", args);
		}
		AssemblyBuilder ab = (AssemblyBuilder)dyAsm.Invoke(AppDomain.CurrentDomain, new object[2]
		{
			aname,
			AssemblyBuilderAccess.Run
		});
		moduleBuilder = ab.DefineDynamicModule(name);
		Module[] mods = moduleBuilder.Assembly.GetModules();
		// Only one module was defined, so the assembly's first module is the one exposed.
		DynamicModule = mods[0];
	}
	internal Type GetDelegateType(xigutmib target, xigutmjh signature)
	{
		if (target.mrjwsful == null)
		{
			// The key is stored on the target so later calls for it skip rebuilding the string.
			target.mrjwsful = GetSignatureKey(signature.qxkqknne, signature.qxkqknnf);
		}
		Type type = (Type)delegateTypeCache[target.mrjwsful];
		if (type != null)
		{
			return type;
		}
		type = DefineDelegateType(target.mrjwsful, signature.qxkqknne, signature.qxkqknnf);
		delegateTypeCache[target.mrjwsful] = type;
		return type;
	}
	internal object CreateDelegateFactory(DynamicMethod dynamicMethod, Type delegateType)
	{
		Guid g = Guid.NewGuid();
		string name = g.ToString();
		TypeBuilder type = moduleBuilder.DefineType(name, TypeAttributes.Public | TypeAttributes.Sealed | TypeAttributes.AutoClass, typeof(object));
		Type fieldType = typeof(DynamicMethod);
		Type fieldType2 = typeof(Type);
		// Both field names are cut from the GUID string's first eight characters, four each.
		FieldBuilder fieldBuilder = type.DefineField(name.Substring(0, 4), fieldType, FieldAttributes.Private);
		FieldBuilder fieldBuilder2 = type.DefineField(name.Substring(4, 4), fieldType2, FieldAttributes.Private);
		Type[] parameterTypes = new Type[2]
		{
			typeof(DynamicMethod),
			typeof(Type)
		};
		// FamANDAssem combined with Family gives the Public access value.
		ConstructorBuilder constructorBuilder = type.DefineConstructor(MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.HideBySig, CallingConventions.Standard, parameterTypes);
		ConstructorInfo constructorInfo = typeof(object).GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[0], null);
		ILGenerator iLGenerator = constructorBuilder.GetILGenerator();
		iLGenerator.Emit(OpCodes.Ldarg_0);
		iLGenerator.Emit(OpCodes.Call, constructorInfo);
		iLGenerator.Emit(OpCodes.Ldarg_0);
		iLGenerator.Emit(OpCodes.Ldarg_1);
		iLGenerator.Emit(OpCodes.Stfld, fieldBuilder);
		iLGenerator.Emit(OpCodes.Ldarg_0);
		iLGenerator.Emit(OpCodes.Ldarg_2);
		iLGenerator.Emit(OpCodes.Stfld, fieldBuilder2);
		iLGenerator.Emit(OpCodes.Ret);
		// The emitted method takes a target object and returns
		// dynamicMethod.CreateDelegate(delegateType, target), reading both from the fields the
		// constructor stored.
		MethodBuilder methodInfo = type.DefineMethod(dynamicMethod.Name, MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.HideBySig, typeof(Delegate), new Type[1]
		{
			typeof(object)
		});
		ILGenerator iLGenerator2 = methodInfo.GetILGenerator();
		MethodInfo method = typeof(DynamicMethod).GetMethod("CreateDelegate", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[2]
		{
			typeof(Type),
			typeof(object)
		}, null);
		iLGenerator2.Emit(OpCodes.Ldarg_0);
		iLGenerator2.Emit(OpCodes.Ldfld, fieldBuilder);
		iLGenerator2.Emit(OpCodes.Ldarg_0);
		iLGenerator2.Emit(OpCodes.Ldfld, fieldBuilder2);
		iLGenerator2.Emit(OpCodes.Ldarg_1);
		iLGenerator2.Emit(OpCodes.Callvirt, method);
		iLGenerator2.Emit(OpCodes.Ret);
		return Activator.CreateInstance(type.CreateType(), new object[2]
		{
			dynamicMethod,
			delegateType
		});
	}
	private Type DefineDelegateType(string typeName, Type returnType, Type[] parameterTypes)
	{
		TypeBuilder typeBuilder = moduleBuilder.DefineType(typeName, TypeAttributes.Public | TypeAttributes.Sealed | TypeAttributes.AutoClass, typeof(MulticastDelegate));
		// A delegate type needs an (object, IntPtr) constructor and an Invoke method with no
		// bodies. CodeTypeMask has the same value as Runtime, so the runtime supplies both.
		typeBuilder.DefineConstructor(MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.HideBySig | MethodAttributes.RTSpecialName, CallingConventions.Standard, new Type[2]
		{
			typeof(object),
			typeof(IntPtr)
		}).SetImplementationFlags(MethodImplAttributes.CodeTypeMask);
		// VtableLayoutMask has the same value as NewSlot, so Invoke takes a new virtual slot.
		typeBuilder.DefineMethod("Invoke", MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.Virtual | MethodAttributes.HideBySig | MethodAttributes.VtableLayoutMask, returnType, parameterTypes).SetImplementationFlags(MethodImplAttributes.CodeTypeMask);
		return typeBuilder.CreateType();
	}
	private static string GetSignatureKey(Type returnType, Type[] parameterTypes)
	{
		if (parameterTypes.Length == 0)
		{
			if (returnType != null)
			{
				return returnType.FullName + "@";
			}
			return "@";
		}
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append(returnType != null ? returnType.FullName : null);
		stringBuilder.Append("@");
		foreach (Type type in parameterTypes)
		{
			stringBuilder.Append(type.FullName);
		}
		return stringBuilder.ToString();
	}
}
