/*
 * Holds a read position and routes parsing of text, values and tokens through gaohjexx.ioqrfqgq.
 * Each call's arguments are boxed into an object array, and the returned object is cast back to
 * the declared type.
 */
using System.Reflection;
using System.Text;

namespace Torsavex.Licensing.App
{
  internal sealed class JsonParser
  {
    private int position;

    public int Position
    {
      get
      {
        return this.position;
      }
      set
      {
        this.position = value;
      }
    }

    /// <summary>
    /// Passes the current method, found by its handle, together with this instance. If the returned
    /// object is not a gaohjelv, the cast throws InvalidCastException.
    /// </summary>
    public gaohjelv Parse(string text)
    {
      return (gaohjelv) gaohjexx.ioqrfqgq(4479172, (object) MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), (object) this, new object[1]
      {
        (object) text
      });
    }

    private static object ParseValue(StringBuilder buffer, bool strict)
    {
      return gaohjexx.ioqrfqgq(4480711, (object) null, (object) null, new object[2]
      {
        (object) buffer,
        (object) strict
      });
    }

    /// <summary>
    /// The unboxing cast to int throws if gaohjexx.ioqrfqgq returns null or an object that is not a
    /// boxed int, rather than yielding a default.
    /// </summary>
    private static int ReadToken(StringBuilder buffer, int index, string token)
    {
      return (int) gaohjexx.ioqrfqgq(4481668, (object) null, (object) null, new object[3]
      {
        (object) buffer,
        (object) index,
        (object) token
      });
    }
  }
}
