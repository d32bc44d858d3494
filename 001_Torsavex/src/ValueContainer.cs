/*
 * Abstract base for values that may be lists, dictionaries or scalars. Create builds an instance
 * from text, the three kind checks are virtual so subclasses can answer them directly, and
 * subclasses must supply Add.
 */
using System.Xml.XPath;
internal abstract class ValueContainer
{
	private bool isLocked;
	public abstract void Add(object value);
	public static ValueContainer Create(string text)
	{
		object[] array = new object[]
		{
			text
		};
		return (ValueContainer)vyxtnhgc.jomalnti(5763852, null, null, array);
	}
	public virtual bool IsList
	{
		get
		{
			return (bool)vyxtnhgc.jomalnti(5763817, null, this, null);
		}
	}
	public virtual bool IsDictionary
	{
		get
		{
			return (bool)vyxtnhgc.jomalnti(5763532, null, this, null);
		}
	}
	public virtual bool IsScalar
	{
		get
		{
			return (bool)vyxtnhgc.jomalnti(5763244, null, this, null);
		}
	}
	/// <summary>
	/// A plain read-write flag that nothing else in this class reads.
	/// </summary>
	public bool IsLocked
	{
		get
		{
			return this.isLocked;
		}
		set
		{
			this.isLocked = value;
		}
	}
	/// <summary>
	/// Protected, so only derived types can call it; from outside, Create is the way to get an
	/// instance.
	/// </summary>
	protected ValueContainer()
	{
	}
}
