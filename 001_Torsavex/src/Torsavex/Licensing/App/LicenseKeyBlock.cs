/*
 * Wraps a binary block of version and flags words, a data array and a signature array. The
 * byte-array constructor opens a BinaryReader over an in-memory stream of those bytes and hands it
 * to Read. Data, Signature, ToArray and ToString route through gaohjexx.ioqrfqgq with this
 * instance, and the static Build routes through it with no instance.
 */
using System.IO;

namespace Torsavex.Licensing.App
{
  internal sealed class LicenseKeyBlock
  {
    private uint version;
    private uint flags;
    private byte[] data;
    private byte[] signature;

    public byte[] Data
    {
      get
      {
        return (byte[]) gaohjexx.ioqrfqgq(4504759, (object) null, (object) this, (object) null);
      }
    }

    public byte[] Signature
    {
      get
      {
        return (byte[]) gaohjexx.ioqrfqgq(4504982, (object) null, (object) this, (object) null);
      }
    }

    /// <summary>
    /// Leaves every field at its default: version and flags are zero and both arrays are null.
    /// </summary>
    public LicenseKeyBlock()
    {
    }

    public LicenseKeyBlock(byte[] bytes)
    {
      // A null bytes array makes the MemoryStream constructor throw ArgumentNullException, so Read
      // is never reached.
      this.Read(new BinaryReader((Stream) new MemoryStream(bytes)));
    }

    private void Read(BinaryReader reader)
    {
      gaohjexx.ioqrfqgq(4505844, (object) null, (object) this, new object[1]
      {
        (object) reader
      });
    }

    public byte[] ToArray()
    {
      return (byte[]) gaohjexx.ioqrfqgq(4505995, (object) null, (object) this, (object) null);
    }

    internal static byte[] Build(uint version, uint flags, byte[] data, byte[] signature)
    {
      return (byte[]) gaohjexx.ioqrfqgq(4506858, (object) null, (object) null, new object[4]
      {
        (object) version,
        (object) flags,
        (object) data,
        (object) signature
      });
    }

    public override string ToString()
    {
      return (string) gaohjexx.ioqrfqgq(4507097, (object) null, (object) this, (object) null);
    }
  }
}
