/*
 * Describes one curve as a cwycbanj, built the same way as P224Curve. A token from
 * cwycbbaw.beffqlxr supplies the curve and the four group arguments, and a separate string gives
 * encodedB. The properties read their values back through cwycbbcq.gaeqycgm with this instance.
 */
using System.Numerics;

namespace Torsavex.Licensing.Core
{
    internal sealed class SecP224r1Curve : cwycbanj
    {
        #region Fields
        private byte[] encodedB;
        private cwycbatq curve;
        private cwycbawb group;
        private string name = cwycbbcf.gaeqycfo(17926);
        #endregion

        #region Instance Constructors
        public SecP224r1Curve()
        {
            var token = cwycbbaw.beffqlxr(cwycbbcf.gaeqycfo(17937));

            // The cwycbato is built with 0x10 (16) as the second argument, as in P224Curve and
            // P256Curve's q, a, b and n.
            this.encodedB = cwycbasv.ftpcibkg(new cwycbato(cwycbbcf.gaeqycfo(18743), 0x10));
            this.curve = token.xmtmktjk;
            // curve and the group's first argument are one and the same xmtmktjk reference.
            this.group = new cwycbawb(token.xmtmktjk, token.xmtmktjl, token.xmtmktjm, token.xmtmktjn);
        }
        #endregion

        #region cwycbanj Members
        public Torsavex.Licensing.ECDsaKeySize ECDsaKeySize
        {
            get { return (Torsavex.Licensing.ECDsaKeySize)cwycbbcq.gaeqycgm(7945005, null, this, null); }
        }

        public byte[] B
        {
            get { return (byte[])cwycbbcq.gaeqycgm(7945661, null, this, null); }
        }

        public cwycbatq Curve
        {
            get { return (cwycbatq)cwycbbcq.gaeqycgm(7945885, null, this, null); }
        }

        public cwycbawb Group
        {
            get { return (cwycbawb)cwycbbcq.gaeqycgm(7946209, null, this, null); }
        }

        public string Name
        {
            get { return (string)cwycbbcq.gaeqycgm(7938254, null, this, null); }
        }
        #endregion
    }
}
