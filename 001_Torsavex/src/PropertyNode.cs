/*
 * A DataNode with a required name and an optional value, both held in plain fields. IsProperty,
 * Add and ToString go through tpiafpag.dxjhsevk.
 */
using System;
using System.Reflection;

internal sealed class PropertyNode : DataNode
{
  private string _name;
  private object _value;

  public string Name
  {
    get => this._name;
    set => this._name = value;
  }

  public object Value
  {
    get => this._value;
    set => this._value = value;
  }

  public override bool IsProperty
  {
    get => (bool) tpiafpag.dxjhsevk(6808179, (MethodBase) null, this, (object[]) null);
  }

  public PropertyNode(string name)
  {
    // Only construction checks for null; the public Name setter accepts null later.
    if (name == null)
      throw new ArgumentNullException(tpiafozv.dxjhseum(24549));
    this.Name = name;
  }

  /// <summary>
  /// Chains to the name constructor so the null check runs first, then stores the value, which may
  /// be null.
  /// </summary>
  public PropertyNode(string name, object value)
    : this(name)
  {
    this.Value = value;
  }

  /// <summary>
  /// The item is passed as a single boxed argument.
  /// </summary>
  public override void Add(object item)
  {
    object[] args = new object[1]{ item };
    tpiafpag.dxjhsevk(6806801, (MethodBase) null, (object) this, args);
  }

  public override string ToString()
  {
    return (string) tpiafpag.dxjhsevk(6807526, (MethodBase) null, (object) this, (object[]) null);
  }
}
