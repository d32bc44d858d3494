namespace Torsavex.Licensing
{
    internal interface xigutlvb
    {
        void xsvlhbuz();

        bool xsvlhbva(int timeout);
    }
}
