/*
 * Holds a component's name, version, owner, culture and public key token, plus two flags set
 * through MatchVersion and MatchCulture. The constructors check the name and store name and owner
 * straight into fields. Every property accessor, FullName, ToString and the static Parse instead
 * pass a fixed number, the instance (null for Parse) and their boxed arguments to
 * tpiafpag.dxjhsevk, then cast the result back.
 */
using System;
using System.Reflection;

internal sealed class ComponentName
{
  private string _name;
  private string _version;
  private string _owner;
  private string _culture;
  private string _publicKeyToken;
  private bool _matchVersion;
  private bool _matchCulture;

  public string Name
  {
    // The getter returns the result of tpiafpag.dxjhsevk cast to string, so any non-string result
    // throws InvalidCastException here.
    get => (string) tpiafpag.dxjhsevk(6736675, (MethodBase) null, this, (object[]) null);
    set
    {
      // The value is boxed into a one-element array, the same shape every single-argument call in
      // these files uses.
      object[] args = new object[1]
      {
        (object) value
      };
      tpiafpag.dxjhsevk(6736445, (MethodBase) null, (object) this, args);
    }
  }

  public string Version
  {
    get => (string) tpiafpag.dxjhsevk(6735134, (MethodBase) null, this, (object[]) null);
    set
    {
      object[] args = new object[1]
      {
        (object) value
      };
      tpiafpag.dxjhsevk(6734968, (MethodBase) null, (object) this, args);
    }
  }

  public string Owner
  {
    get => (string) tpiafpag.dxjhsevk(6735710, (MethodBase) null, this, (object[]) null);
    set
    {
      object[] args = new object[1]
      {
        (object) value
      };
      tpiafpag.dxjhsevk(6735549, (MethodBase) null, (object) this, args);
    }
  }

  public string Culture
  {
    get => (string) tpiafpag.dxjhsevk(6736832, (MethodBase) null, this, (object[]) null);
    set
    {
      object[] args = new object[1]
      {
        (object) value
      };
      tpiafpag.dxjhsevk(6734235, (MethodBase) null, (object) this, args);
    }
  }

  /// <summary>
  /// Write-only, with no getter, so the flag cannot be read back through this property.
  /// </summary>
  public bool MatchVersion
  {
    set
    {
      object[] args = new object[1]{ (object) value };
      tpiafpag.dxjhsevk(6743900, (MethodBase) null, (object) this, args);
    }
  }

  public bool MatchCulture
  {
    set
    {
      object[] args = new object[1]{ (object) value };
      tpiafpag.dxjhsevk(6687655, (MethodBase) null, (object) this, args);
    }
  }

  /// <summary>
  /// Read-only, with no setter, so it can only be read and never assigned through this property.
  /// </summary>
  public string FullName
  {
    get => (string) tpiafpag.dxjhsevk(6686423, (MethodBase) null, this, (object[]) null);
  }

  /// <summary>
  /// Static, so null is passed where the other members pass the instance.
  /// </summary>
  public static ComponentName Parse(string text)
  {
    object[] args = new object[1]{ (object) text };
    return (ComponentName) tpiafpag.dxjhsevk(6685294, (MethodBase) null, (object) null, args);
  }

  /// <summary>
  /// Leaves every field null or false until a setter or Parse fills it.
  /// </summary>
  internal ComponentName()
  {
  }

  public ComponentName(string name)
  {
    // Only null is rejected, so an empty string passes this check.
    if (name == null)
      throw new ArgumentNullException(tpiafozv.dxjhseum(24452));
    this._name = name;
  }

  /// <summary>
  /// Only name is checked; owner is stored as given, null included.
  /// </summary>
  public ComponentName(string name, string owner)
  {
    if (name == null)
      throw new ArgumentNullException(tpiafozv.dxjhseum(24538));
    this._name = name;
    this._owner = owner;
  }

  public override string ToString()
  {
    return (string) tpiafpag.dxjhsevk(6749518, (MethodBase) null, (object) this, (object[]) null);
  }
}
