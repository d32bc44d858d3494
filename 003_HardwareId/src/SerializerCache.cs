/*
 * Finds a ValueSerializer for a type and caches the answer in two static dictionaries that are
 * created on first use. Serialize checks the type cache first. On a miss, it looks for a
 * SerializerAttribute on the type and gets a serializer from the implementation cache or by
 * creating an instance. It records the result, null included, before using it. A type with no
 * serializer yields a null node.
 */
using System;
using System.Collections.Generic;

internal sealed class SerializerCache
{
    /// <summary>
    /// Values are typed as object but hold only a ValueSerializer or null, since only Register
    /// writes them.
    /// </summary>
    private static Dictionary<Type, object> serializersByType;
    private static Dictionary<Type, ValueSerializer> serializersByImplementation;

    private static ValueSerializer GetRegistered(Type type)
    {
        object serializer;
        if (serializersByType != null && serializersByType.TryGetValue(type, out serializer))
        {
            return (ValueSerializer)serializer;
        }
        return null;
    }

    private static bool IsRegistered(Type type)
    {
        return serializersByType != null && serializersByType.ContainsKey(type);
    }

    private static ValueSerializer GetByImplementation(Type type)
    {
        ValueSerializer serializer;
        if (serializersByImplementation != null && serializersByImplementation.TryGetValue(type, out serializer))
        {
            return serializer;
        }
        return null;
    }

    private static void Register(Type type, ValueSerializer serializer)
    {
        if (serializersByType == null)
        {
            serializersByType = new Dictionary<Type, object>();
        }
        // A null entry still marks the type as seen, so later calls skip the attribute lookup and
        // return null at once.
        serializersByType[type] = serializer;

        if (serializer != null)
        {
            if (serializersByImplementation == null)
            {
                serializersByImplementation = new Dictionary<Type, ValueSerializer>();
            }
            serializersByImplementation[serializer.GetType()] = serializer;
        }
    }

    public static SerializedNode Serialize(string name, SerializationContext context, Type type, object value)
    {
        ValueSerializer serializer = GetRegistered(type);
        // Both checks are needed because a registered null and a missing key both make
        // GetRegistered return null.
        if (serializer == null && !IsRegistered(type))
        {
            SerializerAttribute attribute = (SerializerAttribute)ReflectionHelper.GetAttribute(type, typeof(SerializerAttribute), false);
            if (attribute != null)
            {
                serializer = GetByImplementation(type);
                if (serializer == null)
                {
                    serializer = (ValueSerializer)ReflectionHelper.CreateInstance(type);
                }
            }
            Register(type, serializer);
        }

        SerializedNode node = null;
        if (serializer != null)
        {
            node = serializer.Serialize(name, type, value);
        }
        return node;
    }
}
