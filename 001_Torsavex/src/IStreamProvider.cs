/*
 * Serializable node that also supplies a Stream.
 */
using System.IO;

internal interface IStreamProvider : ISerializableNode
{
    Stream GetStream();
}
