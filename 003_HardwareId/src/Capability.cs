using System;
using System.Collections.Generic;

internal sealed class Capability : vnydakti
{
	private string key;

	private string typeKey;

	private string name;

	private DateTime? expires;

	private byte[] hashes;

	private byte[] properties;

	public string Key
	{
		get
		{
			NotifyVisitors(typeKey, vnydalay.kaikkoud("", 60229));
			return key;
		}
		set
		{
			key = value;
		}
	}

	public string TypeKey
	{
		get
		{
			NotifyVisitors(typeKey, vnydalay.kaikkoud("", 59943));
			return typeKey;
		}
	}

	public string Name
	{
		get
		{
			NotifyVisitors(typeKey, vnydalay.kaikkoud("", 59687));
			return name;
		}
		set
		{
			name = value;
		}
	}

	public DateTime? Expires
	{
		get
		{
			NotifyVisitors(typeKey, vnydalay.kaikkoud("", 58461));
			return expires;
		}
		set
		{
			expires = value;
		}
	}

	public byte[] Hashes
	{
		get
		{
			NotifyVisitors(typeKey, vnydalay.kaikkoud("", 60395));
			return hashes;
		}
		set
		{
			hashes = value;
		}
	}

	public byte[] Properties
	{
		get
		{
			NotifyVisitors(typeKey, vnydalay.kaikkoud("", 63063));
			return properties;
		}
		set
		{
			properties = value;
		}
	}

	private List<vnydakth> visitors = new List<vnydakth>();

	/// <summary>
	/// Prevents a default instance of the <see cref="Capability" /> class from being created.
	/// </summary>
	protected Capability()
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="Capability" /> class.
	/// </summary>
	/// <param name="typeKey">Fully qualified type name of typeKey.</param>
	/// <exception cref="T:System.ArgumentNullException">Thrown when typeKey is null.</exception>
	public Capability(string typeKey)
		: this()
	{
		if (typeKey == null)
		{
			throw new ArgumentNullException(vnydalay.kaikkoud("×ê¯ \u0002Ö\u0003í\u0003«$Ü&ç<Ðçê\u0006ì\u0006Å*ß2¿*æ+õ", 59389));
		}
		this.typeKey = typeKey;
	}

	/// <summary>
	/// Adds a new visitor to this instance.
	/// </summary>
	/// <param name="visitor">The visitor to add.</param>
	/// <exception cref="T:System.ArgumentNullException">Cannot be null</exception>
	public void AddVisitor(vnydakth visitor)
	{
		if (visitor == null)
		{
			throw new ArgumentNullException(vnydalay.kaikkoud("ù\u0004píñÐ\u0002î\u0004ô\u0003ì\u0007åó³æ\u0006æÒôÛ\u0006ê\u0001ý\u0002ñû¹", 58705));
		}
		visitors.Add(visitor);
	}

	/// <summary>
	/// Removes a visitor from this instance.
	/// </summary>
	/// <param name="visitor">The visitor to remove.</param>
	/// <exception cref="T:System.ArgumentNullException">Cannot be null</exception>
	public void RemoveVisitor(vnydakth visitor)
	{
		if (visitor == null)
		{
			throw new ArgumentNullException(vnydalay.kaikkoud("Ä·Á¹Ä¼Ñ÷Ñ\u0084ß²Ï×Ê·ß²¶·Ö¼Í·Ê¿¦¾× ¼¹¿×ò\u008c·Ë³Ä", 63665));
		}
		visitors.Remove(visitor);
	}

	/// <summary>
	/// Notifies all visitors of this instance that this instance requires visiting.
	/// </summary>
	public void NotifyVisitors(params object[] args)
	{
		foreach (vnydakth item in visitors)
		{
			item.wivosxfu(this, args);
		}
	}
}
