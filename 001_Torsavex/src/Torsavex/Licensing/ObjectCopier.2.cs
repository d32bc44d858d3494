/*
 * Makes a deep copy of an object graph by reflection: Clone rejects a null root, and ObjectCopy
 * recurses through array elements and every instance field of the type and its base types.
 * Primitives, enums and strings are returned as the same instance.
 */
namespace Torsavex.Licensing
{
    using System;
    using System.Reflection;

    internal static class ObjectCopier
    {
        /// <summary>
        ///     Realiza a copia exata de um determinado objeto.
        /// </summary>
        public static T Clone<T>(T source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            return (T) ObjectCopy(source);
        }

        private static object ObjectCopy(object source)
        {
            if (source == null)
            {
                // A null found inside the graph stays null in the copy.
                return null;
            }

            Type type = source.GetType();
            if (type.IsPrimitive || type.IsEnum || type == typeof(string))
            {
                return source;
            }

            if (type.IsArray)
            {
                Type targetType = type.GetElementType();
                Array sourceArray = source as Array;
                // A new array of the same element type and length, filled with recursive copies.
                Array targetArray = Array.CreateInstance(targetType, sourceArray.Length);

                for (int i = 0; i < sourceArray.Length; i++)
                {
                    targetArray.SetValue(
                        ObjectCopy(sourceArray.GetValue(i)), i
                    );
                }
                return targetArray;
            }

            if (type.IsClass == false && type.IsValueType == false)
            {
                return source;
            }

            // Classes need a public parameterless constructor; target is a boxed copy for value
            // types, so SetValue below writes into it. Types such as decimal and DateTime are not
            // primitive and are rebuilt field by field.
            object target = Activator.CreateInstance(source.GetType());

            System.Collections.Generic.List<FieldInfo> fieldList = new System.Collections.Generic.List<FieldInfo>();
            // DeclaredOnly with the walk up BaseType also collects private fields of base classes,
            // each once.
            for (Type t = type; t != null; t = t.BaseType)
            {
                fieldList.AddRange(t.GetFields(
                    BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly
                ));
            }
            FieldInfo[] fields = fieldList.ToArray();
            for (int i = 0; i < fields.Length; i++)
            {
                FieldInfo info = fields[i];
                object value = info.GetValue(source);
                // Null fields are not written, so the copy keeps whatever value the constructor
                // gave them.
                if (value != null)
                {
                    info.SetValue(target, ObjectCopy(value));
                }
            }
            return target;
        }
    }
}
