/*
 * Holds a 32-bit seed, either drawn from a cryptographic random generator or given by the caller.
 * The work of exposing it as bytes, processing a data range, deriving a Guid, scrambling and
 * mixing is forwarded to gaohjexx.ioqrfqgq. The two static ulong constants come from
 * gaohjexn.ioqrfqfx, while seed, state and mixedState belong to each instance.
 */
using System;
using System.Management;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml.XPath;
using Torsavex.Licensing;

/// <summary>Encapsulates a machine-dependant seed value.</summary>
internal sealed class MachineSeed
{
    private static ulong primaryConstant = (ulong) gaohjexn.ioqrfqfx(2);
    private static ulong secondaryConstant = (ulong) gaohjexn.ioqrfqfx(3);
    private uint seed;
    private ulong state;
    private ulong mixedState;

    /// <summary>Gets the actual seed value.</summary>
    public byte[] Value
    {
        get => (byte[])gaohjexx.ioqrfqgq(4211728U, (MethodBase)null, (object)this, (object[])null);
    }

    public MachineSeed()
    {
        // The buffer length and the read offset both come from gaohjexn.ioqrfqfw, and
        // BitConverter.ToInt32 throws unless at least four bytes remain from that offset.
        byte[] bytes = new byte[gaohjexn.ioqrfqfw(7)];
        using (RandomNumberGenerator random = RandomNumberGenerator.Create())
        {
            random.GetBytes(bytes);
        }
        this.seed = (uint) System.BitConverter.ToInt32(bytes, gaohjexn.ioqrfqfw(1));
    }

    /// <summary>
    /// Takes the seed from the caller; the uint cast keeps the bit pattern, so -1 becomes
    /// 4294967295 and 5 stays 5.
    /// </summary>
    public MachineSeed(int seed)
    {
        this.seed = (uint) seed;
    }

    /// <summary>
    /// Data, offset and count are handed on without any range check here, and a null result passes
    /// through as null.
    /// </summary>
    public byte[] Process(byte[] data, int offset, int count)
    {
        object obj = gaohjexx.ioqrfqgq(4213263U, (MethodBase)null, (object)this, new object[3]
        {
            (object) data,
            (object) offset,
            (object) count
        });
        return obj != null ? (byte[])obj : (byte[])null;
    }

    /// <summary>
    /// Returns an immutable identifier that represents the generated seed value. The identifier is based on the seed value.
    /// </summary>
    /// <returns>The seed identifier value.</returns>
    public Guid GetIdentifier() => (Guid)gaohjexx.ioqrfqgq(4213600U, (MethodBase)null, (object)this, (object[])null);

    private void Scramble(byte[] data, int offset, int count) => gaohjexx.ioqrfqgq(4214858U, (MethodBase) null, (object) this, new object[3]
    {
        (object) data,
        (object) offset,
        (object) count
    });

    private static ulong Mix(ulong value)
    {
        object obj = gaohjexx.ioqrfqgq(4216540U, (MethodBase)null, (object)null, new object[1]
        {
            (object) value
        });
        return (ulong)obj;
    }
}
