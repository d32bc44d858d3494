/*
 * A keyed collection of Restriction items tied to one ILicense given at construction.
 * GetKeyForItem supplies each item's key, and lookups, inserts and replacements route through
 * gaohjexx.ioqrfqgq.
 */
using System.Collections.ObjectModel;
using System.Reflection;

namespace Torsavex.Licensing
{
  internal sealed class RestrictionCollection : KeyedCollection<string, Restriction>
  {
    private ILicense license;

    public ILicense License
    {
      get
      {
        return (ILicense) gaohjexx.ioqrfqgq(4483325, (object) null, (object) this, (object) null);
      }
    }

    /// <summary>
    /// Stores the license as given, with no null check; License reads it back only through
    /// gaohjexx.ioqrfqgq.
    /// </summary>
    public RestrictionCollection(ILicense license)
    {
      this.license = license;
    }

    public Restriction Find(string name)
    {
      return (Restriction) gaohjexx.ioqrfqgq(4483184, (object) MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), (object) this, new object[1]
      {
        (object) name
      });
    }

    /// <summary>
    /// KeyedCollection takes each item's key from this method, so the key must stay stable. The
    /// base class leaves null keys out of its lookup dictionary and throws ArgumentException on a
    /// duplicate key.
    /// </summary>
    protected override string GetKeyForItem(Restriction item)
    {
      return (string) gaohjexx.ioqrfqgq(4483423, (object) null, (object) this, new object[1]
      {
        (object) item
      });
    }

    /// <summary>
    /// Neither this override nor SetItem calls the base method, so the base class's key bookkeeping
    /// happens only if gaohjexx.ioqrfqgq does it.
    /// </summary>
    protected override void InsertItem(int index, Restriction item)
    {
      gaohjexx.ioqrfqgq(4485360, (object) MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), (object) this, new object[2]
      {
        (object) index,
        (object) item
      });
    }

    protected override void SetItem(int index, Restriction item)
    {
      gaohjexx.ioqrfqgq(4460878, (object) MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle), (object) this, new object[2]
      {
        (object) index,
        (object) item
      });
    }
  }
}
