/*
 * Builds a cwycbanj from four cwycbato values read from stored strings with 0x10 as the second
 * argument. It makes a curve from three of them, then a group from that curve, a point derived on
 * it and the fourth value. The properties return their values through cwycbbcq.gaeqycgm with this
 * instance.
 */
using System.Numerics;

namespace Torsavex.Licensing.Core
{
    internal sealed class P256Curve : cwycbanj
    {
        #region Fields
        private byte[] encodedB;
        private cwycbatq curve;
        private cwycbawb group;
        private string name = cwycbbcf.gaeqycfo(17826);
        #endregion

        #region Instance Constructors
        public P256Curve()
        {
            var q = new cwycbato(cwycbbcf.gaeqycfo(17802), 0x10);
            var a = new cwycbato(cwycbbcf.gaeqycfo(18602), 0x10);
            var b = new cwycbato(cwycbbcf.gaeqycfo(17761), 0x10);
            var n = new cwycbato(cwycbbcf.gaeqycfo(18581), 0x10);

            // Unlike q, a, b and n, this cwycbato is built from its string with no second
            // argument.
            this.encodedB = cwycbasv.ftpcibkg(new cwycbato(cwycbbcf.gaeqycfo(20014)));
            this.curve = new cwycbats(q, a, b);
            // This line must come after the assignment above, because g is obtained from
            // this.curve, which is still null before it.
            var g = this.curve.namxmyvc(cwycbatj.qvcxislx(cwycbbcf.gaeqycfo(17676)));
            this.group = new cwycbawb(this.curve, g, n);
        }
        #endregion

        #region cwycbanj Members
        public Torsavex.Licensing.ECDsaKeySize ECDsaKeySize
        {
            get { return (Torsavex.Licensing.ECDsaKeySize)cwycbbcq.gaeqycgm(8029537, null, this, null); }
        }

        public byte[] B
        {
            get { return (byte[])cwycbbcq.gaeqycgm(8029770, null, this, null); }
        }

        public cwycbatq Curve
        {
            get { return (cwycbatq)cwycbbcq.gaeqycgm(8029869, null, this, null); }
        }

        public cwycbawb Group
        {
            get { return (cwycbawb)cwycbbcq.gaeqycgm(8030093, null, this, null); }
        }

        public string Name
        {
            get { return (string)cwycbbcq.gaeqycgm(8030424, null, this, null); }
        }
        #endregion
    }
}
