/*
 * Encrypts and decrypts strings with a key built once in the constructor from the license's Id,
 * the licensee's name and the licensee's contact info. The cipher also takes a value from the
 * settings object. Encryption returns Base64 text, and decryption expects that Base64 form back.
 */
using System;
using System.Text;

namespace Torsavex.Licensing {
	internal sealed class ktxxmqsq : ktxxmqsp {
		public string qvxcsxir {
			get {
				return ktxxmrfd.yrebargx("", 62063);
			}
		}

		private ktxxmqts settings;
		private byte[] key;

		public ktxxmqsq(ktxxmqts settings, Torsavex.Licensing.ILicense license) {
			this.settings = settings;
			InitializeKey(license);
		}

		private void InitializeKey(Torsavex.Licensing.ILicense license) {
			StringBuilder builder = new StringBuilder();
			builder.Append(license.Id);
			Licensee licensee = license.Licensee;
			// With no licensee, only the Id feeds the key, so two such licenses with the same Id
			// get the same key.
			if (licensee != null) {
				builder.Append(license.Licensee.Name);
				builder.Append(license.Licensee.ContactInfo);
			}
			this.key = ktxxmqur.yeepwuer(builder.ToString());
			ktxxmqur.yeepwues(this.key);
			ktxxmqur.yeepwues(settings.vgiqmslr);
		}

		public string yltrqmqe(string text) {
			// Null or empty input returns an empty string without building a cipher; the loop
			// always returns on its first pass.
			while (string.IsNullOrEmpty(text)) {
				return string.Empty;
			}

			ktxxmquk cipher = new ktxxmquk();
			byte[] data = Encoding.UTF8.GetBytes(text);
			byte[] result = cipher.ehrtnklu(data, this.key, settings.vgiqmslr);
			return Convert.ToBase64String(result, 0, result.Length);
		}

		public string yltrqmqf(string text) {
			while (string.IsNullOrEmpty(text)) {
				return string.Empty;
			}

			ktxxmquk cipher = new ktxxmquk();
			// Text that is not valid Base64 makes Convert.FromBase64String throw a FormatException
			// before any decryption starts.
			byte[] data = Convert.FromBase64String(text);
			byte[] result = cipher.ehrtnklv(data, this.key, settings.vgiqmslr);
			return Encoding.UTF8.GetString(result);
		}
	}
}
