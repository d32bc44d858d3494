/*
 * Presents an ordered list of JsonProperty entries both as an IList and as an object keyed by
 * name. The constructor creates the empty properties list and Clear empties it directly. Every
 * other member, including both indexers, Count, Properties and the add, set, find and remove
 * methods, routes through gaohjexx.ioqrfqgq with this instance and boxed arguments.
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace Torsavex.Licensing
{
  internal sealed class JsonObject : gaohjelv, IList<JsonProperty>, ICollection<JsonProperty>, IEnumerable<JsonProperty>, IEnumerable
  {
    /// <summary>
    /// Clear dereferences this field directly, so it must hold a list whenever Clear is called.
    /// </summary>
    private List<JsonProperty> properties;

    public List<JsonProperty> Properties
    {
      get
      {
        // Unlike JsonArray.Items, this getter does not return the field itself but whatever
        // gaohjexx.ioqrfqgq returns, cast to a list; any other type throws InvalidCastException.
        return (List<JsonProperty>) gaohjexx.ioqrfqgq(4465032, (object) MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), (object) this, (object) null);
      }
    }

    /// <summary>
    /// Two indexers share the class: this one takes a property name and gets or sets an object
    /// value, while the int one works on JsonProperty entries by position. The compiler picks one
    /// from the argument's static type.
    /// </summary>
    public object this[string property]
    {
      get
      {
        return gaohjexx.ioqrfqgq(4466366, (object) null, (object) this, new object[1]
        {
          (object) property
        });
      }
      set
      {
        gaohjexx.ioqrfqgq(4466532, (object) null, (object) this, new object[2]
        {
          (object) property,
          value
        });
      }
    }

    public JsonProperty this[int index]
    {
      get
      {
        return (JsonProperty) gaohjexx.ioqrfqgq(4462524, (object) null, (object) this, new object[1]
        {
          (object) index
        });
      }
      set
      {
        gaohjexx.ioqrfqgq(4474282, (object) MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), (object) this, new object[2]
        {
          (object) index,
          (object) value
        });
      }
    }

    public override bool HasValue
    {
      get
      {
        return (bool) gaohjexx.ioqrfqgq(4475869, (object) null, (object) this, (object) null);
      }
    }

    public int Count
    {
      get
      {
        // Unboxing to int means a null result throws instead of giving zero.
        return (int) gaohjexx.ioqrfqgq(4486862, (object) null, (object) this, (object) null);
      }
    }

    public bool IsReadOnly
    {
      get
      {
        return (bool) gaohjexx.ioqrfqgq(4486677, (object) null, (object) this, (object) null);
      }
    }

    public JsonObject()
    {
      this.properties = new List<JsonProperty>();
    }

    /// <summary>
    /// Empties the list in place without going through gaohjexx.ioqrfqgq; it is the only member
    /// besides the constructor that touches the field directly.
    /// </summary>
    public void Clear()
    {
      this.properties.Clear();
    }

    /// <summary>
    /// A JsonProperty argument whose static type is JsonProperty binds to the Add(JsonProperty)
    /// overload below, while any other static type binds here. Calls made through a gaohjelv
    /// reference see only this override.
    /// </summary>
    public override void Add(object item)
    {
      gaohjexx.ioqrfqgq(4486311, (object) null, (object) this, new object[1]
      {
        item
      });
    }

    public void Add(JsonProperty property)
    {
      gaohjexx.ioqrfqgq(4486153, (object) MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), (object) this, new object[1]
      {
        (object) property
      });
    }

    /// <summary>
    /// AddProperty, SetProperty and AppendProperty take the same name and value pair but each
    /// passes its own id, so they are separate operations and cannot be assumed interchangeable.
    /// </summary>
    public void AddProperty(string name, object value)
    {
      gaohjexx.ioqrfqgq(4486609, (object) null, (object) this, new object[2]
      {
        (object) name,
        (object) value
      });
    }

    public void SetProperty(string name, object value)
    {
      gaohjexx.ioqrfqgq(4487897, (object) null, (object) this, new object[2]
      {
        (object) name,
        (object) value
      });
    }

    public void AppendProperty(string name, object value)
    {
      gaohjexx.ioqrfqgq(4485602, (object) null, (object) this, new object[2]
      {
        (object) name,
        (object) value
      });
    }

    public void AddProperties(IDictionary values)
    {
      gaohjexx.ioqrfqgq(4487993, (object) null, (object) this, new object[1]
      {
        (object) values
      });
    }

    public void AddString(string name, string value)
    {
      gaohjexx.ioqrfqgq(4487267, (object) null, (object) this, new object[2]
      {
        (object) name,
        (object) value
      });
    }

    /// <summary>
    /// value is a nullable int, so a null value is boxed as a null reference in the argument array.
    /// </summary>
    public void AddNumber(string name, int? value)
    {
      gaohjexx.ioqrfqgq(4487634, (object) MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), (object) this, new object[2]
      {
        (object) name,
        (object) value
      });
    }

    public override string ToString()
    {
      return (string) gaohjexx.ioqrfqgq(4488776, (object) null, (object) this, (object) null);
    }

    public IEnumerator<JsonProperty> GetEnumerator()
    {
      return (IEnumerator<JsonProperty>) gaohjexx.ioqrfqgq(4489132, (object) MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), (object) this, (object) null);
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return (IEnumerator) gaohjexx.ioqrfqgq(4488329, (object) null, (object) this, (object) null);
    }

    /// <summary>
    /// IndexOf, Insert, RemoveAt, Remove, Contains and CopyTo complete the IList and ICollection
    /// contracts for JsonProperty, and each passes its arguments on unchanged.
    /// </summary>
    public int IndexOf(JsonProperty property)
    {
      return (int) gaohjexx.ioqrfqgq(4488683, (object) MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), (object) this, new object[1]
      {
        (object) property
      });
    }

    public void Insert(int index, JsonProperty property)
    {
      gaohjexx.ioqrfqgq(4487303, (object) MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), (object) this, new object[2]
      {
        (object) index,
        (object) property
      });
    }

    public void RemoveAt(int index)
    {
      gaohjexx.ioqrfqgq(4488501, (object) MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), (object) this, new object[1]
      {
        (object) index
      });
    }

    public bool Remove(JsonProperty property)
    {
      return (bool) gaohjexx.ioqrfqgq(4486101, (object) null, (object) this, new object[1]
      {
        (object) property
      });
    }

    public bool Contains(JsonProperty property)
    {
      return (bool) gaohjexx.ioqrfqgq(4475531, (object) MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), (object) this, new object[1]
      {
        (object) property
      });
    }

    /// <summary>
    /// arrayIndex is forwarded with no range check in this method.
    /// </summary>
    public void CopyTo(JsonProperty[] array, int arrayIndex)
    {
      gaohjexx.ioqrfqgq(4475701, (object) MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), (object) this, new object[2]
      {
        (object) array,
        (object) arrayIndex
      });
    }

    /// <summary>
    /// FindProperty returns a JsonProperty found by name, while the private IndexOfProperty returns
    /// an int position for a name, and its cast throws on a null result.
    /// </summary>
    public JsonProperty FindProperty(string name)
    {
      return (JsonProperty) gaohjexx.ioqrfqgq(4475378, (object) null, (object) this, new object[1]
      {
        (object) name
      });
    }

    private int IndexOfProperty(string name)
    {
      return (int) gaohjexx.ioqrfqgq(4476433, (object) null, (object) this, new object[1]
      {
        (object) name
      });
    }
  }
}
