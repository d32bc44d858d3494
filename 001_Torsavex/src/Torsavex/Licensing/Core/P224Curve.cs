/*
 * Describes one curve as a cwycbanj. The constructor fills an encoded byte form, a cwycbatq curve
 * and a cwycbawb group from stored strings, and the five interface properties return their values
 * through cwycbbcq.gaeqycgm with this instance. The name field is set by its initializer, which
 * runs before the constructor body.
 */
using System.Numerics;

namespace Torsavex.Licensing.Core
{
    internal sealed class P224Curve : cwycbanj
    {
        #region Fields
        private byte[] encodedB;
        private cwycbatq curve;
        private cwycbawb group;
        private string name = cwycbbcf.gaeqycfo(18277);
        #endregion

        #region Instance Constructors
        public P224Curve()
        {
            var token = cwycbbaw.beffqlxr(cwycbbcf.gaeqycfo(17396));

            // The string goes into cwycbato with 0x10 (16) as the second argument, and ftpcibkg
            // then produces the bytes kept in encodedB.
            this.encodedB = cwycbasv.ftpcibkg(new cwycbato(cwycbbcf.gaeqycfo(17425), 0x10));
            this.curve = token.xmtmktjk;
            // The group gets the same xmtmktjk object that is stored in curve as its first
            // argument, so both fields refer to one instance; the token's other three members
            // follow it.
            this.group = new cwycbawb(
                token.xmtmktjk,
                token.xmtmktjl,
                token.xmtmktjm,
                token.xmtmktjn);
        }
        #endregion

        #region cwycbanj Members
        public Torsavex.Licensing.ECDsaKeySize ECDsaKeySize
        {
            get { return (Torsavex.Licensing.ECDsaKeySize)cwycbbcq.gaeqycgm(8057423, null, this, null); }
        }

        public byte[] B
        {
            get { return (byte[])cwycbbcq.gaeqycgm(8057516, null, this, null); }
        }

        public cwycbatq Curve
        {
            get { return (cwycbatq)cwycbbcq.gaeqycgm(8059678, null, this, null); }
        }

        public cwycbawb Group
        {
            get { return (cwycbawb)cwycbbcq.gaeqycgm(7949592, null, this, null); }
        }

        public string Name
        {
            get { return (string)cwycbbcq.gaeqycgm(7960273, null, this, null); }
        }
        #endregion
    }
}
