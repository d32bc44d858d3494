/*
 * Abstract base for nodes that report whether they are an object, an array or a property. Create
 * builds a node from a name through tpiafpag.dxjhsevk, and subclasses supply Add and may override
 * the three virtual checks.
 */
using System.Reflection;

internal abstract class DataNode
{
  private bool _isHidden;

  public abstract void Add(object item);

  public static DataNode Create(string name)
  {
    object[] args = new object[1]{ (object) name };
    return (DataNode) tpiafpag.dxjhsevk(6808047, (MethodBase) null, (object) null, args);
  }

  public virtual bool IsObject
  {
    get => (bool) tpiafpag.dxjhsevk(6807762, (MethodBase) null, this, (object[]) null);
  }

  public virtual bool IsArray
  {
    get => (bool) tpiafpag.dxjhsevk(6807602, (MethodBase) null, this, (object[]) null);
  }

  public virtual bool IsProperty
  {
    get => (bool) tpiafpag.dxjhsevk(6808338, (MethodBase) null, this, (object[]) null);
  }

  /// <summary>
  /// The one member backed by a plain field; it is false until set.
  /// </summary>
  public bool IsHidden
  {
    get => this._isHidden;
    set => this._isHidden = value;
  }

  protected DataNode()
  {
  }
}
