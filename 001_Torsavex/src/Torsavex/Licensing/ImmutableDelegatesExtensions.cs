/*
 * Emits a dynamic wrapper method for a target member, builds a matching delegate type, and returns
 * the delegate wrapped in one of two info records.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;

namespace Torsavex.Licensing;

internal sealed class ImmutableDelegatesExtensions
{
    internal static ImmutableDelegateInfo CreateDelegate(
        DynamicFactorySpecification spec,
        TargetMemberInfo memberInfo,
        MethodBase sourceMethod)
    {
        DynamicMethodBuilder staticBuilder = new(spec.TypeName, sourceMethod);

        // Emit member wrapper.
        DynamicMethod method = staticBuilder.EmitMemberWrapper(memberInfo);

        // Generate a new type of the delegate to be returned to caller.
        Type delegateType = spec.CreateDelegateType(memberInfo, staticBuilder);

        // Non-collectible members get a delegate from the specification and are tagged with the
        // method name; collectible ones are bound directly with DynamicMethod.CreateDelegate.
        if (!memberInfo.IsCollectible)
        {
            object obj = spec.CreateDelegate(method, delegateType);
            return new NamedDelegateInfo(method.Name, obj, memberInfo.IsStaticTarget);
        }
        return new DynamicDelegateInfo(method.CreateDelegate(delegateType), memberInfo.IsStaticTarget);
    }
}
