internal sealed class SemaphoreNotFoundException : NativeErrorException
{
}
