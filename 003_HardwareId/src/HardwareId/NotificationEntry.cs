using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Newtonsoft.Json;

namespace HardwareId
{
  /// <summary>
  /// Notification record.
  /// </summary>
  [DesignerCategory("Component"), EditorBrowsable(EditorBrowsableState.Never)]
  internal sealed class NotificationEntry : xcjfowec
  {
    /// <summary>
    /// Gets the associated <see cref="xcjfowbz"/> value.
    /// </summary>
    private xcjfowbz license;

    /// <summary>
    /// Gets the associated <see cref="xcjfowbz"/> value.
    /// </summary>
    public xcjfowbz License { get { return license; } private set { license = value; } }

    /// <summary>
    /// Gets or re-assigns the <see cref="error"/> property-values.
    /// </summary>
    private Exception error;

    /// <summary>
    /// Gets or re-assigns the <see cref="error"/> property-values.
    /// </summary>
    public Exception Error { get { return error; } set { error = value; } }

    /// <summary>
    /// Gets the <see cref="xcjfowbz.ymbvjnsx"/> value.
    /// </summary>
    private string key;

    /// <summary>
    /// Gets the <see cref="xcjfowbz.ymbvjnsx"/> value.
    /// </summary>
    public string Key { get { return key; } private set { key = value; } }

    /// <summary>
    /// Gets the <see cref="xcjfowbz.ymbvjnsy"/> value.
    /// </summary>
    private string name;

    /// <summary>
    /// Gets the <see cref="xcjfowbz.ymbvjnsy"/> value.
    /// </summary>
    public string Name { get { return name; } private set { name = value; } }

    /// <summary>
    /// Gets the <see cref="xcjfowbz.ymbvjnsz"/> value.
    /// </summary>
    private int? code;

    /// <summary>
    /// Gets the <see cref="xcjfowbz.ymbvjnsz"/> value.
    /// </summary>
    private int? Code { set { code = value; } }

    /// <summary>
    /// Gets the <see cref="xcjfowbz.ymbvjnta"/> value.
    /// </summary>
    private DateTime? firstDate;

    /// <summary>
    /// Gets the <see cref="xcjfowbz.ymbvjnta"/> value.
    /// </summary>
    public DateTime? FirstDate { get { return firstDate; } private set { firstDate = value; } }

    /// <summary>
    /// Gets the <see cref="xcjfowbz.ymbvjntb"/> value.
    /// </summary>
    private DateTime? secondDate;

    /// <summary>
    /// Gets the <see cref="xcjfowbz.ymbvjntb"/> value.
    /// </summary>
    public DateTime? SecondDate { get { return secondDate; } private set { secondDate = value; } }

    /// <summary>
    /// Gets the <see cref="xcjfowbz.ymbvjntc"/> value.
    /// </summary>
    private DateTime? thirdDate;

    /// <summary>
    /// Gets the <see cref="xcjfowbz.ymbvjntc"/> value.
    /// </summary>
    public DateTime? ThirdDate { get { return thirdDate; } private set { thirdDate = value; } }

    /// <summary>
    /// Gets a value taken from <see cref="xcjfowbz.ymbvjntd"/>.
    /// </summary>
    private string detailValue1;

    /// <summary>
    /// Gets a value taken from <see cref="xcjfowbz.ymbvjntd"/>.
    /// </summary>
    public string DetailValue1 { get { return detailValue1; } private set { detailValue1 = value; } }

    /// <summary>
    /// Gets a value taken from <see cref="xcjfowbz.ymbvjntd"/>.
    /// </summary>
    private string detailValue2;

    /// <summary>
    /// Gets a value taken from <see cref="xcjfowbz.ymbvjntd"/>.
    /// </summary>
    public string DetailValue2 { get { return detailValue2; } private set { detailValue2 = value; } }

    private string originValue1;

    public string OriginValue1 { get { return originValue1; } private set { originValue1 = value; } }

    private string originValue2;

    public string OriginValue2 { get { return originValue2; } private set { originValue2 = value; } }

    /// <summary>
    /// Contains a list of repeating strong-based items.
    /// </summary>
    private readonly Dictionary<EntryKey, UsageRecord> strongItems;

    /// <summary>
    /// Contains a list of repeating strong-based items.
    /// </summary>
    public Dictionary<EntryKey, UsageRecord> StrongItems { get { return strongItems; } }

    /// <summary>
    /// Contains a list of repeating weak-based items.
    /// </summary>
    private readonly Dictionary<EntryKey, UsageRecord> weakItems;

    /// <summary>
    /// Contains a list of repeating weak-based items.
    /// </summary>
    public Dictionary<EntryKey, UsageRecord> WeakItems { get { return weakItems; } }

    /// <summary>
    /// Contains a list collision items.
    /// </summary>
    private readonly Dictionary<EntryKey, UsageRecord> collisionItems;

    /// <summary>
    /// Contains a list collision items.
    /// </summary>
    public Dictionary<EntryKey, UsageRecord> CollisionItems { get { return collisionItems; } }

    /// <summary>
    /// Gets an info values from the strong-based recording.
    /// </summary>
    public IEnumerable<xcjfoweb> StrongValues { get { return StrongItems.Values; } }

    /// <summary>
    /// Gets an info values from the weak-based recording.
    /// </summary>
    public IEnumerable<xcjfoweb> WeakValues { get { return WeakItems.Values; } }

    /// <summary>
    /// Gets an info values from the collision recording.
    /// </summary>
    public IEnumerable<xcjfoweb> CollisionValues { get { return CollisionItems.Values; } }

    /// <summary>
    /// Initializes a new instance of <see cref="NotificationEntry"/> class.
    /// </summary>
    public NotificationEntry()
    {
      strongItems = new Dictionary<EntryKey, UsageRecord>();
      weakItems = new Dictionary<EntryKey, UsageRecord>();
      collisionItems = new Dictionary<EntryKey, UsageRecord>();
    }

    /// <summary>
    /// Accepts data from the given <see cref="xcjfowbz"/> instance.
    /// </summary>
    /// <param name="license">The <see cref="xcjfowbz"/> instance.</param>
    public void Accept(xcjfowbz license)
    {
      if (license == null) return;

      License = license;

      this.Code = license.ymbvjnsz;
      this.Name = license.ymbvjnsy;
      this.Key = license.ymbvjnsx;
      this.FirstDate = license.ymbvjnta;
      this.ThirdDate = license.ymbvjntc;
      this.SecondDate = license.ymbvjntb;

      xcjfowcv detail = license.ymbvjntd;

      if (detail != null)
      {
        this.DetailValue1 = detail.egxrlrpu;
        this.DetailValue2 = detail.egxrlrps;
      }

      xcjfowdn dn = license.ymbvjnte;

      if (dn != null)
      {
        this.OriginValue1 = dn.bwrorhgc;
        this.OriginValue2 = dn.bwrorhgd;
      }
    }
  }
}
