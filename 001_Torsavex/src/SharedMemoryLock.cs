internal sealed class SharedMemoryLock
{
}
