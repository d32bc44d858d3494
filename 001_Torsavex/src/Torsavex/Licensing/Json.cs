/*
 * Holds an ordered JSON object model and a hand-written parser that turns JSON text into
 * JsonObject, JsonArray and JsonProperty nodes. JsonParser.Parse walks the text one character at a
 * time. It keeps a stack of open containers and a current node that receives the next value,
 * reading quoted text with ReadString and typing unquoted tokens with ConvertValue. JsonObject
 * keeps its members as a list of JsonProperty entries found by linear search, and its ToString
 * hands the object to JsonWriter. Parse errors are raised as JsonParseException with the character
 * position where they were found.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace Torsavex.Licensing
{
    /// <summary>
    /// A JSON object whose members keep their insertion order and are exposed both as a list of
    /// properties and through a name-based indexer.
    /// </summary>
    sealed internal class JsonObject : JsonNode, System.Collections.Generic.IList<JsonProperty>, System.Collections.Generic.ICollection<JsonProperty>, System.Collections.Generic.IEnumerable<JsonProperty>, System.Collections.IEnumerable
	{
		/// <summary>
		/// Nothing here checks names for uniqueness, so AddProperty, Add and AddRange can store two
		/// entries with the same name, and name lookups then see only the first.
		/// </summary>
		private List<JsonProperty> properties = new List<JsonProperty>();
    
	    public System.Collections.Generic.List<JsonProperty> Properties => properties;
        
		/// <summary>
		/// Reading gives the value of the first property with this name, or null when there is
		/// none, so a missing name and a stored null look the same. Writing replaces that first
		/// match's value, or appends a new property when no name matches.
		/// </summary>
		public object this[string property]
		{
			get
			{
			    JsonProperty container = FindProperty(property);
			    if (container != null)
			    {
			        return container.Value;
			    }
				return null;
			}
			set
			{
        		JsonProperty container = FindProperty(property);
				if (container != null)
				{
					container.Value = value;
		            return;
			    }
				AddProperty(property, value);
			}
		}

		/// <summary>
		/// Unlike the name indexer, the setter refuses null, so positional writes cannot put a null
		/// entry into the list.
		/// </summary>
		public JsonProperty this[int index]
		{
			get
			{
				return properties[index];
			}
			set
			{
				if (value == null)
				{
					throw new System.ArgumentNullException(StringDecoder.Decode("", 59810));
				}
				properties[index] = value;
			}
		}

		public override bool IsObject => true;

        public int Count => properties.Count;

	    public bool IsReadOnly => false;
    
		public JsonObject() { }

		public void Clear()
		{
			properties.Clear();
		}

		/// <summary>
		/// Accepts a JsonProperty or any IDictionary and silently ignores null; any other type
		/// raises NotSupportedException with the item's type in the message.
		/// </summary>
		public override void Add(object item)
		{
		    if (item == null)
		    {
		        return;
		    }
            if (item is JsonProperty value)
		    {
		        Add(value);
		    }
		    else if (item is System.Collections.IDictionary dictionary)
		    {
		        // Dictionary entries whose key is not a string are skipped in AddRange rather than
		        // reported.
		        AddRange(dictionary);
		    }
		    else
		    {
		        throw new System.NotSupportedException(string.Format(StringDecoder.Decode("", 58001), item.GetType()));
		    }
		}

        public void Add(JsonProperty item)
        {
		    if (item == null)
		    {
		        throw new System.ArgumentNullException(StringDecoder.Decode("", 61421));
			}
            properties.Add(item);
        }

        /// <summary>
        /// Lets callers build optional members without null checks; a null value leaves the object
        /// unchanged.
        /// </summary>
        public void AddIfNotNull(string name, object value)
        {
		    if (value == null)
		    {
		        return;
		    }
		    properties.Add(new JsonProperty(name, value));
        }

        public void AddProperty(string name, object value)
        {
		    properties.Add(new JsonProperty(name, value));
        }

        public void AddRange(System.Collections.IDictionary dictionary)
        {
		    if (dictionary == null)
		    {
		        return;
		    }
		    // The enumerator is disposed in the finally block only when it implements IDisposable,
		    // so entries added before an exception stay in the list.
		    System.Collections.IDictionaryEnumerator enumerator = dictionary.GetEnumerator();
		    try
		    {
		        while (enumerator.MoveNext())
				{
					System.Collections.DictionaryEntry dictionaryEntry = (System.Collections.DictionaryEntry)enumerator.Current;
					if (dictionaryEntry.Key is string)
					{
						properties.Add(new JsonProperty((string)dictionaryEntry.Key, dictionaryEntry.Value));
					}
		        }
		    }
		    finally
		    {
		        System.IDisposable disposable = enumerator as System.IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
			}
        }

        /// <summary>
        /// Both null and an empty string are skipped, so an empty string can never be stored
        /// through this helper.
        /// </summary>
        public void AddIfNotEmpty(string name, string value)
        {
		    if (string.IsNullOrEmpty(value))
			{
				return;
			}
			properties.Add(new JsonProperty(name, value));
        }

        /// <summary>
        /// Only a Nullable&lt;int&gt; with a value is added; the value is stored still boxed as a
        /// nullable int.
        /// </summary>
        public void AddIfHasValue(string name, System.Nullable<int> value)
        {
		    if (!value.HasValue)
			{
				return;
			}
			properties.Add(new JsonProperty(name, value));
        }

        public override string ToString()
        {
        	// The writer takes the node's Formatting setting, so the output layout follows this
        	// object's setting and not a fixed default.
        	JsonWriter writer = new JsonWriter();
			writer.Formatting = Formatting;
			writer.Write(this);
			return writer.ToString();
        }

        public System.Collections.Generic.IEnumerator<JsonProperty> GetEnumerator()
        {
            return properties.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public int IndexOf(JsonProperty item)
        {
			return properties.IndexOf(item);
        }

        public void Insert(int index, JsonProperty item)
        {
		    if (item == null)
		    {
		        throw new System.ArgumentNullException(StringDecoder.Decode("", 60104));
		    }
		    properties.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
			properties.RemoveAt(index);
        }

        public bool Remove(JsonProperty item)
        {
            return properties.Remove(item);
        }

        public bool Contains(JsonProperty item)
        {
            return properties.Contains(item);
        }

        public void CopyTo(JsonProperty[] array, int arrayIndex)
        {
        	properties.CopyTo(array, arrayIndex);
        }

        private JsonProperty FindProperty(string name)
        {
            int index = IndexOfProperty(name);
			if (index != -1)
            {
                return properties[index];
            }
			return null;
        }

		/// <summary>
		/// Compares names with ordinal string equality and skips null entries, giving the index of
		/// the first match or -1; every name lookup costs a scan of the whole list.
		/// </summary>
		private int IndexOfProperty(string name)
		{
			for (int i = 0; i < properties.Count; i++)
			{
				JsonProperty property = properties[i];
				if (property != null && property.Name == name)
				{
					return i;
				}
			}
			return -1;
		}
    }

	/// <summary>
	/// This exception is thrown for JSON decoding errors. It carries the position 
	/// in the JSON string where the error was found.
	/// </summary>
	sealed internal class JsonParseException : Exception
	{
		/// <summary>
		/// Stays 0 when the message-only constructor is used.
		/// </summary>
		private int position;

		public int Position => position;

		public JsonParseException(string message) : base(message) { }
		public JsonParseException(string message, int position) : base(message) { this.position = position; }
		
		/// <summary>
		/// Message merges Position and the base message through a format string, so even errors
		/// built without a position show one.
		/// </summary>
		public override string Message => string.Format(StringDecoder.Decode("", 58755), Position, base.Message);
	}

	/// <summary>
	/// This converter class decodes JSON strings.
	/// </summary>
	sealed internal class JsonParser
	{
		/// <summary>
		/// Parse only ever raises this and never resets it, so on a reused parser it holds the
		/// deepest nesting seen across all calls.
		/// </summary>
		private int maxDepth;

		public int MaxDepth
		{
			get { return maxDepth; }
			set { maxDepth = value; }
		}

		/// <summary>
		/// Parses the string json into a value
		/// </summary>
		/// <param name="json">A JSON string.</param>
		/// <returns>The root JSON object or array, or null</returns>
		public JsonNode Parse(string json)
		{
			// True right after a quoted string and false after any unquoted character.
			// ConvertValue uses it to keep quoted text as a string, and ':' uses it to require a
			// quoted key.
			bool escaped = false;
			// Holds the open objects and arrays. current is the node that takes the next value: an
			// array, an object waiting for a key, or a property waiting for its value.
			Stack<JsonNode> stack = new Stack<JsonNode>();
			StringBuilder buffer = new StringBuilder();
			JsonNode current = null;
			for (int i = 0; i < json.Length; i++)
			{
				char c = json[i];
				// Whitespace outside quotes is dropped before the switch, so unquoted characters
				// on either side of a space end up joined in one buffer token.
				if (Char.IsWhiteSpace(c))
					continue;
				switch (c)
				{
					case '{': // {"key": val, "key2": {"key3": val3}, "key4": [1, 2, "3"]}
					{
						JsonObject jsonObject = new JsonObject();
						stack.Push(jsonObject);
						// An object placed straight inside another object has no key, so it is
						// rejected. Inside an array or a property it is added as that node's
						// value.
						if (current != null)
						{
							if (current.IsObject)
								throw new JsonParseException("Invalid JSON string", i);
							current.Add(jsonObject);
						}
						buffer.Length = 0;
						current = jsonObject;
						// Stack size after the push equals the current nesting depth, for example
						// 2 for the inner object of {"a":{}}.
						if (stack.Count > MaxDepth)
							MaxDepth = (int) stack.Count;
						break;
					}
					case '[': // [1, 2, "3", {"key": 4}]
					{
						JsonArray jsonArray = new JsonArray();
						// A nested array is both added to its parent and pushed. A root array is
						// only pushed. An array met with no current node while containers are
						// still open is an error.
						if (current != null)
						{
							current.Add(jsonArray);
							stack.Push(jsonArray);
						}
						else if (stack.Count == 0)
						{
							stack.Push(jsonArray);
						}
						else
						{
							throw new JsonParseException("Invalid JSON string", i);
						}
						buffer.Length = 0;
						current = jsonArray;
						if (stack.Count > MaxDepth) MaxDepth = (int)stack.Count;
						break;
					}
					case '}': // ends a JSON {} and expects a JsonObject on the stack
						{
							if (stack.Count == 0)
								throw new JsonParseException("Invalid JSON string", i);
							// For {"a":1} the unquoted 1 is still in the buffer when '}' arrives,
							// so it becomes the value of property a here.
							JsonProperty property = current as JsonProperty;
							if (buffer.Length > 0)
							{
							    if (property != null)
									property.Value = ConvertValue(buffer, escaped);
							    else
									throw new JsonParseException(string.Format("Missing key / value pair (got \"{0}\")", buffer), i);
							}
							else
							{
								if (property != null && property.Value == null)
									throw new JsonParseException("Invalid key / value specification", i);
							}
							// The popped container must be an object. current becomes that
							// finished object, and a following ',' moves back to its parent
							// through Peek.
							current = stack.Pop() as JsonObject;
							if (current == null)
								throw new JsonParseException("Invalid JSON string", i);
							buffer.Length = 0;
							break;
						}
					case ']':// ends a JSON [] and pops it from the stack
						{
							if (stack.Count == 0)
								throw new JsonParseException("Invalid JSON string");
							if (current is JsonArray)
							{
							    if (buffer.Length > 0)
									current.Add(ConvertValue(buffer, escaped));
							}
							// After the closing ']' the enclosing container becomes current again.
							// When the stack empties, current stays the finished root array, which
							// Parse returns.
							current = stack.Pop();
							if (stack.Count != 0)
								current = stack.Peek();
							buffer.Length = 0;
							break;
						}
					case ':': // separator between a string key and value
						{
							if (buffer.Length == 0)
								throw new JsonParseException("Invalid string key (JSON)", i);
							// Keys must come from a quoted string. For {a:1} the buffer holds a
							// with escaped false and the parse fails.
							if (!escaped)
								throw new JsonParseException(string.Format("Invalid escaped key string \"{0}\"", buffer), i);
							string key = buffer.ToString();
							buffer.Length = 0;
					        JsonProperty pair = new JsonProperty(key, null);

					        // The new property is added to the object at once with a null value,
					        // then becomes current so the next token fills it.
					        if (!(current is JsonObject dictionary))
					            throw new JsonParseException("Invalid JSON structure", i);
                            dictionary.Add(pair);
							current = pair;
							break;
						}
					case '"': // a JSON encoded string or a string key
						{
							escaped = true;
							// ReadString returns the index of the closing quote, and the loop's
							// increment then moves past it.
							i = ReadString(buffer, i, json);
							if (current != null)
							{
							    // Inside an array or property the string is a value and is stored
							    // at once. Inside an object it is a key, and it stays in the
							    // buffer for ':'.
							    if (current.IsArray || current.IsProperty)
							    {
									current.Add(ConvertValue(buffer, escaped));
									buffer.Length = 0;
								}
							    // After a key or a property value, current goes back to the
							    // innermost open container. For {"a":"x"} this is the object in
							    // both cases.
							    if (!current.IsArray)
							        current = stack.Peek();
							}
					        break;
					    }
					case ',': // separator between JSON {} and [] elements
						{
						    bool ignoreComma = false;
							if (buffer.Length > 0)
							{
								if (current == null || current.IsObject)
									throw new JsonParseException("Invalid JSON structure", i);
								// Unquoted tokens such as numbers, true or null are converted only
								// when their terminating ',' is met; quoted values were stored
								// already.
								current.Add(ConvertValue(buffer, escaped));
								buffer.Length = 0;
							}

							// In an array, current stays on the array for the next element;
							// otherwise it goes back to the enclosing container.
							if (current.IsArray) ignoreComma = true;

							if (!ignoreComma)
							{
								if (stack.Count == 0)
									throw new JsonParseException("Invalid JSON structure", i);
								current = stack.Peek();
							}
						    break;
					    }
					default:
						// Each non-structural character outside quotes is gathered into the token,
						// and the token is marked as unquoted.
						buffer.Append(json[i]);
						escaped = false;
						break;
				}
			}
			// Any container still open at the end means unbalanced brackets; the error position is
			// the text length.
			if (stack.Count != 0)
				throw new JsonParseException("Incomplete JSON structure on parsing", json.Length);
			// Gives the root object or array. Text with no brackets at all, such as a bare 5,
			// leaves current null.
			return current;
		}

		/// <summary>
		/// Convert a stringBuilder into an object with structure based on type
		/// </summary>
		/// <param name="builder">The string builder</param>
		/// <param name="escaped">Was the string escaped</param>
		/// <returns>An int, a long, a double, a bool, null or the string itself</returns>
		static private object ConvertValue(StringBuilder builder, bool escaped)
		{
	            string val = builder.ToString();
	            // Cascade to proper type, assuming it's not already escaped, otherwise leave it a string
	            if (!escaped)
	            {
		            // Unquoted tokens try the types from narrowest to widest: 42 becomes int,
		            // 3000000000 is too big for int and becomes long, 1.5 or 1e3 becomes double,
		            // and true or False becomes bool, since bool.TryParse ignores case.
		            if (int.TryParse(val, out int intValue))
			            return intValue;

		            if (long.TryParse(val, out long longValue))
			            return longValue;

		            if (double.TryParse(val, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out double doubleValue))
			            return doubleValue;

		            if (bool.TryParse(val, out bool boolValue))
			            return boolValue;

		            // Only lowercase null maps to null; any token that matches no rule, including
		            // a quoted "42", is returned as the text itself.
		            if (val == "null")
			            return null;
	            }

	            return val;
		}

		/// <summary>
		/// Processes an escaped string, converting \u1945 etc, to chars
		/// </summary>
		/// <param name="builder">StringBuilder to append converted string to</param>
		/// <param name="start">Position of the opening quote</param>
		/// <param name="text">String to look at</param>
		/// <returns>The position of the closing quote</returns>
		static private int ReadString(StringBuilder builder, int start, string text)
		{
			// Characters go straight from the text into the builder, so whitespace and brackets
			// inside quotes are kept as written.
			for (int i = start + 1; i < text.Length; i++) // skip the opening quote
			{
				char ch = text[i];
				// End of string quote
				if (ch == '"')
				{
					return i;
				}
				else if (ch == '\\')
				{
					// Moves to the character after the backslash so the switch can read the escape
					// letter.
					i++; // skip the slash
					char next = text[i];
					switch (next)
					{
						case 'u':
							// The four characters after u are read as hex and become one UTF-16
							// char. The extra 4 plus the loop's increment move past them.
							string hex = text.Substring(i + 1, 4);
							builder.Append((char)int.Parse(hex, System.Globalization.NumberStyles.AllowHexSpecifier));
							i += 4; // skip /u1234/
							break;
						case 't':
							builder.Append('\t');
							break;
						case 'n':
							builder.Append('\n');
							break;
						case 'f':
							builder.Append('\f');
							break;
						case 'r':
							builder.Append('\r');
							break;
						case 'b':
							builder.Append('\b');
							break;
						case '"':
						case '/':
						case '\\':
							builder.Append(next);
							break;
						// An unknown escape such as \q is kept as both characters, backslash and
						// letter, instead of raising an error.
						default:
							builder.Append('\\');
							builder.Append(next);
							break;
					}
				}
				else
				{
					builder.Append(ch);
				}
			}
			// Reached only when no closing quote is found before the text ends; the position
			// reported is the text length.
			throw new JsonParseException("Unclosed string (perhaps due to unescaped quote?)", text.Length);
		}
	}
}
