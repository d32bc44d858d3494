internal sealed partial class PushbackStream : BufferedStreamBase
{
    public override int ReadByte()
    {
        // A value of -1 means no byte is pushed back; a pushed byte is returned once and then
        // cleared.
        if (pushedByte != -1)
        {
            int a = pushedByte;
            pushedByte = -1;
            return a;
        }
        return base.ReadByte();
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        if (pushedByte != -1)
        {
            // With a count of 0 the pushed byte stays in place and the base read handles the call;
            // otherwise only the one pushed byte is returned, even when more bytes were requested.
            if (count > 0)
            {
                buffer[offset] = (byte)pushedByte;
                pushedByte = -1;
                return 1;
            }
        }
        return base.Read(buffer, offset, count);
    }
}
