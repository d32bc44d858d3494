/*
 * Turns JSON text into a tree of JIntel objects, JRoster arrays and JDuo properties in one
 * left-to-right pass over the characters. FragmentJson keeps a stack of open containers and a
 * current fragment. It collects unquoted characters in a shared buffer and reads quoted strings
 * with ParseString. ParseValue converts the buffered text when a comma, closing bracket or string
 * ends it. Any structural mismatch raises JOddity with the character index.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.CompilerServices;
using System.Globalization;

namespace Newtonsoft.Json.Linq
{
#pragma warning disable 1591

	/// <summary>
	/// ETemNet parses json text into a tree of <see cref="JMonoItem"/> fragments.
	/// </summary>
	internal sealed class ETemNet
	{
		#region Fields

		/// <summary>
		/// Deepest container-stack count FragmentJson has reached; it only grows and is never
		/// reset, so one instance keeps the maximum over every text it has parsed.
		/// </summary>
		private int maxFragmentLevel;
		#endregion

		#region Properties
		public int MaxFragmentLevel
		{
			get {return this.maxFragmentLevel;}
			set {this.maxFragmentLevel = value;}
		}
		#endregion
		
		/// <summary>
		/// Initializes a new instance of the class.
		/// </summary>
		public ETemNet()
		{
		}

		#region Load Json
		
		/// <summary>
		/// Fragments the json.
		/// </summary>
		/// <param name="json">The json.</param>
		/// <returns><see cref="JMonoItem"/></returns>
		public JMonoItem FragmentJson(string json)
		{
			// Set true right after a quoted string is read and false once an unquoted character is
			// buffered; when true, ParseValue returns the text as a string, and ':' requires it,
			// so property names must be quoted.
			bool isNull = false;
			// Open containers; any left here when the text ends cause a throw.
			Stack<JMonoItem> stuff = new Stack<JMonoItem>();
			StringBuilder buffer = new StringBuilder();
			int index = 0;
			JMonoItem fragment = null;

			while (index < json.Length)
			{
				char currentChar = json[index];
				if (char.IsWhiteSpace(currentChar))
				{
					index ++;
					// ignore whitespace
					continue;
				}

				switch (currentChar)
				{
					case '{': // {abc:def}
						{
							JIntel obj = new JIntel();
							stuff.Push(obj);

							if (fragment != null)
							{
								// A JIntel is always Capped, so a '{' directly inside an object,
								// with no property name before it, throws.
								if (fragment.Capped)
								{
									throw new JOddity("", index);
								}

								fragment.Add(obj);
							}
							
							buffer.Length = 0;

							fragment = obj;
							// Depth counts open containers: in {"a":[{}]} the innermost '{' makes
							// the count 3.
							if (stuff.Count > this.MaxFragmentLevel)
							{
								this.MaxFragmentLevel = stuff.Count;
							}

							break;
						}

					case '}': // abc:{def:"ghi"}
						{
							if (stuff.Count == 0)
							{
								throw new JOddity("", index);
							}

							JDuo prop = fragment as JDuo;
							// Unquoted text before '}' is the current property's value, as 5 in
							// {"a":5}; with no property current it has nowhere to go and throws.
							if (buffer.Length > 0)
							{
								if (prop != null)
								{
									prop.Value = ParseValue(buffer, isNull);
								}
								else
								{
									throw new JOddity(string.Format("", buffer), index);
								}
							}
							else
							{
								if (prop != null)
								{
									// property with null value
									if (prop.Value == null)
									{
										throw new JOddity("", index);
									}
								}
							}

							// The popped container must be an object, so a '}' that closes an
							// array throws here.
							fragment = stuff.Pop() as JIntel;
							if (fragment == null)
							{
								throw new JOddity("", index);
							}

							buffer.Length = 0;

							break;
						}

					case '[': // start of array
						JRoster array = new JRoster();

						if (fragment != null)
						{
							fragment.Add(array);
							stuff.Push(array);
						}
						else if (stuff.Count == 0)
						{
							// json is [....]
							stuff.Push(array);
						}
						else
						{
							throw new JOddity("", index);
						}

						buffer.Length = 0;

						fragment = array;

						if (stuff.Count > this.MaxFragmentLevel)
						{
							this.MaxFragmentLevel = stuff.Count;
						}

						break;

					case ']': // end of array
						{
							if (stuff.Count == 0)
							{
								throw new JOddity("");
							}

							if (fragment is JRoster)
							{
								// A last unquoted element, as 3 in [1,2,3], is added here because
								// no comma follows it.
								if (buffer.Length > 0)
								{
									fragment.Add(ParseValue(buffer, isNull));
								}
							}

							// The new stack top becomes current, so later values go to the
							// enclosing container; when the root closes, fragment stays the root
							// and is returned.
							fragment = stuff.Pop();
							if (stuff.Count != 0)
							{
								fragment = stuff.Peek();
							}
							buffer.Length = 0;
							break;
						}
					case ':': // abc:def
						if (buffer.Length == 0)
						{
							throw new JOddity("", index);
						}

						if (!isNull)
						{
							throw new JOddity(string.Format("", buffer), index);
						}

						string propertyName = buffer.ToString();
						buffer.Length = 0;
						JDuo newProp = new JDuo(propertyName, null);

						// The new property starts with a null value and becomes current, so the
						// next value read is given to it.
						JIntel jObj = fragment as JIntel;
						if (!(fragment is JIntel))
						{
							throw new JOddity("", index);
						}

						jObj.Add(newProp);
						fragment = newProp;

						break;

					case '"': // "abc"
						{
							isNull = true;

							// ParseString returns the closing quote's index; the increment at the
							// end of the loop then steps past it.
							index = ParseString(buffer, index, json);

							// if we are in a property or an array then append the value
							if (fragment != null)
							{
								// Inside an array or property the string is a value and is added
								// at once; directly inside an object it stays in the buffer as the
								// name for the next ':'.
								if (fragment.IsArray || fragment.IsProperty)
								{
									fragment.Add(ParseValue(buffer, isNull));
									buffer.Length = 0;
								}

								if (!fragment.IsArray)
								{
									fragment = stuff.Peek(); // back to parent
								}
							}
							break;
						}
					case ',': // separate values
						bool backToParent = false;
						
						if (buffer.Length > 0) // empty {} or [] are valid
						{
							if ((fragment == null) || fragment.Capped)
							{
								throw new JOddity("", index);
							}

							fragment.Add(ParseValue(buffer, isNull));
							buffer.Length = 0;
						}

						// In an object the comma moves from the finished property back to the
						// object on the stack top; in an array the array stays current.
						if (!fragment.IsArray)
						{
							backToParent = true;
						}
						
						if (backToParent)
						{
							if (stuff.Count == 0)
							{
								throw new JOddity("", index);
							}

							fragment = stuff.Peek();
						}
						
						break;
					default: // if don't match above then append to buffer so strings can be parsed
						buffer.Append(json[index]);
						isNull = false;
						break;
				}

				index ++;
			}

			if (stuff.Count != 0)
			{
				throw new JOddity("{{}}", index);
			}

			return fragment;
		}
		#endregion

		#region Internal
		
		/// <summary>
		/// Returns the first conversion that succeeds: "42" gives int 42, "3000000000" overflows
		/// int and gives a long, "1.5e3" gives double 1500, "true" gives a bool, "null" gives null,
		/// and other text stays a string.
		/// </summary>
		private static object ParseValue(StringBuilder prefix, bool isNull)
		{
			string value = prefix.ToString();

			if (isNull)
			{
				return value;
			}
			
			int intValue;
			if (int.TryParse(value, out intValue))
			{
				return intValue;
			}
			
			long longValue;
			if (long.TryParse(value, out longValue))
			{
				return longValue;
			}

			double doubleValue;
			if (double.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out doubleValue))
			{
				return doubleValue;
			}

			bool boolValue;
			if (bool.TryParse(value, out boolValue))
			{
				return boolValue;
			}

			if (value == "null")
			{
				return null;
			}

			return value;
		}
		
		/// <summary>
		/// Copies the characters after the opening quote at index into buffer, decoding escapes,
		/// and returns the closing quote's index; reaching the end of the text first throws with
		/// that position.
		/// </summary>
		private static int ParseString(StringBuilder buffer, int index, string json)
		{
			int zz = index + 1;
			while (zz < json.Length)
			{
				char ch = json[zz];
				if (ch == '\\')
				{
					ch = json[++zz];
					switch (ch)
					{
						case '"':
						case '/':
						case '\\':
							buffer.Append(ch);
							break;
						
						case 'b':
							buffer.Append('\b');
							break;
						
						case 'u':
							string code = json.Substring(zz + 1, 4);
							buffer.Append((char)int.Parse(code, NumberStyles.AllowHexSpecifier));
							zz += 4;
							break;
						
						case 'f':
							buffer.Append('\f');
							break;
						
						case 'n':
							buffer.Append('\n');
							break;
						
						case 'r':
							buffer.Append('\r');
							break;
						
						case 's':
						default:
							// keep the slash and append next char
							buffer.Append('\\');
							buffer.Append(ch);
							break;
						
						case 't':
							buffer.Append('\t');
							break;
					}
				}
				else
				{
					if (ch == '"')
					{
						return zz;
					}

					buffer.Append(ch);
				}

				zz++;
			}

			throw new JOddity("", zz);
		}
		#endregion
	}

#pragma warning restore 1591
}
