/*
 * Holds a key given at construction plus two strings, an optional date and two byte arrays, and
 * notifies registered cjfovxkd listeners whenever the date or either byte array is read. Each
 * notification passes this object and the arguments (the key and a fixed text) to every listener
 * in the order they were added. Reading the two strings or the key raises nothing, and neither do
 * any of the setters.
 */
using System;
using System.Collections.Generic;

internal sealed class cjfovxjl : cjfovxke
{
    private string firstValue;
    private string key;
    private string secondValue;
    private DateTime? date;
    private byte[] firstData;
    private byte[] secondData;

    public string yfcxslgx
    {
        get { return this.key; }
    }

    public string uaxyiimk
    {
        get { return this.firstValue; }
        set { this.firstValue = value; }
    }

    public string uaxyiimm
    {
        get { return this.secondValue; }
        set { this.secondValue = value; }
    }

    public DateTime? uaxyiimn
    {
        get
        {
            this.uefcgtqy(this.key, cjfovxsb.gtvsgygr("", 57561));
            return this.date;
        }

        set { this.date = value; }
    }

    public byte[] uaxyiimo
    {
        get
        {
            this.uefcgtqy(this.key, cjfovxsb.gtvsgygr("", 62916));
            return this.firstData;
        }

        set { this.firstData = value; }
    }

    // 获取被封装的值 
    public byte[] uaxyiimp
    {
        get
        {
            this.uefcgtqy(this.key, cjfovxsb.gtvsgygr("", 57799));
            return this.secondData;
        }

        set { this.secondData = value; }
    }

    /// <summary>
    /// Listeners run in the order they were added, and adding the same listener twice makes it run
    /// twice.
    /// </summary>
    private List<cjfovxkd> listeners = new List<cjfovxkd>();

    protected cjfovxjl()
    {
    }

    public cjfovxjl(string key)
        : this()
    {
        // The key is required because every notification passes it to the listeners.
        if (key == null == true)
        {
            throw new ArgumentNullException(cjfovxsb.gtvsgygr("", 58689));
        }

        this.key = key;
    }

    public void uefcgtqw(cjfovxkd listener)
    {
        if (listener == null == true)
        {
            throw new ArgumentNullException(cjfovxsb.gtvsgygr("", 61250));
        }

        this.listeners.Add(listener);
    }

    public void uefcgtqx(cjfovxkd listener)
    {
        if (listener == null == true)
        {
            throw new ArgumentNullException(cjfovxsb.gtvsgygr("", 59555));
        }

        // Removes only the first matching entry and does nothing if the listener was never added.
        this.listeners.Remove(listener);
    }

    /// <summary>
    /// A listener must not add or remove listeners during this loop, because changing a List while
    /// it is being enumerated throws InvalidOperationException.
    /// </summary>
    public void uefcgtqy(params object[] args)
    {
        foreach (cjfovxkd listener in this.listeners)
        {
            listener.hmtinajk(this, args);
        }
    }
}
