using System;
using System.Collections.Generic;
using System.Threading;

internal class EnvironmentDetector
{
  private object syncRoot;
  private int? index;
  private List<string> names;

  public virtual bool IsDetected
  {
    get
    {
      return this.Index != 0;
    }
  }

  public virtual string Name
  {
    get
    {
      int index = this.Index - 1;
      if (index < 0 || index >= this.names.Count)
        return string.Empty;
      return this.names[index];
    }
  }

  private int Index
  {
    get
    {
      if (!this.index.HasValue)
      {
        object obj = this.syncRoot;
        bool lockTaken = false;
        try
        {
          Monitor.Enter(obj, ref lockTaken);
          this.index = new int?(this.DetectIndex());
        }
        finally
        {
          if (lockTaken)
            Monitor.Exit(obj);
        }
      }
      return this.index.Value;
    }
  }

  private List<string> Names
  {
    get
    {
      if (this.names == null)
        this.names = new List<string>()
        {
          qqdebwev.pgnfnahx("\uF3A5\uF09A", 63298),
          qqdebwev.pgnfnahx("\uF3AB\uF0AA\uE3B0\uF0D7", 61407),
          qqdebwev.pgnfnahx("\uF101\uF0B8\uE3D0", 63453),
          qqdebwev.pgnfnahx("\uF279\uF0DD\uE39C\uF0E2", 57825),
          qqdebwev.pgnfnahx("\uF332\uF0B6\uE3D0", 62599),
          qqdebwev.pgnfnahx("\uF360\uF0E0\uE3DF", 61128),
          qqdebwev.pgnfnahx("\uF1E6\uF0A4", 60577)
        };
      return this.names;
    }
  }

  public EnvironmentDetector() => this.syncRoot = new object();

  protected virtual int DetectIndex()
  {
    int num = 0;
    try
    {
      qqdebwbd serviceObject = qqdebwbi.tjtgwtnb.dhlfveao<qqdebwbd>();
      if (serviceObject != null)
      {
        num = this.FindNameIndex(serviceObject.vxglmxkg);
        if (num == 0)
          num = this.FindNameIndex(serviceObject.vxglmxkh);
      }
      string environmentVariable1 = Environment.GetEnvironmentVariable(qqdebwev.pgnfnahx("\uF333\uF0A8\uE396\uF0BE\uE39C\uF0CB\uE392\uF0FA", 62713));
      if (!string.IsNullOrEmpty(environmentVariable1) && string.Equals(environmentVariable1, qqdebwev.pgnfnahx("\uF0E6\uF0DA\uE37F\uF0C8", 63636), StringComparison.OrdinalIgnoreCase))
        num = this.FindNameIndex(qqdebwev.pgnfnahx("\uF30C\uF0EB\uE385\uF0D1\uE38D\uF0E1\uE391\uF0DC", 60641));
      if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable(qqdebwev.pgnfnahx("\uF1FD\uF0A9\uE3A8", 58249))) || !string.IsNullOrEmpty(Environment.GetEnvironmentVariable(qqdebwev.pgnfnahx("\uF34F\uF0B4\uE3B2\uF0D9", 63700))))
        num = this.FindNameIndex(qqdebwev.pgnfnahx("\uF30D\uF0DA\uE3B1\uF0D0\uE3AE\uF0CE\uE384\uF0F1", 60288));
    }
    catch (Exception)
    {
    }
    return num;
  }

  protected int FindNameIndex(string value)
  {
    return this.Names.FindIndex(name => value.IndexOf(name, StringComparison.OrdinalIgnoreCase) != -1) + 1;
  }
}
