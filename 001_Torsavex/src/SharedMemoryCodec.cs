internal sealed class SharedMemoryCodec
{
}
