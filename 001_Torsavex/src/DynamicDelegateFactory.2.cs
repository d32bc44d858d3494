using System;
using System.Collections;
using System.Reflection;
using System.Reflection.Emit;
using System.Text;

internal sealed class DynamicDelegateFactory
{
    private ModuleBuilder moduleBuilder;
    /// <summary>
    /// Maps a signature key string to the delegate type already built for it, so each distinct
    /// signature is emitted into the module at most once.
    /// </summary>
    private Hashtable delegateTypes;

    public Module DynamicModule;

    public DynamicDelegateFactory()
    {
        delegateTypes = new Hashtable();
        // A fresh GUID names both the assembly and its module, so every factory instance gets its
        // own dynamic assembly.
        string name = Guid.NewGuid().ToString();
        AssemblyName assemblyName = new AssemblyName(name);
        assemblyName.Version = new Version(1, 0, 0, 0);
        Type[] types = new Type[2]
        {
            typeof(AssemblyName),
            typeof(AssemblyBuilderAccess)
        };
        // Looks up the static AssemblyBuilder.DefineDynamicAssembly overload by reflection; where
        // it is absent, the null result selects the AppDomain instance overload instead.
        MethodInfo method = typeof(AssemblyBuilder).GetMethod("DefineDynamicAssembly", types);
        AssemblyBuilder assemblyBuilder;
        if (method == null)
        {
            method = typeof(AppDomain).GetMethod("DefineDynamicAssembly", types);
            assemblyBuilder = (AssemblyBuilder)method.Invoke(AppDomain.CurrentDomain, new object[2]
            {
                assemblyName,
                AssemblyBuilderAccess.Run
            });
        }
        else
        {
            assemblyBuilder = (AssemblyBuilder)method.Invoke(null, new object[2]
            {
                assemblyName,
                AssemblyBuilderAccess.Run
            });
        }
        moduleBuilder = assemblyBuilder.DefineDynamicModule(name);
        Module[] modules = moduleBuilder.Assembly.GetModules();
        DynamicModule = modules[0];
    }

    /// <summary>
    /// Returns a delegate type for the signature's jsheredm return type and jsheredn parameter
    /// types, caching the key on method.btnadete and the type in delegateTypes so repeated calls
    /// reuse both.
    /// </summary>
    internal Type GetDelegateType(gaohjews method, gaohjexy signature)
    {
        // Once btnadete is set, the signature argument no longer affects the key for that method
        // object.
        if (method.btnadete == null)
        {
            method.btnadete = GetSignatureKey(signature.jsheredm, signature.jsheredn);
        }
        Type type = (Type)delegateTypes[method.btnadete];
        if (type != null)
        {
            return type;
        }
        // The key also becomes the emitted type's name.
        type = BuildDelegateType(method.btnadete, signature.jsheredm, signature.jsheredn);
        delegateTypes[method.btnadete] = type;
        return type;
    }

    /// <summary>
    /// Emits a one-off class holding dynamicMethod and delegateType and returns an instance of it;
    /// its public method, named after dynamicMethod.Name, takes an object target and returns
    /// dynamicMethod.CreateDelegate(delegateType, target), a delegate bound to that target. The
    /// result is typed object, so that method is reachable only by reflection or late binding.
    /// </summary>
    internal object CreateDelegateFactory(DynamicMethod dynamicMethod, Type delegateType)
    {
        string name = Guid.NewGuid().ToString();
        // A new GUID names each type, so every call emits a new class rather than reusing one.
        TypeBuilder typeBuilder = moduleBuilder.DefineType(name, TypeAttributes.Public | TypeAttributes.Sealed | TypeAttributes.AutoClass, typeof(object));
        Type type = typeof(DynamicMethod);
        Type type2 = typeof(Type);
        // The field names are the first and second four characters of that GUID.
        FieldBuilder fieldBuilder = typeBuilder.DefineField(name.Substring(0, 4), type, FieldAttributes.Private);
        FieldBuilder fieldBuilder2 = typeBuilder.DefineField(name.Substring(4, 4), type2, FieldAttributes.Private);
        ConstructorBuilder constructorBuilder = typeBuilder.DefineConstructor(MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.HideBySig, CallingConventions.Standard, new Type[2]
        {
            typeof(DynamicMethod),
            typeof(Type)
        });
        // The emitted constructor chains to object's parameterless constructor, then stores
        // argument 1 and argument 2 into the two fields.
        ConstructorInfo constructor = typeof(object).GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[0], null);
        ILGenerator iLGenerator = constructorBuilder.GetILGenerator();
        iLGenerator.Emit(OpCodes.Ldarg_0);
        iLGenerator.Emit(OpCodes.Call, constructor);
        iLGenerator.Emit(OpCodes.Ldarg_0);
        iLGenerator.Emit(OpCodes.Ldarg_1);
        iLGenerator.Emit(OpCodes.Stfld, fieldBuilder);
        iLGenerator.Emit(OpCodes.Ldarg_0);
        iLGenerator.Emit(OpCodes.Ldarg_2);
        iLGenerator.Emit(OpCodes.Stfld, fieldBuilder2);
        iLGenerator.Emit(OpCodes.Ret);
        // FamANDAssem combined with Family gives Public access.
        MethodBuilder methodBuilder = typeBuilder.DefineMethod(dynamicMethod.Name, MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.HideBySig, typeof(Delegate), new Type[1]
        {
            typeof(object)
        });
        iLGenerator = methodBuilder.GetILGenerator();
        MethodInfo method = typeof(DynamicMethod).GetMethod("CreateDelegate", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[2]
        {
            typeof(Type),
            typeof(object)
        }, null);
        // Pushes the stored DynamicMethod as the call target, then the stored Type and the
        // incoming object as the two CreateDelegate arguments.
        iLGenerator.Emit(OpCodes.Ldarg_0);
        iLGenerator.Emit(OpCodes.Ldfld, fieldBuilder);
        iLGenerator.Emit(OpCodes.Ldarg_0);
        iLGenerator.Emit(OpCodes.Ldfld, fieldBuilder2);
        iLGenerator.Emit(OpCodes.Ldarg_1);
        iLGenerator.Emit(OpCodes.Callvirt, method);
        iLGenerator.Emit(OpCodes.Ret);
        // The argument order matches the emitted constructor's (DynamicMethod, Type) parameters.
        return Activator.CreateInstance(typeBuilder.CreateType(), new object[] { dynamicMethod, delegateType });

    }

    /// <summary>
    /// Emits a MulticastDelegate subclass with the usual (object, IntPtr) constructor and an Invoke
    /// method; CodeTypeMask equals Runtime, so the runtime supplies both bodies and no IL is
    /// emitted.
    /// </summary>
    private Type BuildDelegateType(string name, Type returnType, Type[] parameterTypes)
    {
        TypeBuilder typeBuilder = moduleBuilder.DefineType(name, TypeAttributes.Public | TypeAttributes.Sealed | TypeAttributes.AutoClass, typeof(MulticastDelegate));
        typeBuilder.DefineConstructor(MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.HideBySig | MethodAttributes.RTSpecialName, CallingConventions.Standard, new Type[2]
        {
            typeof(object),
            typeof(IntPtr)
        }).SetImplementationFlags(MethodImplAttributes.CodeTypeMask);
        // VtableLayoutMask equals NewSlot, giving Invoke its own virtual slot.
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
        // Appending null adds nothing, so a null return type leaves the key starting with "@".
        stringBuilder.Append(returnType != null ? returnType.FullName : null);
        stringBuilder.Append("@");
        Type[] array = parameterTypes;
        foreach (Type type in array)
        {
            stringBuilder.Append(type.FullName);
        }
        return stringBuilder.ToString();
    }
}
