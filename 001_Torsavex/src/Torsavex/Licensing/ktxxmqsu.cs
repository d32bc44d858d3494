/*
 * Builds the 112-bit parameter set from constants. A curve is made from a prime and coefficients A
 * and B, a generator point is decoded on that curve, and the curve, generator and order together
 * form the domain parameters. The getters return these values as built, without copying them.
 */
namespace Torsavex.Licensing {
	internal sealed class ktxxmqsu : ktxxmqss {
		public Torsavex.Licensing.ECDsaKeySize vdlbohfl {
			get {
				return Torsavex.Licensing.ECDsaKeySize.KeySize112bit;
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
		
		public ktxxmqsu() {
			bytes = ktxxmqxm.lxcygadh(
				new ktxxmqwm(
					ktxxmrfd.yrebargx("", 62015)
				)
			);

			var prime = new ktxxmqwm(ktxxmrfd.yrebargx("", 57421), 16);
			var coefficientB = new ktxxmqwm(ktxxmrfd.yrebargx("", 57528), 16);
			var coefficientA = new ktxxmqwm(ktxxmrfd.yrebargx("", 63729), 16);
			var order = new ktxxmqwm(ktxxmrfd.yrebargx("", 63230), 16);

			// The curve takes its arguments in the order prime, A, B, which is not the order the
			// locals are declared in.
			curve = new ktxxmqwq(prime, coefficientA, coefficientB);
			// The generator is decoded by the curve itself, so the curve must be built first.
			var generator = curve.meabfazc(ktxxmqyb.lfagqxbq(ktxxmrfd.yrebargx("", 62317)));
			domainParameters = new ktxxmraa(curve, generator, order);
			encodedValue = ktxxmrfd.yrebargx("", 58933);
		}
	}
}
