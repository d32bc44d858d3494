using System;

static class ObjectCloner {

	/// <summary>
	/// Creates a deep copy of the specified object.
	/// </summary>
	/// <param name="obj">The object to copy.</param>
	/// <returns>The copy</returns>
	public static T DeepClone<T>(T obj) {
		if (obj == null) {
			throw new ArgumentNullException(nameof(obj));
		}

		return (T)CopyObject(obj);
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

		// If this is an array type, instantiate a new array.
		if (objType.IsArray) {
			// The element type is found by stripping "[]" from the name, so for int[][] this
			// yields Int32 rather than int[].
			Type elemType = Type.GetType(objType.FullName.Replace("[]", string.Empty));

			Array sourceArray = (obj as Array);
			// Array.CreateInstance with a single length builds a one-dimensional array only.
			Array destArray = Array.CreateInstance(elemType, sourceArray.Length);

			for (int i = 0; i < sourceArray.Length; i++) {
				destArray.SetValue(CopyObject(sourceArray.GetValue(i)), i);
			}

			return destArray;
		}

		// Neither a class nor a value type: return the object as-is.
		if (!objType.IsClass && !objType.IsValueType) {
			return obj;
		}

		// Instantiate an object of the same type. This will be the value we return from this function.
		object destObj = Activator.CreateInstance(obj.GetType());
		System.Reflection.FieldInfo[] fields = objType.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);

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

}
