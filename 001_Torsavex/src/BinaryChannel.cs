internal sealed class BinaryChannel : StreamBase
{	
    public void Attach(Callback callback)
    {
        CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE4DF", new object[] { this, callback });
    }

    public string Tag
    {
        get { return (string)CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE4E0", new object[] { this }); }
    }

    public int Read(byte[] buffer, int offset)
    {
        return (int)CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE4E1", new object[] { this, buffer, offset });
    }

    public int Fill(byte[] buffer)
    {
        return (int)CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu("\uE4E2", new object[] { this, buffer });
    }
}
