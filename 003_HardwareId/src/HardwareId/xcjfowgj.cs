/*
 * Turns a key string into a list of xcjfowgf entries, plus the signature bytes, the signed byte
 * range and an optional xcjfowcs verifier. trpnpifx first normalizes the key and picks or reuses a
 * key encoding, then Decode turns it into bytes and runs a loop over records, each read as a 4-bit
 * record type. The type selects a Read method that fills the current entry, and headers (types 1,
 * 9, 14) start a new one. Every Read method must consume exactly the fields its flag bits
 * announce, in order, or every later record is read from the wrong offset. keyEncoding, verifier
 * and gsifxnbc persist across calls, so the prefix length must be set before parsing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace HardwareId
{
	internal sealed class xcjfowgj : xcjfowch
	{
		public xcjfowgj(xcjfowcq resolver) : this(resolver, null)
		{
		}

		public xcjfowgj(xcjfowcq resolver, xcjfowbj keyEncoding)
		{
			// The default prefix length comes from xcjfowgf.ytauiblh. It can be changed through
			// gsifxnbc, but only before trpnpifx runs.
			this.gsifxnbc = xcjfowgf.ytauiblh;
			this.resolver = resolver;
			// A non-null keyEncoding skips the detection in Normalize. A null one is detected on
			// the first parse and then cached for later calls.
			this.keyEncoding = keyEncoding;
			this.entries = new List<xcjfowbz>();
		}

		/// <summary>
		/// This is the verifier set by the most recent type-13 record. It stays from a previous
		/// parse if the new key has no such record.
		/// </summary>
		public xcjfowcs gsifxnay
		{
			get
			{
				return this.verifier;
			}
		}

		public byte[] gsifxnaz
		{
			get
			{
				return this.signature;
			}
		}

		/// <summary>
		/// These are the decoded bytes between the prefix and the start of the signature record, as
		/// computed at the end of Decode.
		/// </summary>
		public byte[] gsifxnba
		{
			get
			{
				return this.signedData;
			}
		}

		public byte[] gsifxnbb
		{
			get
			{
				return this.signature;
			}
		}

		/// <summary>
		/// This is the number of leading key bytes treated as a prefix. Decode requires the decoded
		/// array to be strictly longer than it.
		/// </summary>
		public int gsifxnbc
		{
			get
			{
				return this.prefixLength;
			}
			set
			{
				this.prefixLength = value;
			}
		}

		/// <summary>
		/// Each successful parse replaces this list with a new one, so callers holding the old list
		/// keep the old entries.
		/// </summary>
		public IList<xcjfowbz> gsifxnbd
		{
			get
			{
				return this.entries;
			}
		}

		IEnumerable<xcjfowbz> xcjfowch.hbaaeejk
		{
			get
			{
				return this.gsifxnbd;
			}
		}

		public void trpnpifx(string key)
		{
			if (key == null)
			{
				throw new ArgumentNullException(xcjfowkc.mpsvpjxl("", 58654));
			}
			// Parsing fills a fresh list and assigns it only on success, so a failing key leaves
			// the previous entries in place. keyEncoding, verifier, signature and signedData may
			// still have changed.
			List<xcjfowbz> list = new List<xcjfowbz>();
			try
			{
				this.Parse(list, key);
				this.entries = list;
			}
			catch (Exception ex)
			{
				// xcjfowao errors pass through unchanged, while any other exception is converted
				// by xcjfowbn.ctlkkdvh.tomiiabm and the result is thrown.
				if (ex is xcjfowao)
				{
					throw;
				}
				throw xcjfowbn.ctlkkdvh.tomiiabm(ex);
			}
		}

		private void Parse(List<xcjfowbz> target, string key)
		{
			string normalizedKey = this.Normalize(key);
			this.Decode(target, normalizedKey);
		}

		private string Normalize(string key)
		{
			// Dashes and control characters are dropped. For example, "AB-CD" becomes "ABCD", and
			// that stripped text is what xcjfowbg.kljfyovm tests.
			StringBuilder stringBuilder = new StringBuilder();
			for (int i = 0; i < key.Length; i++)
			{
				char c = key[i];
				if (c == '-')
				{
					continue;
				}
				if (!char.IsControl(c))
				{
					stringBuilder.Append(c);
				}
			}
			string text = stringBuilder.ToString();
			if (this.keyEncoding == null)
			{
				if (xcjfowbg.kljfyovm(text))
				{
					// Detection tries xcjfowbg first on the stripped text, then xcjfowbf on the
					// raw key, and rejects the key with code 3 if neither accepts it.
					this.keyEncoding = new xcjfowbg();
				}
				else if (xcjfowbf.bdgqlfcl(key))
				{
					this.keyEncoding = new xcjfowbf();
				}
				else
				{
					throw new xcjfowao(3);
				}
			}
			// If the chosen encoding reports true for '-', the original key is returned with its
			// dashes and control characters, for example "AB-CD" rather than "ABCD".
			if (this.keyEncoding.ykmebhhw('-'))
			{
				return key;
			}
			return text;
		}

		private void Decode(IList<xcjfowbz> target, string key)
		{
			byte[] array = this.keyEncoding.ykmebhhv(key);
			// The array must hold at least one byte beyond the prefix. With gsifxnbc 4, a 4-byte
			// array is rejected with code 3.
			if (array.Length <= this.gsifxnbc)
			{
				throw new xcjfowao(3);
			}
			if (this.gsifxnbc > 0)
			{
				// The prefix is copied out before xcjfowhb.ujfhqgrx runs over the bytes that
				// follow it. The reader and signedData then see the array after that call.
				byte[] prefix = new byte[this.gsifxnbc];
				Array.Copy(array, prefix, this.gsifxnbc);
				xcjfowhb.ujfhqgrx(array, prefix, this.gsifxnbc, array.Length - this.gsifxnbc);
			}
			using (xcjfowjq reader = new xcjfowjq(new MemoryStream(array)))
			{
				// This consumes the prefix bytes, so the first record type is read from just after
				// them.
				reader.btvukvau(this.gsifxnbc);
				int recordType = (int)reader.btvukvas(4);
				// Records that arrive before any header modify this placeholder entry, which is
				// never added to target.
				xcjfowgf current = new xcjfowgf(key);
				// pending makes each new header entry be added to target exactly once, right after
				// its header is read.
				bool pending = true;
				bool last = false;
				while (recordType != 0)
				{
					switch (recordType)
					{
					case 1:
						current = new xcjfowgf(key);
						this.ReadHeader(current, reader);
						pending = true;
						break;
					case 2:
						this.ReadContact(current, reader);
						break;
					case 3:
						this.ReadCustomer(current, reader);
						break;
					case 4:
						this.ReadCompany(current, reader);
						break;
					case 5:
						this.ReadTag(current, reader);
						break;
					case 6:
						this.ReadAttribute(current, reader);
						break;
					case 7:
						this.ReadFeature(current, reader);
						break;
					case 8:
						this.ReadRestriction(current, reader);
						break;
					case 9:
						current = new xcjfowgf(key);
						this.ReadCompactHeader(current, reader);
						pending = true;
						// A compact header ends the loop immediately, without reading another
						// record type. The signature must follow it directly.
						last = true;
						break;
					case 10:
						this.ReadCustomerExtended(current, reader);
						break;
					case 11:
						this.ReadRestrictionRecord(current, reader);
						break;
					case 12:
						this.ReadContactFlagged(current, reader);
						break;
					case 13:
						this.ReadVerifier(current, reader);
						break;
					case 14:
						current = new xcjfowgf(key);
						this.ReadHeaderExtended(current, reader);
						pending = true;
						break;
					// Record types outside 1–14 abort the parse with code 3, because their length
					// is unknown and the stream cannot be resynchronized.
					default:
						throw new xcjfowao(3);
					}
					if (pending)
					{
						target.Add(current);
						pending = false;
					}
					if (last)
					{
						break;
					}
					// A record type of 0 ends the loop, after which the signature record is
					// expected.
					recordType = (int)reader.btvukvas(4);
				}
				// The signed range runs from the end of the prefix to where the signature record
				// starts. For example, with prefix 4 and position 40, signedData is 36 bytes
				// copied from offset 4.
				int signedLength = this.ReadSignature(current, reader) - this.gsifxnbc;
				this.signedData = new byte[signedLength];
				Array.Copy(array, this.gsifxnbc, this.signedData, 0, signedLength);
			}
		}

		private void ReadHeader(xcjfowgf entry, xcjfowjq reader)
		{
			// Only bits 0–3 are tested. Values are read in bit order (string, date, date, string),
			// which must match the order in which they were written.
			int flags = (int)reader.btvukvas(4);
			if (xcjfowgj.IsBitSet(flags, 0))
			{
				entry.ymbvjnsx = reader.btvukvay();
			}
			if (xcjfowgj.IsBitSet(flags, 1))
			{
				entry.ymbvjnta = new DateTime?(reader.btvukvba());
			}
			if (xcjfowgj.IsBitSet(flags, 2))
			{
				entry.ymbvjntb = new DateTime?(reader.btvukvba());
			}
			if (xcjfowgj.IsBitSet(flags, 3))
			{
				entry.ymbvjnsy = reader.btvukvay();
			}
		}

		private void ReadHeaderExtended(xcjfowgf entry, xcjfowjq reader)
		{
			// This reads the same four fields as ReadHeader, then adds a date (bit 4) and an int
			// (bit 5). Only bits 0–5 of the 8-bit flags are tested.
			int flags = (int)reader.btvukvas(8);
			if (xcjfowgj.IsBitSet(flags, 0))
			{
				entry.ymbvjnsx = reader.btvukvay();
			}
			if (xcjfowgj.IsBitSet(flags, 1))
			{
				entry.ymbvjnta = new DateTime?(reader.btvukvba());
			}
			if (xcjfowgj.IsBitSet(flags, 2))
			{
				entry.ymbvjntb = new DateTime?(reader.btvukvba());
			}
			if (xcjfowgj.IsBitSet(flags, 3))
			{
				entry.ymbvjnsy = reader.btvukvay();
			}
			if (xcjfowgj.IsBitSet(flags, 4))
			{
				entry.ymbvjntc = new DateTime?(reader.btvukvba());
			}
			if (xcjfowgj.IsBitSet(flags, 5))
			{
				entry.ymbvjnsz = new int?(reader.btvukvav());
			}
		}

		private void ReadCompactHeader(xcjfowgf entry, xcjfowjq reader)
		{
			int flags = (int)reader.btvukvas(4);
			if (xcjfowgj.IsBitSet(flags, 0))
			{
				// Here the bit-0 value is read as a number and stored as text, and the bit-1 date
				// uses btvukvaz instead of btvukvba as in the other headers.
				entry.ymbvjnsx = reader.btvukvbc().ToString();
			}
			if (xcjfowgj.IsBitSet(flags, 1))
			{
				entry.ymbvjntb = new DateTime?(reader.btvukvaz());
			}
			xcjfoweq countRestriction = new xcjfoweq();
			bool hasCount = xcjfowgj.IsBitSet(flags, 2);
			// A count read here becomes an xcjfoweq restriction with only ubttrvkn set, and it is
			// added to the entry's restriction list.
			if (hasCount)
			{
				countRestriction.ubttrvkn = new int?((int)reader.btvukvbc());
			}
			if (hasCount)
			{
				entry.ymbvjntj.Add(countRestriction);
			}
			if (xcjfowgj.IsBitSet(flags, 3))
			{
				entry.ymbvjnsy = reader.btvukvay();
			}
		}

		private void ReadContact(xcjfowgf entry, xcjfowjq reader)
		{
			// All four strings are always read, even when the resulting contact text is empty, so
			// the stream stays aligned.
			string first = reader.btvukvay();
			string second = reader.btvukvay();
			string contact = new xcjfowgl(first, second)
			{
				pkrlxqgv = reader.btvukvay(),
				pkrlxqgx = reader.btvukvay()
			}.ToString();
			if (!string.IsNullOrEmpty(contact))
			{
				entry.ymbvjntf.Add(contact);
			}
		}

		private void ReadContactFlagged(xcjfowgf entry, xcjfowjq reader)
		{
			int flags = (int)reader.btvukvas(3);
			// The first string is always present. The optional ones follow in the order pkrlxqgw,
			// pkrlxqgv, pkrlxqgx, which is not the order their values are read in ReadContact.
			xcjfowgl contact = new xcjfowgl(reader.btvukvay());
			if (xcjfowgj.IsBitSet(flags, 0))
			{
				contact.pkrlxqgw = reader.btvukvay();
			}
			if (xcjfowgj.IsBitSet(flags, 1))
			{
				contact.pkrlxqgv = reader.btvukvay();
			}
			if (xcjfowgj.IsBitSet(flags, 2))
			{
				contact.pkrlxqgx = reader.btvukvay();
			}
			string text = contact.ToString();
			if (!string.IsNullOrEmpty(text))
			{
				entry.ymbvjntf.Add(text);
			}
		}

		private void ReadCustomer(xcjfowgf entry, xcjfowjq reader)
		{
			int flags = (int)reader.btvukvas(4);
			// A new customer object replaces any earlier one, so the last customer record in an
			// entry wins.
			xcjfowcv customer = new xcjfowcv();
			if (xcjfowgj.IsBitSet(flags, 0))
			{
				customer.egxrlrpr = reader.btvukvay();
			}
			if (xcjfowgj.IsBitSet(flags, 1))
			{
				customer.egxrlrpu = reader.btvukvay();
			}
			if (xcjfowgj.IsBitSet(flags, 2))
			{
				customer.egxrlrpv = reader.btvukvay();
			}
			if (xcjfowgj.IsBitSet(flags, 3))
			{
				customer.egxrlrps = reader.btvukvay();
			}
			entry.ymbvjntd = customer;
		}

		private void ReadCustomerExtended(xcjfowgf entry, xcjfowjq reader)
		{
			// This is the ReadCustomer layout plus a string (bit 4) and a byte array (bit 5).
			int flags = (int)reader.btvukvas(6);
			xcjfowcv customer = new xcjfowcv();
			if (xcjfowgj.IsBitSet(flags, 0))
			{
				customer.egxrlrpr = reader.btvukvay();
			}
			if (xcjfowgj.IsBitSet(flags, 1))
			{
				customer.egxrlrpu = reader.btvukvay();
			}
			if (xcjfowgj.IsBitSet(flags, 2))
			{
				customer.egxrlrpv = reader.btvukvay();
			}
			if (xcjfowgj.IsBitSet(flags, 3))
			{
				customer.egxrlrps = reader.btvukvay();
			}
			if (xcjfowgj.IsBitSet(flags, 4))
			{
				customer.egxrlrpt = reader.btvukvay();
			}
			if (xcjfowgj.IsBitSet(flags, 5))
			{
				customer.egxrlrpw = reader.btvukvbd();
			}
			entry.ymbvjntd = customer;
		}

		private void ReadCompany(xcjfowgf entry, xcjfowjq reader)
		{
			// Like the customer record, this replaces any previous company on the entry.
			int flags = (int)reader.btvukvas(6);
			xcjfowdn company = new xcjfowdn();
			if (xcjfowgj.IsBitSet(flags, 0))
			{
				company.bwrorhgb = reader.btvukvay();
			}
			if (xcjfowgj.IsBitSet(flags, 1))
			{
				company.bwrorhgc = reader.btvukvay();
			}
			if (xcjfowgj.IsBitSet(flags, 2))
			{
				company.bwrorhgd = reader.btvukvay();
			}
			if (xcjfowgj.IsBitSet(flags, 3))
			{
				company.bwrorhge = reader.btvukvay();
			}
			if (xcjfowgj.IsBitSet(flags, 4))
			{
				company.bwrorhgf = reader.btvukvay();
			}
			if (xcjfowgj.IsBitSet(flags, 5))
			{
				company.bwrorhgg = reader.btvukvay();
			}
			entry.ymbvjnte = company;
		}

		private void ReadTag(xcjfowgf entry, xcjfowjq reader)
		{
			// The string is consumed even when it is empty, but only non-empty text is added as a
			// tag.
			string text = reader.btvukvay();
			if (!string.IsNullOrEmpty(text))
			{
				entry.ymbvjntg.Add(text);
			}
		}

		private void ReadAttribute(xcjfowgf entry, xcjfowjq reader)
		{
			int flags = (int)reader.btvukvas(2);
			// If its flag bit is clear, the description stays null, while the name defaults to
			// string.Empty.
			string description = null;
			if (xcjfowgj.IsBitSet(flags, 0))
			{
				description = reader.btvukvay();
			}
			string name = string.Empty;
			if (xcjfowgj.IsBitSet(flags, 1))
			{
				name = reader.btvukvay();
			}
			// The value bytes are always present and are decoded as UTF-8.
			byte[] data = reader.btvukvbd();
			string value = Encoding.UTF8.GetString(data, 0, data.Length);
			xcjfowbs attribute;
			if (this.resolver != null)
			{
				// When a resolver is present, the attribute instance comes from uhmtinar, and its
				// value and description are then overwritten with the ones from the key.
				attribute = this.resolver.uhmtinar(name);
			}
			else
			{
				attribute = new xcjfowbs(name);
			}
			attribute.ihrwrjwt = value;
			attribute.ihrwrjwr = description;
			entry.ymbvjnti.Add(attribute);
		}

		private void ReadFeature(xcjfowgf entry, xcjfowjq reader)
		{
			int flags = (int)reader.btvukvas(5);
			// The name is read right after the flags and before any optional field, because the
			// resolver needs it to build the feature.
			string name = reader.btvukvay();
			xcjfowbr feature = null;
			if (this.resolver != null)
			{
				feature = this.resolver.uhmtinaq(name);
			}
			else
			{
				feature = new xcjfowbr(name);
			}
			if (xcjfowgj.IsBitSet(flags, 0))
			{
				feature.ihrwrjwr = reader.btvukvay();
			}
			if (xcjfowgj.IsBitSet(flags, 1))
			{
				feature.hfybfusl = new DateTime?(reader.btvukvba());
			}
			if (xcjfowgj.IsBitSet(flags, 2))
			{
				feature.byrfmcig = reader.btvukvay();
			}
			if (xcjfowgj.IsBitSet(flags, 3))
			{
				feature.byrfmcij = reader.btvukvbd();
			}
			if (xcjfowgj.IsBitSet(flags, 4))
			{
				feature.byrfmcii = reader.btvukvbd();
			}
			entry.ymbvjnth.Add(feature);
		}

		private void ReadRestriction(xcjfowgf entry, xcjfowjq reader)
		{
			// ReadRestriction and ReadRestrictionRecord share the same layout: a 3-bit kind
			// followed by the kind's own fields.
			int kind = (int)reader.btvukvas(3);
			xcjfowej restriction = this.ReadRestrictionOfKind(kind, reader);
			if (restriction != null)
			{
				entry.ymbvjntj.Add(restriction);
			}
		}

		private void ReadRestrictionRecord(xcjfowgf entry, xcjfowjq reader)
		{
			int kind = (int)reader.btvukvas(3);
			xcjfowej restriction = this.ReadRestrictionOfKind(kind, reader);
			if (restriction != null)
			{
				entry.ymbvjntj.Add(restriction);
			}
		}

		private xcjfowej ReadRestrictionOfKind(int kind, xcjfowjq reader)
		{
			switch (kind)
			{
			case 1:
				return this.ReadTextRestriction(reader);
			case 2:
				return this.ReadPairRestriction(reader);
			case 3:
				return this.ReadDataRestriction(reader);
			case 4:
				return this.ReadCountRestriction(reader);
			case 5:
				return this.ReadFlagRestriction(reader);
			case 6:
				return this.ReadFlagRestrictionWithText(reader);
			case 7:
				return this.ReadCustomRestriction(reader);
			default:
				// An unrecognized kind (including 0) reads no further bytes and returns null, so
				// nothing is added to the entry.
				return null;
			}
		}

		private xcjfowej ReadTextRestriction(xcjfowjq reader)
		{
			xcjfowem restriction = new xcjfowem();
			int flags = (int)reader.btvukvas(3);
			if (xcjfowgj.IsBitSet(flags, 0))
			{
				// When present, the shared base fields come before the kind-specific fields.
				this.ReadRestrictionBase(reader, restriction);
			}
			if (xcjfowgj.IsBitSet(flags, 1))
			{
				restriction.jpsndyje = reader.btvukvay();
			}
			if (xcjfowgj.IsBitSet(flags, 2))
			{
				restriction.jpsndyjf = reader.btvukvay();
			}
			return restriction;
		}

		private xcjfowej ReadPairRestriction(xcjfowjq reader)
		{
			xcjfoweo restriction = new xcjfoweo();
			int flags = (int)reader.btvukvas(3);
			if (xcjfowgj.IsBitSet(flags, 0))
			{
				this.ReadRestrictionBase(reader, restriction);
			}
			if (xcjfowgj.IsBitSet(flags, 1))
			{
				restriction.bpejvktn = reader.btvukvay();
			}
			if (xcjfowgj.IsBitSet(flags, 2))
			{
				restriction.bpejvkto = reader.btvukvay();
			}
			return restriction;
		}

		private xcjfowej ReadDataRestriction(xcjfowjq reader)
		{
			xcjfowep restriction = new xcjfowep();
			int flags = (int)reader.btvukvas(3);
			if (xcjfowgj.IsBitSet(flags, 0))
			{
				this.ReadRestrictionBase(reader, restriction);
			}
			if (xcjfowgj.IsBitSet(flags, 1))
			{
				restriction.iyfcxslh = reader.btvukvay();
			}
			if (xcjfowgj.IsBitSet(flags, 2))
			{
				restriction.iyfcxsli = reader.btvukvbd();
			}
			return restriction;
		}

		private xcjfowej ReadCountRestriction(xcjfowjq reader)
		{
			xcjfoweq restriction = new xcjfoweq();
			int flags = (int)reader.btvukvas(6);
			if (xcjfowgj.IsBitSet(flags, 0))
			{
				this.ReadRestrictionBase(reader, restriction);
			}
			if (xcjfowgj.IsBitSet(flags, 1))
			{
				restriction.ubttrvkn = new int?((int)reader.btvukvbc());
			}
			if (xcjfowgj.IsBitSet(flags, 2))
			{
				// Bit 2 fills ubttrvkp and bit 3 fills ubttrvko. This ordering must match how the
				// data was written.
				restriction.ubttrvkp = new int?((int)reader.btvukvbc());
			}
			if (xcjfowgj.IsBitSet(flags, 3))
			{
				restriction.ubttrvko = new int?((int)reader.btvukvbc());
			}
			if (xcjfowgj.IsBitSet(flags, 4))
			{
				// The value is taken as ticks of 100 ns each. For example, 600000000 ticks gives a
				// TimeSpan of 60 seconds.
				restriction.ubttrvkq = new TimeSpan?(TimeSpan.FromTicks(reader.btvukvaw()));
			}
			if (xcjfowgj.IsBitSet(flags, 5))
			{
				restriction.ubttrvkr = reader.btvukvay();
			}
			return restriction;
		}

		private xcjfowej ReadFlagRestriction(xcjfowjq reader)
		{
			xcjfower restriction = new xcjfower();
			int flags = (int)reader.btvukvas(3);
			if (xcjfowgj.IsBitSet(flags, 0))
			{
				this.ReadRestrictionBase(reader, restriction);
			}
			if (xcjfowgj.IsBitSet(flags, 1))
			{
				// A single bool selects one of two fixed strings for tnfxpnjx.
				restriction.tnfxpnjx = (reader.btvukvar() ? xcjfowkc.mpsvpjxl("", 58618) : xcjfowkc.mpsvpjxl("", 58249));
			}
			if (xcjfowgj.IsBitSet(flags, 2))
			{
				restriction.tnfxpnjz = new bool?(reader.btvukvar());
			}
			return restriction;
		}

		private xcjfowej ReadFlagRestrictionWithText(xcjfowjq reader)
		{
			xcjfower restriction = new xcjfower();
			int flags = (int)reader.btvukvas(4);
			if (xcjfowgj.IsBitSet(flags, 0))
			{
				this.ReadRestrictionBase(reader, restriction);
			}
			if (xcjfowgj.IsBitSet(flags, 1))
			{
				restriction.tnfxpnjx = (reader.btvukvar() ? xcjfowkc.mpsvpjxl("", 63580) : xcjfowkc.mpsvpjxl("", 58477));
			}
			if (xcjfowgj.IsBitSet(flags, 2))
			{
				restriction.tnfxpnjz = new bool?(reader.btvukvar());
			}
			if (xcjfowgj.IsBitSet(flags, 3))
			{
				restriction.tnfxpnjy = reader.btvukvay();
			}
			return restriction;
		}

		private xcjfowej ReadCustomRestriction(xcjfowjq reader)
		{
			string typeName = reader.btvukvay();
			// An empty type name fails with code 10 before the resolver is consulted.
			if (typeName.Length == 0)
			{
				throw new xcjfowao(10);
			}
			xcjfowej restriction = this.resolver.ychnlwqx(typeName);
			if (restriction == null)
			{
				throw new xcjfowao(string.Format(xcjfowkc.mpsvpjxl("", 60383), typeName));
			}
			// Only xcjfowca restrictions have a payload: an int length, then that many bytes
			// handed to yebbmqfn through a BinaryReader. A length of 0 or less means no payload
			// bytes.
			xcjfowca configurable = restriction as xcjfowca;
			if (configurable != null)
			{
				int length = reader.btvukvav();
				if (length > 0)
				{
					reader.btvukvaq();
					using (BinaryReader binaryReader = new BinaryReader(new MemoryStream(reader.btvukvau(length))))
					{
						configurable.yebbmqfn(binaryReader);
					}
				}
			}
			return restriction;
		}

		private void ReadRestrictionBase(xcjfowjq reader, xcjfowej restriction)
		{
			int flags = (int)reader.btvukvas(3);
			if (xcjfowgj.IsBitSet(flags, 0))
			{
				restriction.ihrwrjwr = reader.btvukvay();
			}
			if (xcjfowgj.IsBitSet(flags, 1))
			{
				// The bool is read and discarded only to keep the reader aligned with the fields
				// that follow.
				reader.btvukvar();
			}
			if (xcjfowgj.IsBitSet(flags, 2))
			{
				restriction.hfybfusl = new DateTime?(reader.btvukvba());
			}
		}

		private void ReadVerifier(xcjfowgf entry, xcjfowjq reader)
		{
			string name = reader.btvukvay();
			xcjfowcs current = this.gsifxnay;
			// The existing verifier is reused only when its rhggktdm equals the name in the key.
			// Otherwise the resolver is asked, and if there is no match the parse fails with
			// NotSupportedException.
			if (current != null && current.rhggktdm != name)
			{
				current = null;
			}
			if (current == null)
			{
				current = this.ResolveVerifier(name);
			}
			if (current == null)
			{
				throw new NotSupportedException(string.Format(xcjfowkc.mpsvpjxl("", 59635), name));
			}
			xcjfowgj.LoadVerifierData(current, reader);
			// The verifier is stored only after its data has loaded, so a failing load leaves the
			// previous verifier in place.
			this.verifier = current;
		}

		private static void LoadVerifierData(xcjfowcs verifier, xcjfowjq reader)
		{
			// Verifiers that are not xcjfowca consume no further bytes. An empty data block leaves
			// a configurable verifier untouched.
			xcjfowca configurable = verifier as xcjfowca;
			if (configurable != null)
			{
				reader.btvukvaq();
				byte[] data = reader.btvukvbd();
				if (data.Length != 0)
				{
					using (BinaryReader binaryReader = new BinaryReader(new MemoryStream(data)))
					{
						configurable.yebbmqfn(binaryReader);
					}
				}
			}
		}

		private xcjfowcs ResolveVerifier(string name)
		{
			// With no resolver, any verifier name other than the current verifier's fails in
			// ReadVerifier.
			if (this.resolver == null)
			{
				return null;
			}
			return this.resolver.uhmtinap(name);
		}

		private int ReadSignature(xcjfowgf entry, xcjfowjq reader)
		{
			// The position is recorded after btvukvaq and before the signature bytes are read, and
			// that position is where the signed range ends.
			reader.btvukvaq();
			int position = (int)reader.yggovjte.Position;
			this.signature = reader.btvukvbd();
			return position;
		}

		private static bool IsBitSet(int flags, int bit)
		{
			// Because shift binds tighter than &, this tests one bit. For example, flags 5 (binary
			// 101) has bits 0 and 2 set and bit 1 clear.
			return (flags & 1 << bit) != 0;
		}

		private xcjfowcq resolver;
		/// <summary>
		/// This is set either by the constructor or by detection on the first parse, and is reused
		/// by every later parse.
		/// </summary>
		private xcjfowbj keyEncoding;
		private xcjfowcs verifier;
		private List<xcjfowbz> entries;
		private byte[] signedData;
		private byte[] signature;
		private int prefixLength;
	}
}
