internal abstract partial class ktxxmqtv {

    /// <summary>
    /// JsonParser refuses '{' or a flushed ',' while current reports true.
    /// </summary>
    public abstract bool vlnxmroe {get;}

    public abstract void Add(object value);
}
