internal sealed class SemaphoreAccessDeniedException : NativeErrorException
{
}
