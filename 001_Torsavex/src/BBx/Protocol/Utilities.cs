/*
 * Deep-copies an object graph by reflection. Primitives, enums and strings are returned as they
 * are. Arrays are rebuilt element by element. Other objects are recreated through
 * Activator.CreateInstance, and every instance field along the inheritance chain is copied with
 * the same recursion. The generic entry point rejects a null root, while the inner method returns
 * null for null nested values.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace BBx.Protocol
{
    internal static class Utilities
    {
        public static T TransformSerializableMessage<T>(T serializableMessage)
        {
            if (serializableMessage == null)
            {
                throw new ArgumentNullException("serializableMessage");
            }
            return (T)TransformSerializableMessage((object)serializableMessage);
        }
        private static object TransformSerializableMessage(object serializableMessage)
        {
            if (serializableMessage == null)
            {
                return null;
            }
            Type type = serializableMessage.GetType();
            if (type.IsPrimitive || type.IsEnum || type == typeof(string))
            {
                return serializableMessage;
            }
            if (type.IsArray)
            {
                Type itemType = type.GetElementType();
                Array array = serializableMessage as Array;
                // The new array has the same element type and length, and each element is copied
                // recursively.
                Array array2 = Array.CreateInstance(itemType, array.Length);
                for (int j = 0; j < array.Length; j++)
                {
                    array2.SetValue(TransformSerializableMessage(array.GetValue(j)), j);
                }
                return array2;
            }
            if (type.IsClass || type.IsValueType)
            {
                // Needs a parameterless constructor for classes; value types always have one.
                // Fields are then overwritten from the source.
                object destination = Activator.CreateInstance(serializableMessage.GetType());
                List<FieldInfo> fieldList = new List<FieldInfo>();
                for (Type t = type; t != null; t = t.BaseType)
                {
                    // DeclaredOnly on each level of the hierarchy picks up private base-class
                    // fields without listing any field twice.
                    fieldList.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly));
                }
                FieldInfo[] fields = fieldList.ToArray();
                for (int i = 0; i < fields.Length; i++)
                {
                    FieldInfo fieldInfo = fields[i];
                    object obj = fieldInfo.GetValue(serializableMessage);
                    // Null source fields are skipped, so the destination keeps whatever its
                    // constructor set for them.
                    if (obj != null)
                    {
                        fieldInfo.SetValue(destination, TransformSerializableMessage(obj));
                    }
                }
                return destination;
            }
            return serializableMessage;
        }
    }
}
