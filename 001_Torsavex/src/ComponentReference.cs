/*
 * Holds a reference's source text, its ComponentName and a location. The Text setter, the
 * Component accessors and the static Parse all pass through tpiafpag.dxjhsevk, and the internal
 * constructor leaves all three fields unset.
 */
using System.Reflection;

internal sealed class ComponentReference
{
  private string _text;
  private ComponentName _component;
  private string _location;

  public string Text
  {
    set
    {
      object[] args = new object[1]{ (object) value };
      tpiafpag.dxjhsevk(6749358, (MethodBase) null, (object) this, args);
    }
  }

  public ComponentName Component
  {
    get => (ComponentName) tpiafpag.dxjhsevk(6750103, (MethodBase) null, this, (object[]) null);
    set
    {
      object[] args = new object[1]{ (object) value };
      tpiafpag.dxjhsevk(6749938, (MethodBase) null, (object) this, args);
    }
  }

  /// <summary>
  /// Static, so no instance is passed; the result is cast to ComponentReference.
  /// </summary>
  public static ComponentReference Parse(string text)
  {
    object[] args = new object[1]{ (object) text };
    return (ComponentReference) tpiafpag.dxjhsevk(6748347, (MethodBase) null, (object) null, args);
  }

  internal ComponentReference()
  {
  }
}
