/*
 * Holds a required key and two strings, and calls every registered cjfovxkd listener with this
 * object, the key and a fixed text each time either string is read. Setting a value or reading the
 * key raises no notification.
 */
using System;
using System.Collections.Generic;

internal sealed class cjfovxjm : cjfovxke
{
    private string firstValue;
    private string key;
    private string secondValue;

    public string uaxyiimk
    {
        get
        {
            this.uefcgtqy(this.key, cjfovxsb.gtvsgygr("", 63180));
            return this.firstValue;
        }

        set { this.firstValue = value; }
    }

    public string yfcxslgx
    {
        get { return this.key; }
    }

    public string nrsriiml
    {
        get
        {
            this.uefcgtqy(this.key, cjfovxsb.gtvsgygr("", 59734));
            return this.secondValue;
        }

        set { this.secondValue = value; }
    }

    private List<cjfovxkd> listeners = new List<cjfovxkd>();

    protected cjfovxjm()
    {
    }

    public cjfovxjm(string key)
        : this()
    {
        // A null key is rejected because every notification would otherwise carry it.
        if (key == null == true)
        {
            throw new ArgumentNullException(cjfovxsb.gtvsgygr("", 57861));
        }

        this.key = key;
    }

    public void uefcgtqw(cjfovxkd listener)
    {
        if (listener == null == true)
        {
            throw new ArgumentNullException(cjfovxsb.gtvsgygr("", 60540));
        }

        this.listeners.Add(listener);
    }

    public void uefcgtqx(cjfovxkd listener)
    {
        if (listener == null == true)
        {
            throw new ArgumentNullException(cjfovxsb.gtvsgygr("", 61248));
        }

        this.listeners.Remove(listener);
    }

    /// <summary>
    /// Listeners are called in registration order, and a listener that changes the list during the
    /// loop makes the enumeration throw.
    /// </summary>
    public void uefcgtqy(params object[] args)
    {
        foreach (cjfovxkd listener in this.listeners)
        {
            listener.hmtinajk(this, args);
        }
    }
}
