/*
 * Builds a cwycbanj from a token returned by cwycbbaw.beffqlxr. The token's xmtmktjk member
 * becomes the curve, and that member together with the next three forms the group. The properties
 * return their values through cwycbbcq.gaeqycgm with this instance.
 */
using System.Numerics;

namespace Torsavex.Licensing.Core
{
    internal sealed class P384Curve : cwycbanj
    {
        #region Fields
        private byte[] encodedB;
        private cwycbatq curve;
        private cwycbawb group;
        private string name = cwycbbcf.gaeqycfo(19041);
        #endregion

        #region Instance Constructors
        public P384Curve()
        {
            var token = cwycbbaw.beffqlxr(cwycbbcf.gaeqycfo(19243));

            // This cwycbato is built from its string alone, without the 0x10 argument that
            // P224Curve and SecP224r1Curve pass.
            this.encodedB = cwycbasv.ftpcibkg(new cwycbato(cwycbbcf.gaeqycfo(19133)));
            this.curve = token.xmtmktjk;
            // The curve and group fields share the same xmtmktjk reference.
            this.group = new cwycbawb(token.xmtmktjk, token.xmtmktjl, token.xmtmktjm, token.xmtmktjn);
        }
        #endregion

        #region cwycbanj Members
        public Torsavex.Licensing.ECDsaKeySize ECDsaKeySize
        {
            get { return (Torsavex.Licensing.ECDsaKeySize)cwycbbcq.gaeqycgm(8030518, null, this, null); }
        }

        public byte[] B
        {
            get { return (byte[])cwycbbcq.gaeqycgm(8035890, null, this, null); }
        }

        public cwycbatq Curve
        {
            get { return (cwycbatq)cwycbbcq.gaeqycgm(8030741, null, this, null); }
        }

        public cwycbawb Group
        {
            get { return (cwycbawb)cwycbbcq.gaeqycgm(8031325, null, this, null); }
        }

        public string Name
        {
            get { return (string)cwycbbcq.gaeqycgm(8031402, null, this, null); }
        }
        #endregion
    }
}
