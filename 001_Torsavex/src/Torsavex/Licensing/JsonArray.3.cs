/*
 * Keeps an ordered list of objects that the constructor creates empty. Items hands out that same
 * list and Count reads its count directly. HasValue, Add, ToString and both enumerators route
 * through gaohjexx.ioqrfqgq with this instance.
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace Torsavex.Licensing
{
  internal sealed class JsonArray : gaohjelv, IEnumerable<object>, IEnumerable
  {
    /// <summary>
    /// readonly fixes the list reference after construction, but Items exposes the list itself, so
    /// callers can change its contents without going through Add.
    /// </summary>
    private readonly List<object> items;

    public List<object> Items
    {
      get
      {
        return this.items;
      }
    }

    public override bool HasValue
    {
      get
      {
        return (bool) gaohjexx.ioqrfqgq(4463745, (object) null, (object) this, (object) null);
      }
    }

    public int Count
    {
      get
      {
        // Reads the list directly, so it reflects changes made through Items at once.
        return this.Items.Count;
      }
    }

    public JsonArray()
    {
      this.items = new List<object>();
    }

    public override void Add(object item)
    {
      gaohjexx.ioqrfqgq(4464097, (object) null, (object) this, new object[1]
      {
        item
      });
    }

    public override string ToString()
    {
      return (string) gaohjexx.ioqrfqgq(4465239, (object) null, (object) this, (object) null);
    }

    public IEnumerator<object> GetEnumerator()
    {
      return (IEnumerator<object>) gaohjexx.ioqrfqgq(4465487, (object) MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), (object) this, (object) null);
    }

    /// <summary>
    /// The non-generic enumerator passes its own id and does not call the generic GetEnumerator.
    /// </summary>
    IEnumerator IEnumerable.GetEnumerator()
    {
      return (IEnumerator) gaohjexx.ioqrfqgq(4464807, (object) MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), (object) this, (object) null);
    }
  }
}
