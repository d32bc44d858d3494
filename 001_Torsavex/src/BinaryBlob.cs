/// <summary>
/// Keeps its own copy of a byte array and returns the payload through the shared call dispatcher,
/// passing only the instance.
/// </summary>
internal sealed class BinaryBlob : BlobBase
{
    private readonly byte[] payload;

    public BinaryBlob(byte[] payload)
    {
        if (payload == null)
        {
            throw new System.ArgumentNullException(MessageResolver.Resolve("", 57425));
        }
        // Cloning means later edits to the caller's array do not reach the stored payload.
        this.payload = (byte[])payload.Clone();
    }

    public byte[] GetPayload()
    {
        return (byte[])CallDispatcher.Dispatch("\uE4AB", new object[] { this });
    }
}
