/*
 * Pairs a required name with an object value. Name and value are plain fields behind simple
 * properties, while HasValue, Add and ToString route through gaohjexx.ioqrfqgq with this instance.
 */
using System;

namespace Torsavex.Licensing
{
  internal sealed class JsonProperty : gaohjelv
  {
    private string name;
    private object value;

    public string Name
    {
      get
      {
        return this.name;
      }
      // The setter accepts null, so the constructor's null check holds only at construction.
      set
      {
        this.name = value;
      }
    }

    public object Value
    {
      get
      {
        return this.value;
      }
      set
      {
        this.value = value;
      }
    }

    public override bool HasValue
    {
      get
      {
        return (bool) gaohjexx.ioqrfqgq(4462637, (object) null, (object) this, (object) null);
      }
    }

    public JsonProperty(string name)
    {
      if (name == null)
        throw new ArgumentNullException("name");
      this.Name = name;
    }

    /// <summary>
    /// Chains to the one-argument constructor so the null check runs first; the value, null
    /// included, is stored afterwards.
    /// </summary>
    public JsonProperty(string name, object value)
      : this(name)
    {
      this.Value = value;
    }

    public override void Add(object item)
    {
      gaohjexx.ioqrfqgq(4464334, (object) null, (object) this, new object[1]
      {
        item
      });
    }

    public override string ToString()
    {
      return (string) gaohjexx.ioqrfqgq(4464571, (object) null, (object) this, (object) null);
    }
  }
}
