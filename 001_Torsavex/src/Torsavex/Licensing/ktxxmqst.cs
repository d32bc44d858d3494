/*
 * Maps either an ECDsaKeySize value or a key's byte length to one of five parameter set classes,
 * one for each supported size. Any size or length not listed raises an ArgumentException. The two
 * length tables differ, so the caller must choose the method that matches the form of the key.
 */
using System;

namespace Torsavex.Licensing {
	internal static class ktxxmqst {
		public static ktxxmqss pjqlkwyw(Torsavex.Licensing.ECDsaKeySize keySize) {
			// Only the five listed enum values have a parameter set; any other value, such as an
			// integer cast to the enum, falls through to the exception.
			switch (keySize) {
				case Torsavex.Licensing.ECDsaKeySize.KeySize112bit:
					return new ktxxmqsu();
				case Torsavex.Licensing.ECDsaKeySize.KeySize192bit:
					return new ktxxmqsv();
				case Torsavex.Licensing.ECDsaKeySize.KeySize256bit:
					return new ktxxmqsw();
				case Torsavex.Licensing.ECDsaKeySize.KeySize384bit:
					return new ktxxmqsx();
				case Torsavex.Licensing.ECDsaKeySize.KeySize521bit:
					return new ktxxmqsy();
			}

			throw new ArgumentException(ktxxmrfd.yrebargx("", 58891));
		}

		// determine key size by key length - hacky
		public static ktxxmqss pjqlkwyx(byte[] key) {
		    // The loop never repeats, because every path either returns or throws on the first
		    // pass.
		    while (true) {
		        var length = key.Length;
		        switch (length) {
		            // Each size accepts a few neighbouring lengths; for example, both 64 and 65
		            // select ktxxmqsw, and every length from 130 to 133 selects ktxxmqsy.
		            case 28:
		            case 29:
		                return new ktxxmqsu();
		            case 48:
		            case 49:
		                return new ktxxmqsv();
		        }

		        switch (length) {
		            case 64:
		            case 65:
		                return new ktxxmqsw();
		        }

		        switch (length) {
		            case 96:
		            case 97:
		                return new ktxxmqsx();
		        }

		        switch (length) {
		            case 130:
		            case 131:
		            case 132:
		            case 133:
		                return new ktxxmqsy();
		        }

		        throw new ArgumentException(
		            string.Format(
		                ktxxmrfd.yrebargx("", 60750), length));
		    }
		}

		// determine key size by key length for base32 encoded keys - hacky
		public static ktxxmqss pjqlkwyy(byte[] key) {
		    while (true) {
		        var length = key.Length;
		        switch (length) {
		            // These lengths differ from pjqlkwyx. For example, a length of 48 selects
		            // ktxxmqsx here but ktxxmqsv in pjqlkwyx, and 256-bit keys are matched at 32
		            // or 33 instead of 64 or 65.
		            case 12:
		            case 13:
		            case 14:
		                return new ktxxmqsu();
		        }

		        switch (length) {
		            case 23:
		            case 24:
		            case 25:
		                return new ktxxmqsv();
		        }

		        switch (length) {
		            case 32:
		            case 33:
		                return new ktxxmqsw();
		        }

		        switch (length) {
		            case 48:
		            case 49:
		                return new ktxxmqsx();
		        }

		        switch (length) {
		            case 65:
		            case 66:
		                return new ktxxmqsy();
		        }

		        throw new ArgumentException(
		            string.Format(
		                ktxxmrfd.yrebargx("", 59908), length));
		    }
		}
	}
}
