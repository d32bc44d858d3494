namespace Torsavex.Licensing;

internal interface kqvrbswi
{
    void Release();

    bool TryAcquire(int millisecondsTimeout);
}
