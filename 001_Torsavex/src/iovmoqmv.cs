/*
 * Abstract base that holds four strings, an iovmoqmw, an iovmoqmm, an iovmoqmy and an iovmoqnc,
 * plus an XML element kept in lnhbatqp. The setters for the strings, yhpfoedn and yhpfoedp set
 * lnhbatqp to null, so changing a field discards the stored element. yhpfoedh reports whether an
 * element is still held. Subclasses implement nvuocuew to read fields from an element and nvuocuex
 * to produce one.
 */
using System;
using System.Xml;
internal abstract class iovmoqmv
{
    private string firstValue;
    private string secondValue;
    private string thirdValue;
    private string fourthValue;
    private iovmoqmw method;
    private iovmoqmm entries;
    private iovmoqmy items;
    private iovmoqnc details;
    /// <summary>
    /// Every setter below clears this field except the one on yhpfoedi. Nothing in this class
    /// assigns it a non-null value.
    /// </summary>
    internal XmlElement lnhbatqp = null;

    protected iovmoqmv()
    {
    }

    public abstract void nvuocuew(XmlElement element);

    public abstract XmlElement nvuocuex();

    internal bool yhpfoedh
    {
        get
        {
            return lnhbatqp != null;
        }
    }

    public virtual string yhpfoedj
    {
        get
        {
            return firstValue;
        }

        set
        {
            firstValue = value;
            lnhbatqp = null;
        }
    }

    public virtual string yhpfoedk
    {
        get
        {
            return secondValue;
        }

        set
        {
            secondValue = value;
            lnhbatqp = null;
        }
    }

    public virtual string yhpfoedl
    {
        get
        {
            return thirdValue;
        }

        set
        {
            thirdValue = value;
            lnhbatqp = null;
        }
    }

    public virtual string yhpfoedm
    {
        get
        {
            return fourthValue;
        }

        set
        {
            fourthValue = value;
            lnhbatqp = null;
        }
    }

    /// <summary>
    /// The object is created on first read, so the getter never returns null. The setter accepts
    /// any value, including null, and does not clear lnhbatqp, so a stored element survives the
    /// replacement.
    /// </summary>
    public iovmoqnc yhpfoedi
    {
        get
        {
            switch (details == null ? 0 : 1)
            {
                case 0:
                    details = new iovmoqnc();
                    break;
            }

            return details;
        }

        set
        {
            details = value;
        }
    }

    public virtual iovmoqmw yhpfoedn
    {
        get
        {
            return method;
        }

        set
        {
            method = value;
            lnhbatqp = null;
        }
    }

    /// <summary>
    /// This property is read-only and created lazily. Changes made through the returned object do
    /// not clear lnhbatqp.
    /// </summary>
    public virtual iovmoqmy yhpfoedo
    {
        get
        {
            switch (items == null ? 0 : 1)
            {
                case 0:
                    items = new iovmoqmy();
                    break;
            }

            return items;
        }
    }

    public virtual iovmoqmm yhpfoedp
    {
        get
        {
            switch (entries == null ? 0 : 1)
            {
                case 0:
                    entries = new iovmoqmm();
                    break;
            }

            return entries;
        }

        // Unlike yhpfoedi, this setter rejects null with ArgumentNullException before the field or
        // lnhbatqp changes.
        set
        {
            switch (value == null ? 0 : 1)
            {
                case 0:
                    throw new ArgumentNullException(iovmordj.rlynaauu(35176));
            }

            entries = value;
            lnhbatqp = null;
        }
    }
}
