/*
 * Parses JSON text into a tree of nodes and models a JSON object as an ordered, name-searchable
 * list of properties. JsonParser.Parse scans the text once, keeping a stack of open objects and
 * arrays plus a current node that receives each finished value. ReadString decodes quoted text
 * into a shared token buffer, and ParseValue turns bare tokens into numbers, booleans or null.
 * Malformed input raises JsonParseException carrying the scan position. JsonObject keeps
 * properties in insertion order, allows duplicate names, and renders itself back to text through
 * JsonWriter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Torsavex.Licensing
{
  internal sealed class JsonObject : JsonNode, IList<JsonProperty>, ICollection<JsonProperty>,
    IEnumerable<JsonProperty>, IEnumerable
  {
    /// <summary>
    /// Holds properties in insertion order. Names are not unique: Add and AddProperty append even
    /// when the name already exists, and name lookups return the first match.
    /// </summary>
    private List<JsonProperty> items = new List<JsonProperty>();

    public List<JsonProperty> Items
    {
      get
      {
        return this.items;
      }
    }

    /// <summary>
    /// Reads return null both for a missing name and for a property whose value is null. Writes
    /// replace the value of the first property with that name, or append a new property when none
    /// matches.
    /// </summary>
    public object this[string property]
    {
      get
      {
        JsonProperty found;
        return (found = this.Find(property)) != null ? found.Value : (object) null;
      }
      set
      {
        JsonProperty found;
        if ((found = this.Find(property)) != null)
          found.Value = value;
        else
          this.AddProperty(property, value);
      }
    }

    public JsonProperty this[int index]
    {
      get
      {
        return this.items[index];
      }
      set
      {
        if (value == null)
          throw new ArgumentNullException("List of elements can't contain null values.");
        this.items[index] = value;
      }
    }

    public override bool IsObject
    {
      get
      {
        return true;
      }
    }

    public int Count
    {
      get
      {
        return this.items.Count;
      }
    }

    public bool IsReadOnly
    {
      get
      {
        return false;
      }
    }

    public void Clear()
    {
      this.items.Clear();
    }

    /// <summary>
    /// A null value is ignored and a dictionary is expanded into one property per entry. Any other
    /// type, including a string or number, is rejected with NotSupportedException.
    /// </summary>
    public override void Add(object value)
    {
      if (value == null)
        return;
      if (value is JsonProperty)
        this.Add((JsonProperty) value);
      else if (value is IDictionary)
        this.AddRange((IDictionary) value);
      else
        throw new NotSupportedException(string.Format("Unable to Add objects of type {0} to a JsonObj"
          , (object) value.GetType()));
    }

    public void Add(JsonProperty property)
    {
      if (property == null)
        throw new ArgumentNullException("List of elements can't contain null values.");
      this.items.Add(property);
    }

    public void AddIfNotNull(string name, object value)
    {
      if (value == null)
        return;
      this.items.Add(new JsonProperty(name, value));
    }

    /// <summary>
    /// Skips null, an empty string and an empty IList. Zero, false and empty non-list collections
    /// are still added.
    /// </summary>
    public void AddIfNotEmpty(string name, object value)
    {
      if (value == null)
        return;
      if (value is string && string.IsNullOrEmpty((string) value) || value
        is IList && ((IList) value).Count == 0)
        return;
      this.items.Add(new JsonProperty(name, value));
    }

    /// <summary>
    /// Unlike the AddIf helpers, this appends even when the value is null, so it can yield a
    /// property that serializes as a null value.
    /// </summary>
    public void AddProperty(string name, object value)
    {
      this.items.Add(new JsonProperty(name, value));
    }

    public void AddRange(IDictionary dictionary)
    {
      if (dictionary == null)
        return;
      // Entries whose key is not a string are skipped silently, so a dictionary keyed by integers
      // adds nothing.
      IDictionaryEnumerator enumerator = dictionary.GetEnumerator();
      try
      {
        while (enumerator.MoveNext())
        {
          DictionaryEntry current = (DictionaryEntry) enumerator.Current;
          if (current.Key is string)
            this.items.Add(new JsonProperty((string) current.Key, current.Value));
        }
      }
      finally
      {
        (enumerator as IDisposable)?.Dispose();
      }
    }

    public void AddString(string name, string value)
    {
      if (string.IsNullOrEmpty(value))
        return;
      this.items.Add(new JsonProperty(name, (object) value));
    }

    /// <summary>
    /// Only a missing value is skipped; zero is kept. For AddInt("n", 0), a property n with value 0
    /// is added.
    /// </summary>
    public void AddInt(string name, int? value)
    {
      if (!value.HasValue)
        return;
      this.items.Add(new JsonProperty(name, (object) value));
    }

    public override string ToString()
    {
      JsonWriter writer = new JsonWriter() { Indent = this.Indented };
      writer.WriteObject(this);
      return writer.ToString();
    }

    public IEnumerator<JsonProperty> GetEnumerator()
    {
      return (IEnumerator<JsonProperty>) this.items.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return (IEnumerator) this.GetEnumerator();
    }

    public int IndexOf(JsonProperty property)
    {
      return this.items.IndexOf(property);
    }

    public void Insert(int index, JsonProperty property)
    {
      if (property == null)
        throw new ArgumentNullException("List of elements can't contain null values.");
      this.items.Insert(index, property);
    }

    public void RemoveAt(int index)
    {
      this.items.RemoveAt(index);
    }

    public bool Remove(JsonProperty property)
    {
      return this.items.Remove(property);
    }

    public bool Contains(JsonProperty property)
    {
      return this.items.Contains(property);
    }

    public void CopyTo(JsonProperty[] array, int arrayIndex)
    {
      this.items.CopyTo(array, arrayIndex);
    }

    /// <summary>
    /// Runs a linear scan through IndexOfName, so each lookup costs O(n) in the number of
    /// properties.
    /// </summary>
    public JsonProperty Find(string name)
    {
      int index = this.IndexOfName(name);
      if (index == -1)
        return (JsonProperty) null;
      return this.items[index];
    }

    private int IndexOfName(string name)
    {
      for (int index = 0; index < this.items.Count; ++index)
      {
        JsonProperty property = this.items[index];
        if (property != null && property.Name == name)
          return index;
      }
      return -1;
    }
  }

  internal sealed class JsonParseException : Exception
  {
    /// <summary>
    /// Stays 0 when the single-argument constructor is used, so Message then reports position 0.
    /// </summary>
    private int position;

    public int Position
    {
      get
      {
        return this.position;
      }
    }

    public JsonParseException(string message)
      : base(message)
    {
    }

    public JsonParseException(string message, int position)
      : base(message)
    {
      this.position = position;
    }

    public override string Message
    {
      get
      {
        // Prefixes the base message with the position on its own line, e.g. "Error at position
        // 7\nUnclosed quote".
        return string.Format("Error at position {0}\n{1}", (object) this.Position, (object) base.Message);
      }
    }
  }

  internal sealed class JsonParser
  {
    /// <summary>
    /// Grows whenever the open-container stack gets deeper than the stored value and is never reset
    /// by Parse. Across several calls on one instance, it holds the deepest nesting seen so far.
    /// </summary>
    private int maxDepth;

    public int MaxDepth
    {
      get
      {
        return this.maxDepth;
      }
      set
      {
        this.maxDepth = value;
      }
    }

    /// <summary>
    /// Trace for {"a":1}: '{' pushes an object and makes it current. The quoted a fills the token
    /// and current stays the object. ':' wraps "a" in a property, adds it to the object and makes
    /// the property current. 1 accumulates unquoted. '}' stores int 1 as the property's value and
    /// pops the object, which is returned. Whitespace between tokens is skipped, including any
    /// inside an unquoted token.
    /// </summary>
    public JsonNode Parse(string json)
    {
      // Records whether the token came from a quoted string, so ParseValue keeps it as text. Any
      // later bare character resets it.
      bool quoted = false;
      Stack<JsonNode> stack = new Stack<JsonNode>();
      StringBuilder token = new StringBuilder();
      int position = 0;
      JsonNode current = (JsonNode) null;
      while (position < json.Length)
      {
        char ch = json[position];
        if (char.IsWhiteSpace(ch))
        {
          ++position;
        }
        else
        {
          switch (ch)
          {
            case '"':
              quoted = true;
              // ReadString returns the index of the closing quote; the ++position at the end of
              // the loop then steps past it.
              position = JsonParser.ReadString(token, position, json);
              if (current != null)
              {
                // Inside an array or after a name, the string is a value and is passed to the
                // node's Add. Otherwise it is a property name left in the token for the following
                // ':'.
                if (current.IsArray || current.IsProperty)
                {
                  current.Add(JsonParser.ParseValue(token, quoted));
                  token.Length = 0;
                }
                // After a property receives its value, control goes back to the enclosing object
                // so the next name attaches there.
                if (!current.IsArray)
                  current = stack.Peek();
              }
              break;
            case '[':
              JsonArray newArray = new JsonArray();
              if (current != null)
              {
                current.Add((JsonNode) newArray);
                stack.Push((JsonNode) newArray);
              }
              else if (stack.Count != 0)
                throw new JsonParseException("Can't create an array here", position);
              else
                stack.Push((JsonNode) newArray);
              current = (JsonNode) newArray;
              token.Length = 0;
              // Records the depth including the new array; a top-level array nested once inside
              // another gives depth 2.
              if (stack.Count > this.MaxDepth)
                this.MaxDepth = stack.Count;
              break;
            case ']':
              if (stack.Count == 0)
                throw new JsonParseException("Too many closing brackets");
              // Flushes a bare last element such as the 2 in [1,2]. A quoted last element was
              // already added when its closing quote was read.
              if (current is JsonArray && token.Length > 0)
                current.Add(JsonParser.ParseValue(token, quoted));
              current = stack.Pop();
              // When the outermost container closes, the stack is empty and current stays the
              // popped node, which Parse returns.
              if (stack.Count != 0)
                current = stack.Peek();
              token.Length = 0;
              break;
            case ',':
              bool inArray = false;
              if (token.Length > 0)
              {
                if (current == null || current.IsObject)
                  throw new JsonParseException("Didn't expect a comma here.", position);
                current.Add(JsonParser.ParseValue(token, quoted));
                token.Length = 0;
              }
              // In an array the comma only separates elements. Otherwise it ends a name-value
              // pair, so control returns to the enclosing object for the next name.
              if (current.IsArray)
                inArray = true;
              if (!inArray)
              {
                if (stack.Count == 0)
                  throw new JsonParseException("Didn't expect a comma here.", position);
                current = stack.Peek();
              }
              break;
            case ':':
              if (token.Length == 0)
                throw new JsonParseException("Expected name before separator", position);
              if (!quoted)
                throw new JsonParseException(string.Format("Didn't expect quoted text here. [{0}]", (object) token), position);
              string name = token.ToString();
              token.Length = 0;
              // The property starts with a null value. The next string, bare token, array or
              // object fills it.
              JsonProperty property = new JsonProperty(name, (object) null);
              JsonObject owner = current as JsonObject;
              if (!(current is JsonObject))
                throw new JsonParseException("Unexpected JSON object reference at same level as object.", position);
              owner.Add(property);
              current = (JsonNode) property;
              break;
            case '{':
              JsonObject newObject = new JsonObject();
              stack.Push((JsonNode) newObject);
              if (current != null)
              {
                if (current.IsObject)
                  throw new JsonParseException("Didn't expect a {. Maybe missing a comma?", position);
                current.Add((JsonNode) newObject);
              }
              token.Length = 0;
              current = (JsonNode) newObject;
              if (stack.Count > this.MaxDepth)
                this.MaxDepth = stack.Count;
              break;
            case '}':
              if (stack.Count == 0)
                throw new JsonParseException("Too many closing brackets", position);
              JsonProperty pending = current as JsonProperty;
              if (token.Length > 0)
              {
                if (pending != null)
                  pending.Value = JsonParser.ParseValue(token, quoted);
                else
                  throw new JsonParseException(string.Format("Didn't have the value in a name-value pair.", (object) token), position);
              }
              else if (pending != null)
              {
                if (pending.Value == null)
                  throw new JsonParseException("Didn't have the value in a name-value pair.", position);
              }
              // Popping must yield an object; an array still open at this point makes the result
              // null, which is reported as a bracket error.
              current = stack.Pop() as JsonObject;
              if (current == null)
                throw new JsonParseException("Too many closing brackets", position);
              token.Length = 0;
              break;
            default:
              token.Append(json[position]);
              quoted = false;
              break;
          }
          ++position;
        }
      }
      // Any object or array left open makes the whole input invalid, even if all of its content
      // was read.
      if (stack.Count != 0)
        throw new JsonParseException("Missing close bracket for an object or array.", position);
      return current;
    }

    /// <summary>
    /// Tries types in a fixed order: "42" becomes int 42, "3000000000" overflows int and becomes
    /// long, "1.5" becomes double (invariant culture), "true" becomes bool, and "null" becomes
    /// null. Anything else, such as abc, is returned as plain text.
    /// </summary>
    private static object ParseValue(StringBuilder token, bool quoted)
    {
      string str = token.ToString();
      if (quoted)
        return (object) str;
      int result1;
      if (int.TryParse(str, out result1))
        return (object) result1;
      long result2;
      if (long.TryParse(str, out result2))
        return (object) result2;
      double result3;
      if (double.TryParse(str, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out result3))
        return (object) result3;
      bool result4;
      if (bool.TryParse(str, out result4))
        return (object) result4;
      if (str == "null")
        return (object) null;
      return (object) str;
    }

    /// <summary>
    /// Appends the decoded characters to the builder without clearing it first, starting just after
    /// the opening quote at start.
    /// </summary>
    private static int ReadString(
      StringBuilder builder,
      int start,
      string json)
    {
      int index = start + 1;
      while (index < json.Length)
      {
        char ch = json[index];
        if (ch == '\\')
        {
          char c = json[++index];
          switch (c)
          {
            case '"':
            case '/':
            case '\\':
              builder.Append(c);
              break;
            case 'b':
              builder.Append('\b');
              break;
            case 'f':
              builder.Append('\f');
              break;
            case 'n':
              builder.Append('\n');
              break;
            case 'r':
              builder.Append('\r');
              break;
            case 't':
              builder.Append('\t');
              break;
            case 'u':
              string s = json.Substring(index + 1, 4);
              builder.Append((char) int.Parse(s, NumberStyles.AllowHexSpecifier));
              index += 4;
              break;
            default:
              // An unrecognised escape such as \q is kept as typed, backslash included.
              builder.Append('\\');
              builder.Append(c);
              break;
          }
          ++index;
        }
        else
        {
          if (ch == '"')
            return index;
          builder.Append(ch);
          ++index;
        }
      }
      // Reached when the text ends before a closing quote; index is then the length of the input.
      throw new JsonParseException("Unclosed quote", index);
    }
  }
}
