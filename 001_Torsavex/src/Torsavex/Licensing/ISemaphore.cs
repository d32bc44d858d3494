namespace Torsavex.Licensing
{
    internal interface ISemaphore
    {
        void Release();

        bool WaitOne(int millisecondsTimeout);
    }
}
