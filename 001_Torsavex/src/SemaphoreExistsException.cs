internal sealed class SemaphoreExistsException : NativeErrorException
{
}
