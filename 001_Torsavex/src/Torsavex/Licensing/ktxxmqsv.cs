/*
 * Holds the 192-bit parameter set. Unlike the 112-bit set, it takes its curve and domain
 * parameters from a named-curve lookup instead of explicit constants. Everything is built once in
 * the constructor and returned unchanged by the getters.
 */
namespace Torsavex.Licensing {
	internal sealed class ktxxmqsv : ktxxmqss {
		public Torsavex.Licensing.ECDsaKeySize vdlbohfl {
			get {
				return Torsavex.Licensing.ECDsaKeySize.KeySize192bit;
			}
		}

		public byte[] vdlbohfm {
			get {
				return bytes;
			}
		}

		public ktxxmqwo vdlbohfn {
			get {
				return curve;
			} 
		}

		public ktxxmraa vdlbohfo {
			get {
				return domainParameters;
			}
		}

		public string vdlbohfp {
			get {
				return encodedValue;
			}
		}

		private byte[] bytes;
		private ktxxmqwo curve;
		private ktxxmraa domainParameters;
		private string encodedValue;

		public ktxxmqsv() {
			bytes = ktxxmqxm.lxcygadh(
				new ktxxmqwm(
					ktxxmrfd.yrebargx("", 61088)
				)
			);

			var namedCurve = ktxxmrep.fpjyuuir(ktxxmrfd.yrebargx("", 62824));
			
			curve = namedCurve.tasbvbxo;
			// The curve stored in the curve field is the same object passed to the domain
			// parameters, so vdlbohfn and vdlbohfo refer to one curve.
			domainParameters = new ktxxmraa(namedCurve.tasbvbxo, namedCurve.tasbvbxp, namedCurve.tasbvbxq, namedCurve.tasbvbxr);
			encodedValue = ktxxmrfd.yrebargx("", 60002);
		}
	}
}
