/*
 * Contract for a core that is initialized from a Stream and then queried by index.
 */
using System.IO;

internal interface ICipherCore
{
    void Initialize(Stream stream);

    void Reset();

    void Finish();

    byte GetByte(int index);

    uint Process(int index, uint left, uint right);

    uint GetValue();
}
