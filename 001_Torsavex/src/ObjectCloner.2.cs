using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

static class ObjectCloner {

	[ThreadStatic]
	private static Dictionary<object, object> copies;

	/// <summary>
	/// Creates a deep copy of the specified object.
	/// </summary>
	/// <param name="obj">The object to copy.</param>
	/// <returns>The copy</returns>
	public static T DeepClone<T>(T obj) {
		if (obj == null) {
			throw new ArgumentNullException(nameof(obj));
		}

		Dictionary<object, object> previous = copies;
		copies = new Dictionary<object, object>(new ReferenceComparer());
		try {
			return (T)CopyObject(obj);
		} finally {
			copies = previous;
		}
	}

	/// <summary>
	/// Creates a copy of the specified object.
	/// </summary>
	/// <param name="obj">The object to copy.</param>
	/// <returns>The object copy.</returns>
	private static object CopyObject(object obj) {
		if (obj == null) {
			return null;
		}

		Type objType = obj.GetType();

		// If this is a primitive, an enum or a string, then return the object as-is.
		if (objType.IsPrimitive || objType.IsEnum || objType == typeof(string)) {
			return obj;
		}

		object existing;
		if (copies.TryGetValue(obj, out existing)) {
			return existing;
		}

		// If this is an array type, instantiate a new array.
		if (objType.IsArray) {
			Array sourceArray = (obj as Array);
			// Clone keeps the rank and bounds of the source; each element is then deep-copied.
			Array destArray = (Array)sourceArray.Clone();
			copies[obj] = destArray;

			int[] indices = new int[sourceArray.Rank];
			for (int i = 0; i < sourceArray.Length; i++) {
				int rest = i;
				for (int d = sourceArray.Rank - 1; d >= 0; d--) {
					int length = sourceArray.GetLength(d);
					indices[d] = sourceArray.GetLowerBound(d) + rest % length;
					rest /= length;
				}
				destArray.SetValue(CopyObject(sourceArray.GetValue(indices)), indices);
			}

			return destArray;
		}

		// Neither a class nor a value type: return the object as-is.
		if (!objType.IsClass && !objType.IsValueType) {
			return obj;
		}

		// Instantiate an object of the same type. This will be the value we return from this function.
		object destObj = Activator.CreateInstance(obj.GetType());
		copies[obj] = destObj;
		System.Reflection.FieldInfo[] fields = GetAllFields(objType);

		for (int i = 0; i < fields.Length; i++) {
			System.Reflection.FieldInfo field = fields[i];
			object fieldValue = field.GetValue(obj);

			// Skip the field if it's null.
			if (fieldValue == null) {
				continue;
			}

			// Otherwise, copy the value.
			field.SetValue(destObj, CopyObject(fieldValue));
		}

		return destObj;
	}

	private static System.Reflection.FieldInfo[] GetAllFields(Type type) {
		List<System.Reflection.FieldInfo> list = new List<System.Reflection.FieldInfo>();
		for (Type t = type; t != null; t = t.BaseType) {
			list.AddRange(t.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly));
		}
		return list.ToArray();
	}

	private sealed class ReferenceComparer : IEqualityComparer<object> {
		public new bool Equals(object x, object y) {
			return ReferenceEquals(x, y);
		}

		public int GetHashCode(object o) {
			return RuntimeHelpers.GetHashCode(o);
		}
	}

}
