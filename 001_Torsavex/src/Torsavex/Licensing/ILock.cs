namespace Torsavex.Licensing;

internal interface ILock
{
    void Release();

    bool TryAcquire(int millisecondsTimeout);
}
