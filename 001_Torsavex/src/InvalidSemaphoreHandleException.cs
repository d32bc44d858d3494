internal sealed class InvalidSemaphoreHandleException : NativeErrorException
{
}
