/// <summary>
/// Creates delegate types and delegate-producing helper objects at run time inside one in-memory
/// assembly built by the constructor. GetDelegateType turns a return type and parameter list into a
/// string key and caches that key on the passed method object. It also caches the emitted delegate
/// type in a table, so repeated signatures reuse one type. CreateDelegateFactory emits a small
/// class that holds a DynamicMethod and a delegate type, with one method that binds the
/// DynamicMethod to a given target through CreateDelegate. Both methods use the module builder that
/// the constructor sets up.
/// </summary>
internal sealed class DynamicDelegateFactory {
    private System.Reflection.Emit.ModuleBuilder moduleBuilder;
    private System.Collections.Hashtable delegateTypes;
    public System.Reflection.Module DynamicModule;
    public DynamicDelegateFactory() {
        delegateTypes = new System.Collections.Hashtable();
        // A fresh GUID name keeps each instance's assembly distinct, and the same string also
        // names its module.
        string assemblyName = System.Guid.NewGuid().ToString();
        System.Reflection.AssemblyName name = new System.Reflection.AssemblyName(assemblyName);
        name.Version = new System.Version(1, 0, 0, 0);
        System.Type[] defineArgs = new System.Type[]{
            typeof(System.Reflection.AssemblyName),
            typeof(System.Reflection.Emit.AssemblyBuilderAccess)
        };
        // DefineDynamicAssembly is looked up by reflection. The static AssemblyBuilder overload is
        // tried first, and if that type lacks it, the AppDomain instance method is used. One
        // Invoke call serves both, since its target AppDomain.CurrentDomain is ignored for the
        // static method. Run access means the assembly can execute but cannot be saved.
        System.Reflection.MethodInfo defineAssembly = typeof(System.Reflection.Emit.AssemblyBuilder).GetMethod("DefineDynamicAssembly", defineArgs);
        if (defineAssembly == null) defineAssembly = typeof(System.AppDomain).GetMethod("DefineDynamicAssembly", defineArgs);
        System.Reflection.Emit.AssemblyBuilder assemblyBuilder = (System.Reflection.Emit.AssemblyBuilder)defineAssembly.Invoke(System.AppDomain.CurrentDomain, new object[]{
            name,
            System.Reflection.Emit.AssemblyBuilderAccess.Run
        });
        moduleBuilder = assemblyBuilder.DefineDynamicModule(assemblyName);
        System.Reflection.Module[] modules = moduleBuilder.Assembly.GetModules();
        // Only one module is defined, so the first entry is the module just created.
        DynamicModule = modules[0];
    }
    internal System.Type GetDelegateType(kqbemore method, kqbemord signature) {
        // The key is built only once per method object and stored on it, so later calls reuse it
        // even if a different signature object is passed.
        if (method.hiykqeog == null) method.hiykqeog = BuildSignatureKey(signature.rusewcpb, signature.rusewcpc);
        // Hashtable returns null for a missing key, which marks a signature not yet seen.
        System.Type delegateType = (System.Type)delegateTypes[method.hiykqeog];
        if (delegateType != null) return delegateType;
        // The key doubles as the type name, so each distinct signature is defined only once in the
        // module.
        delegateType = DefineDelegateType(method.hiykqeog, signature.rusewcpb, signature.rusewcpc);
        delegateTypes[method.hiykqeog] = delegateType;
        return delegateType;
    }
    internal object CreateDelegateFactory(System.Reflection.Emit.DynamicMethod dynamicMethod, System.Type delegateType) {
        System.Guid id = System.Guid.NewGuid();
        string typeName = id.ToString();

        // A new GUID gives each helper class its own name in the shared module.
        System.Reflection.Emit.TypeBuilder typeBuilder = moduleBuilder.DefineType(typeName, System.Reflection.TypeAttributes.Public | System.Reflection.TypeAttributes.Sealed | System.Reflection.TypeAttributes.AutoClass, typeof(object));

        System.Type methodFieldType = typeof(System.Reflection.Emit.DynamicMethod);
        System.Type typeFieldType = typeof(System.Type);

        // The two field names are the first eight characters of the GUID string, split into two
        // four-character halves.
        System.Reflection.Emit.FieldBuilder methodField = typeBuilder.DefineField(typeName.Substring(0, 4), methodFieldType, System.Reflection.FieldAttributes.Private);
        System.Reflection.Emit.FieldBuilder typeField = typeBuilder.DefineField(typeName.Substring(4, 4), typeFieldType, System.Reflection.FieldAttributes.Private);

        // FamANDAssem and Family together equal the value of Public, so this constructor and the
        // method below are public.
        System.Reflection.Emit.ConstructorBuilder cb = typeBuilder.DefineConstructor(System.Reflection.MethodAttributes.FamANDAssem | System.Reflection.MethodAttributes.Family | System.Reflection.MethodAttributes.HideBySig, System.Reflection.CallingConventions.Standard, new System.Type[]{
            typeof(System.Reflection.Emit.DynamicMethod),
            typeof(System.Type)
        });
        System.Reflection.ConstructorInfo baseConstructor = typeof(object).GetConstructor(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new System.Type[0], null);
        System.Reflection.Emit.ILGenerator ilg = cb.GetILGenerator();
        // The constructor calls object's parameterless constructor, then stores argument 1 (the
        // DynamicMethod) and argument 2 (the delegate type) in the two fields.
        ilg.Emit(System.Reflection.Emit.OpCodes.Ldarg_0);
        ilg.Emit(System.Reflection.Emit.OpCodes.Call, baseConstructor);
        ilg.Emit(System.Reflection.Emit.OpCodes.Ldarg_0);
        ilg.Emit(System.Reflection.Emit.OpCodes.Ldarg_1);
        ilg.Emit(System.Reflection.Emit.OpCodes.Stfld, methodField);
        ilg.Emit(System.Reflection.Emit.OpCodes.Ldarg_0);
        ilg.Emit(System.Reflection.Emit.OpCodes.Ldarg_2);
        ilg.Emit(System.Reflection.Emit.OpCodes.Stfld, typeField);
        ilg.Emit(System.Reflection.Emit.OpCodes.Ret);

        // The emitted method is named after the DynamicMethod, takes one object and returns a
        // Delegate.
        System.Reflection.Emit.MethodBuilder mb = typeBuilder.DefineMethod(dynamicMethod.Name, System.Reflection.MethodAttributes.FamANDAssem | System.Reflection.MethodAttributes.Family | System.Reflection.MethodAttributes.HideBySig, typeof(System.Delegate), new System.Type[]{typeof(object)});
        ilg = mb.GetILGenerator();
        // Pushes the stored DynamicMethod, the stored type and the object argument (Ldarg_1, since
        // argument 0 is this), then calls CreateDelegate(Type, object). The result is a delegate
        // of the stored type bound to that object.
        ilg.Emit(System.Reflection.Emit.OpCodes.Ldarg_0);
        ilg.Emit(System.Reflection.Emit.OpCodes.Ldfld, methodField);
        ilg.Emit(System.Reflection.Emit.OpCodes.Ldarg_0);
        ilg.Emit(System.Reflection.Emit.OpCodes.Ldfld, typeField);
        System.Reflection.MethodInfo mi = typeof(System.Reflection.Emit.DynamicMethod).GetMethod("CreateDelegate", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new System.Type[]{
            typeof(System.Type),
            typeof(object)
        }, null);
        ilg.Emit(System.Reflection.Emit.OpCodes.Ldarg_1);
        ilg.Emit(System.Reflection.Emit.OpCodes.Callvirt, mi);
        ilg.Emit(System.Reflection.Emit.OpCodes.Ret);

        // CreateType finishes the class, and then Activator runs its constructor with the two
        // values.
        return System.Activator.CreateInstance(typeBuilder.CreateType(), new object[]{
            dynamicMethod,
            delegateType
        });
    }
    private System.Type DefineDelegateType(string typeName, System.Type returnType, System.Type[] parameterTypes) {
        System.Reflection.Emit.TypeBuilder typeBuilder = moduleBuilder.DefineType(typeName, System.Reflection.TypeAttributes.Public | System.Reflection.TypeAttributes.Sealed | System.Reflection.TypeAttributes.AutoClass, typeof(System.MulticastDelegate));
        // A delegate type needs a body supplied by the runtime. Virtual plus VtableLayoutMask (the
        // NewSlot value) gives Invoke a new virtual slot, and CodeTypeMask equals Runtime, so the
        // CLR provides the code. The (object, IntPtr) constructor gets the same flag.
        System.Reflection.Emit.MethodBuilder invokeBuilder = typeBuilder.DefineMethod("Invoke", System.Reflection.MethodAttributes.FamANDAssem | System.Reflection.MethodAttributes.Family | System.Reflection.MethodAttributes.HideBySig | System.Reflection.MethodAttributes.Virtual | System.Reflection.MethodAttributes.VtableLayoutMask, returnType, parameterTypes);
        invokeBuilder.SetImplementationFlags(System.Reflection.MethodImplAttributes.CodeTypeMask);
        System.Reflection.Emit.ConstructorBuilder ctorBuilder = typeBuilder.DefineConstructor(System.Reflection.MethodAttributes.FamANDAssem | System.Reflection.MethodAttributes.Family | System.Reflection.MethodAttributes.HideBySig | System.Reflection.MethodAttributes.RTSpecialName, System.Reflection.CallingConventions.Standard, new System.Type[]{
            typeof(object),
            typeof(System.IntPtr)
        });
        ctorBuilder.SetImplementationFlags(System.Reflection.MethodImplAttributes.CodeTypeMask);
        return typeBuilder.CreateType();
    }
    private static string BuildSignatureKey(System.Type returnType, System.Type[] parameterTypes) {
        if (parameterTypes.Length == 0) {
            if (returnType == null) return "@";
            return returnType.FullName + "@";
        }
        System.Text.StringBuilder key = new System.Text.StringBuilder();
        if (returnType != null) key.Append(returnType.FullName);
        key.Append("@");
        System.Type[] types = parameterTypes;
        for (int index = 0; index < types.Length; index++) {
            System.Type parameterType = types[index];
            key.Append(parameterType.FullName);
        }
        return key.ToString();
    }
}
