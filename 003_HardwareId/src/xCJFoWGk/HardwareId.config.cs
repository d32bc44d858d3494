/*
 * Turns a list of entry objects into tagged binary records through the xcjfowjr writer, then
 * appends a trailer and, if one is set, a prefix. rhshoscr walks the entries. Each entry becomes
 * either one compact record (code 9), when CanUseCompactForm allows it, or a run of full records
 * with one record per non-empty section. Each record starts with a record code and a flag field
 * whose bits say which optional values follow, and ToFlags builds every flag field with the first
 * boolean as bit 0. Set the trailer, prefix and identity properties before calling rhshoscr, which
 * stores its results on the instance.
 */
using System;
using System.Collections.Generic;
using System.Text;
using xCJFoWGk;

namespace xCJFoWGk
{
	internal sealed class xcjfowgk
	{
		/// <summary>
		/// Holds the stream contents up to and including the end marker, but without the trailer or
		/// prefix; set only by a non-empty call to rhshoscr.
		/// </summary>
		private byte[] payload;

		/// <summary>
		/// Holds the final output of rhshoscr: prefix (when non-empty), then payload, then trailer.
		/// </summary>
		private byte[] encoded;

		private byte[] trailer;

		private byte[] prefix;

		/// <summary>
		/// Written as a code 13 record by WriteIdentity when non-null; CanUseCompactForm also
		/// requires it to be an xcjfowaz.
		/// </summary>
		private xcjfowcs identity;

		public byte[] yyfilsbk => payload;

		public byte[] yyfilsbl => encoded;

		public byte[] yyfilsbm
		{
			get
			{
				return trailer;
			}
			set
			{
				trailer = value;
			}
		}

		public byte[] yyfilsbn
		{
			get
			{
				return prefix;
			}
			set
			{
				prefix = value;
			}
		}

		public xcjfowcs yyfilsbo
		{
			get
			{
				return identity;
			}
			set
			{
				identity = value;
			}
		}

		/// <summary>
		/// The trailer and identity start as null; GetTrailer turns a null trailer into an empty
		/// array, and an empty prefix means no prefix is added.
		/// </summary>
		public xcjfowgk()
		{
			payload = new byte[0];
			encoded = new byte[0];
			yyfilsbn = new byte[0];
		}

		internal void rhshoscr(IList<xcjfowbz> entries)
		{
			byte[] trailerBytes = default(byte[]);
			// An empty list returns at once, so payload and encoded keep their earlier values
			// (empty arrays on a new instance).
			if (entries.Count <= 0)
			{
				return;
			}
			System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
			using (xcjfowjr writer = new xcjfowjr(memoryStream))
			{
				bool flag = false;
				using (IEnumerator<xcjfowbz> enumerator = entries.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						xcjfowbz entry = enumerator.Current;
						// WriteEntry returns true only for a compact entry, and the loop then
						// stops, so entries after the first compact one are not written.
						flag = WriteEntry(writer, entry);
						if (flag)
						{
							break;
						}
					}
				}
				// The end marker (code 0) is written only when no entry was compact; a compact
				// record takes its place at the end of the stream.
				if (!flag)
				{
					writer.qipryxox(0L, 4);
				}
				// Payload is read right after this call and before the trailer goes in, so it
				// covers the records and the end marker but not the trailer.
				writer.qipryxov();
				payload = memoryStream.ToArray();
				trailerBytes = GetTrailer();
				writer.qipryxpf(trailerBytes);
			}
			// Read after the writer's using block ends; MemoryStream.ToArray still returns the
			// contents after the stream is closed.
			byte[] array = memoryStream.ToArray();
			if (yyfilsbn.Length != 0)
			{
				// Builds a buffer of prefix plus data. Example: a 4-byte prefix and 20 data bytes
				// give 24 bytes, with the data starting at offset 4.
				byte[] array2 = new byte[yyfilsbn.Length + array.Length];
				Array.Copy(yyfilsbn, array2, yyfilsbn.Length);
				Array.Copy(array, 0, array2, yyfilsbn.Length, array.Length);
				// Passes the combined buffer, the prefix, and the offset and length of the data
				// part to the helper before the result is stored.
				xcjfowhb.ujfhqgrx(array2, yyfilsbn, yyfilsbn.Length, array.Length);
				array = array2;
			}
			encoded = array;
		}

		/// <summary>
		/// Allows the compact form only when the entry has none of the fields that the compact
		/// record cannot carry. The entry may have at most one element, which must be an xcjfoweq
		/// with only its count value set. Its number string, if present, must parse as an int, and
		/// its date year must lie in 2000 to 2127. The identity must also be an xcjfowaz.
		/// </summary>
		private bool CanUseCompactForm(xcjfowbz entry)
		{
			if (entry.ymbvjnta.HasValue)
			{
				return false;
			}
			if (entry.ymbvjntc.HasValue)
			{
				return false;
			}
			if (entry.ymbvjntd != null)
			{
				return false;
			}
			if (entry.ymbvjntf != null && entry.ymbvjntf.Count > 0)
			{
				return false;
			}
			if (entry.ymbvjntg != null && entry.ymbvjntg.Count > 0)
			{
				return false;
			}
			if (entry.ymbvjnti != null && entry.ymbvjnti.Count > 0)
			{
				return false;
			}
			if (entry.ymbvjnth != null && entry.ymbvjnth.Count > 0)
			{
				return false;
			}
			if (entry.ymbvjntj != null)
			{
				if (entry.ymbvjntj.Count > 1)
				{
					return false;
				}
				if (entry.ymbvjntj.Count == 1)
				{
					using (IEnumerator<xcjfowej> enumerator = entry.ymbvjntj.GetEnumerator())
					{
						while (enumerator.MoveNext())
						{
							xcjfowej current = enumerator.Current;
							// Any other element type rules out the compact form, since
							// WriteCompact reads only xcjfoweq elements.
							if (!(current is xcjfoweq limit))
							{
								return false;
							}
							if (!limit.ubttrvkp.HasValue && !limit.ubttrvko.HasValue && !limit.hfybfusl.HasValue && !limit.ubttrvkq.HasValue)
							{
								continue;
							}
							return false;
						}
					}
				}
			}
			string number = entry.ymbvjnsx;
			if (number != null)
			{
				int result = 0;
				// Checked here so that WriteCompact can parse the same string and rely on success;
				// for example "42" passes and "4a" does not.
				if (!int.TryParse(number, out result))
				{
					return false;
				}
			}
			if (entry.ymbvjntb.HasValue)
			{
				DateTime date = entry.ymbvjntb.Value;
				// The range holds 128 years. For example, a date in 1999 or 2128 forces the full
				// form.
				if (date.Year < 2000 || date.Year > 2127)
				{
					return false;
				}
			}
			return yyfilsbo is xcjfowaz;
		}

		private byte[] GetTrailer()
		{
			return yyfilsbm ?? new byte[0];
		}

		private bool WriteEntry(xcjfowjr writer, xcjfowbz entry)
		{
			bool compact = CanUseCompactForm(entry);
			if (compact)
			{
				WriteCompact(writer, entry);
				return compact;
			}
			WriteFull(writer, entry);
			return compact;
		}

		/// <summary>
		/// Writes code 9 and then a four-bit flag field: bit 0 is the parsed number, bit 1 the
		/// date, bit 2 the element count, bit 3 the non-empty string. Example: number "42", no
		/// date, count 3 and no string give flags 1 | 4 = 5, followed by 42 and 3.
		/// </summary>
		private void WriteCompact(xcjfowjr writer, xcjfowbz entry)
		{
			writer.qipryxox(9L, 4);
			int a = 0;
			bool flag = entry.ymbvjnsx != null && int.TryParse(entry.ymbvjnsx, out a);
			int count = 0;
			bool hasCount = false;
			if (entry.ymbvjntj != null && entry.ymbvjntj.Count > 0)
			{
				using (IEnumerator<xcjfowej> enumerator = entry.ymbvjntj.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						// Uses the first xcjfoweq element and stops; CanUseCompactForm has already
						// ensured there is at most one such element.
						if (!(enumerator.Current is xcjfoweq limit))
						{
							continue;
						}
						if (limit.ubttrvkn.HasValue)
						{
							hasCount = true;
							count = limit.ubttrvkn.Value;
						}
						break;
					}
				}
			}
			bool[] obj = new bool[4] { flag, false, false, false };
			obj[1] = entry.ymbvjntb.HasValue;
			obj[2] = hasCount;
			obj[3] = !string.IsNullOrEmpty(entry.ymbvjnsy);
			int flags = ToFlags(obj);
			writer.qipryxox(flags, 4);
			if ((flags & 1) != 0)
			{
				writer.qipryxpe((uint)a);
			}
			if ((flags & 2) != 0)
			{
				// This date goes through qipryxpg, unlike the header dates that use qipryxph, so a
				// reader must treat the compact date in its own way.
				writer.qipryxpg(entry.ymbvjntb.Value);
			}
			if ((flags & 4) != 0)
			{
				writer.qipryxpe((uint)count);
			}
			if ((flags & 8) != 0)
			{
				writer.qipryxpd(entry.ymbvjnsy);
			}
		}

		/// <summary>
		/// Writes sections in a fixed order: header (1 or 14), contact (3 or 10), details (4),
		/// parsed entries (12), tags (5), texts (6), attachments (7), elements (8) and identity
		/// (13). Each writer skips its section when there is nothing to emit.
		/// </summary>
		private void WriteFull(xcjfowjr writer, xcjfowbz entry)
		{
			if (HasExtendedHeader(entry))
			{
				WriteExtendedHeader(writer, entry);
			}
			else
			{
				WriteHeader(writer, entry);
			}
			WriteContact(writer, entry);
			WriteDetails(writer, entry);
			WriteParsedEntries(writer, entry);
			WriteTags(writer, entry);
			WriteTexts(writer, entry);
			WriteAttachments(writer, entry);
			WriteElements(writer, entry);
			WriteIdentity(writer, entry);
		}

		/// <summary>
		/// Either the ymbvjntc date or the ymbvjnsz number needs the six-flag header (code 14),
		/// because the plain header has no bits for them.
		/// </summary>
		private bool HasExtendedHeader(xcjfowbz entry)
		{
			if (entry.ymbvjntc.HasValue)
			{
				return true;
			}
			if (entry.ymbvjnsz.HasValue)
			{
				return true;
			}
			return false;
		}

		private void WriteIdentity(xcjfowjr writer, xcjfowbz entry)
		{
			xcjfowcs current = yyfilsbo;
			if (current == null)
			{
				return;
			}
			writer.qipryxox(13L, 4);
			writer.qipryxpd(current.rhggktdm);
			xcjfowca serializable = current as xcjfowca;
			// An identity that is not an xcjfowca is recorded only by its string.
			if (serializable == null)
			{
				return;
			}
			using (System.IO.MemoryStream output = new System.IO.MemoryStream())
			{
				using (System.IO.BinaryWriter output2 = new System.IO.BinaryWriter(output))
				{
					// The BinaryWriter is disposed before ToArray is read, so its buffered bytes
					// have reached the memory stream.
					serializable.yebbmqfo(output2);
				}
				writer.qipryxov();
				writer.qipryxpf(output.ToArray());
			}
		}

		private void WriteElements(xcjfowjr writer, xcjfowbz entry)
		{
			if (entry.ymbvjntj == null)
			{
				return;
			}
			using (IEnumerator<xcjfowej> enumerator = entry.ymbvjntj.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					xcjfowej element = enumerator.Current;
					WriteElement(writer, element);
				}
			}
		}

		/// <summary>
		/// Each typed element writes code 8, a three-wide subtype (4, 3, 2, 5 or 6, and 1) and then
		/// its flag field. A typed element whose flags are all zero writes nothing. The type checks
		/// run in this order, so an element that matches more than one pattern takes the first
		/// branch. Elements of any other type always write subtype 7 with their string and
		/// serialized bytes.
		/// </summary>
		private void WriteElement(xcjfowjr writer, xcjfowej element)
		{
			int num;
			if (element is xcjfoweq limit)
			{
				// Six flags: bit 0 base fields, then the values ubttrvkn, ubttrvkp, ubttrvko, the
				// ubttrvkq date written as ticks, and the ubttrvkr string.
				num = ToFlags(HasBaseFields(limit), limit.ubttrvkn.HasValue, limit.ubttrvkp.HasValue, limit.ubttrvko.HasValue, limit.ubttrvkq.HasValue, !string.IsNullOrEmpty(limit.ubttrvkr));
				if (num != 0)
				{
					writer.qipryxox(8L, 4);
					writer.qipryxox(4L, 3);
					writer.qipryxox(num, 6);
					if ((num & 1) != 0)
					{
						WriteBaseFields(writer, limit);
					}
					if ((num & 2) != 0)
					{
						writer.qipryxpe((uint)limit.ubttrvkn.Value);
					}
					if ((num & 4) != 0)
					{
						writer.qipryxpe((uint)limit.ubttrvkp.Value);
					}
					if ((num & 8) != 0)
					{
						writer.qipryxpe((uint)limit.ubttrvko.Value);
					}
					if ((num & 0x10) != 0)
					{
						writer.qipryxpc(limit.ubttrvkq.Value.Ticks);
					}
					if ((num & 0x20) != 0)
					{
						writer.qipryxpd(limit.ubttrvkr);
					}
				}
			}
			else if (element is xcjfowep binaryElement)
			{
				// Bit 2 is set when the xcjfowhb.ujfhqgrz test on the bytes returns false.
				num = ToFlags(HasBaseFields(binaryElement), !string.IsNullOrEmpty(binaryElement.iyfcxslh), !xcjfowhb.ujfhqgrz(binaryElement.iyfcxsli));
				if (num != 0)
				{
					writer.qipryxox(8L, 4);
					writer.qipryxox(3L, 3);
					writer.qipryxox(num, 3);
					if ((num & 1) != 0)
					{
						WriteBaseFields(writer, binaryElement);
					}
					if ((num & 2) != 0)
					{
						writer.qipryxpd(binaryElement.iyfcxslh);
					}
					if ((num & 4) != 0)
					{
						writer.qipryxpf(binaryElement.iyfcxsli);
					}
				}
			}
			else if (element is xcjfoweo textPair)
			{
				num = ToFlags(HasBaseFields(textPair), !string.IsNullOrEmpty(textPair.bpejvktn), !string.IsNullOrEmpty(textPair.bpejvkto));
				if (num != 0)
				{
					writer.qipryxox(8L, 4);
					writer.qipryxox(2L, 3);
					writer.qipryxox(num, 3);
					if ((num & 1) != 0)
					{
						WriteBaseFields(writer, textPair);
					}
					if ((num & 2) != 0)
					{
						writer.qipryxpd(textPair.bpejvktn);
					}
					if ((num & 4) != 0)
					{
						writer.qipryxpd(textPair.bpejvkto);
					}
				}
			}
			else if (element is xcjfower flagElement)
			{
				bool hasText = !string.IsNullOrEmpty(flagElement.tnfxpnjy);
				string a = flagElement.tnfxpnjx;
				bool[] obj = new bool[4]
				{
					HasBaseFields(flagElement),
					!string.IsNullOrEmpty(a),
					false,
					false
				};
				obj[2] = flagElement.tnfxpnjz.HasValue;
				obj[3] = hasText;
				num = ToFlags(obj);
				if (num != 0)
				{
					writer.qipryxox(8L, 4);
					// The subtype and flag width depend on the text. With text the subtype is 6
					// and the width is 4, so bit 3 fits. Without text the subtype is 5 and the
					// width is 3.
					writer.qipryxox(hasText ? 6 : 5, 3);
					writer.qipryxox(num, hasText ? 4 : 3);
					if ((num & 1) != 0)
					{
						WriteBaseFields(writer, flagElement);
					}
					if ((num & 2) != 0)
					{
						// The flag is set for any non-empty string, but only a case-insensitive
						// "True" writes true. For example, "true" writes true and "yes" writes
						// false.
						writer.qipryxow(string.Equals("True", a, StringComparison.OrdinalIgnoreCase));
					}
					if ((num & 4) != 0)
					{
						writer.qipryxow(flagElement.tnfxpnjz.Value);
					}
					if ((num & 8) != 0)
					{
						writer.qipryxpd(flagElement.tnfxpnjy);
					}
				}
			}
			else if (element is xcjfowem namedPair)
			{
				num = ToFlags(HasBaseFields(namedPair), !string.IsNullOrEmpty(namedPair.jpsndyje), !string.IsNullOrEmpty(namedPair.jpsndyjf));
				if (num != 0)
				{
					writer.qipryxox(8L, 4);
					writer.qipryxox(1L, 3);
					writer.qipryxox(num, 3);
					if ((num & 1) != 0)
					{
						WriteBaseFields(writer, namedPair);
					}
					if ((num & 2) != 0)
					{
						writer.qipryxpd(namedPair.jpsndyje);
					}
					if ((num & 4) != 0)
					{
						writer.qipryxpd(namedPair.jpsndyjf);
					}
				}
			}
			else
			{
				writer.qipryxox(8L, 4);
				writer.qipryxox(7L, 3);
				writer.qipryxpd(element.ubttrvks);
				if (element is xcjfowca serializable)
				{
					using (System.IO.MemoryStream output = new System.IO.MemoryStream())
					{
						using (System.IO.BinaryWriter output2 = new System.IO.BinaryWriter(output))
						{
							serializable.yebbmqfo(output2);
						}
						byte[] array = output.ToArray();
						// The length is always written, and the bytes follow only when it is
						// non-zero, so an empty serialization costs only the length.
						writer.qipryxpb(array.Length);
						if (array.Length != 0)
						{
							writer.qipryxov();
							writer.qipryxoz(array);
						}
					}
				}
			}
		}

		/// <summary>
		/// Writes one code 7 record per attachment, with five flags. The ubttrvks string is always
		/// written, and each optional value follows in bit order. The byte-array flags need
		/// non-null, non-empty arrays.
		/// </summary>
		private static void WriteAttachments(xcjfowjr writer, xcjfowbz entry)
		{
			if (entry.ymbvjnth == null)
			{
				return;
			}
			using (IEnumerator<xcjfowbr> enumerator = entry.ymbvjnth.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					xcjfowbr attachment = enumerator.Current;
					bool[] obj = new bool[5]
					{
						!string.IsNullOrEmpty(attachment.ihrwrjwr),
						attachment.hfybfusl.HasValue,
						!string.IsNullOrEmpty(attachment.byrfmcig),
						false,
						false
					};
					obj[3] = attachment.byrfmcij != null && attachment.byrfmcij.Length != 0;
					obj[4] = attachment.byrfmcii != null && attachment.byrfmcii.Length != 0;
					int flags = ToFlags(obj);
					writer.qipryxox(7L, 4);
					writer.qipryxox(flags, 5);
					writer.qipryxpd(attachment.ubttrvks);
					if ((flags & 1) != 0)
					{
						writer.qipryxpd(attachment.ihrwrjwr);
					}
					if ((flags & 2) != 0)
					{
						writer.qipryxph(attachment.hfybfusl.Value);
					}
					if ((flags & 4) != 0)
					{
						writer.qipryxpd(attachment.byrfmcig);
					}
					if ((flags & 8) != 0)
					{
						writer.qipryxpf(attachment.byrfmcij);
					}
					if ((flags & 0x10) != 0)
					{
						writer.qipryxpf(attachment.byrfmcii);
					}
				}
			}
		}

		/// <summary>
		/// Writes one code 6 record per text, with two flags for the optional strings. The UTF-8
		/// bytes of ihrwrjwt are always written, so that value must not be null, or
		/// Encoding.UTF8.GetBytes throws.
		/// </summary>
		private static void WriteTexts(xcjfowjr writer, xcjfowbz entry)
		{
			if (entry.ymbvjnti == null)
			{
				return;
			}
			using (IEnumerator<xcjfowbs> enumerator = entry.ymbvjnti.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					xcjfowbs text = enumerator.Current;
					int flags = ToFlags(!string.IsNullOrEmpty(text.ihrwrjwr), !string.IsNullOrEmpty(text.ubttrvks));
					writer.qipryxox(6L, 4);
					writer.qipryxox(flags, 2);
					if ((flags & 1) != 0)
					{
						writer.qipryxpd(text.ihrwrjwr);
					}
					if ((flags & 2) != 0)
					{
						writer.qipryxpd(text.ubttrvks);
					}
					writer.qipryxpf(Encoding.UTF8.GetBytes(text.ihrwrjwt));
				}
			}
		}

		/// <summary>
		/// Writes one code 5 record holding the string for each tag; an empty list writes nothing.
		/// </summary>
		private static void WriteTags(xcjfowjr writer, xcjfowbz entry)
		{
			if (entry.ymbvjntg == null)
			{
				return;
			}
			using (IEnumerator<string> enumerator = entry.ymbvjntg.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					string tag = enumerator.Current;
					writer.qipryxox(5L, 4);
					writer.qipryxpd(tag);
				}
			}
		}

		private static void WriteParsedEntries(xcjfowjr writer, xcjfowbz entry)
		{
			if (entry.ymbvjntf == null)
			{
				return;
			}
			using (IEnumerator<string> enumerator = entry.ymbvjntf.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					// Each string is parsed by xcjfowgl.mqunxqsr. The pkrlxqgu part is always
					// written, and the other three parts are flagged and written only when
					// non-empty.
					xcjfowgl parsed = xcjfowgl.mqunxqsr(enumerator.Current);
					int flags = ToFlags(!string.IsNullOrEmpty(parsed.pkrlxqgw), !string.IsNullOrEmpty(parsed.pkrlxqgv), !string.IsNullOrEmpty(parsed.pkrlxqgx));
					writer.qipryxox(12L, 4);
					writer.qipryxox(flags, 3);
					writer.qipryxpd(parsed.pkrlxqgu);
					if ((flags & 1) != 0)
					{
						writer.qipryxpd(parsed.pkrlxqgw);
					}
					if ((flags & 2) != 0)
					{
						writer.qipryxpd(parsed.pkrlxqgv);
					}
					if ((flags & 4) != 0)
					{
						writer.qipryxpd(parsed.pkrlxqgx);
					}
				}
			}
		}

		/// <summary>
		/// Writes one code 4 record with six flags, one per non-empty detail string in field order;
		/// when all six are empty the record is left out.
		/// </summary>
		private static void WriteDetails(xcjfowjr writer, xcjfowbz entry)
		{
			if (entry.ymbvjnte == null)
			{
				return;
			}
			xcjfowdn details = entry.ymbvjnte;
			int flags = ToFlags(!string.IsNullOrEmpty(details.bwrorhgb), !string.IsNullOrEmpty(details.bwrorhgc), !string.IsNullOrEmpty(details.bwrorhgd), !string.IsNullOrEmpty(details.bwrorhge), !string.IsNullOrEmpty(details.bwrorhgf), !string.IsNullOrEmpty(details.bwrorhgg));
			if (flags == 0)
			{
				return;
			}
			writer.qipryxox(4L, 4);
			writer.qipryxox(flags, 6);
			if ((flags & 1) != 0)
			{
				writer.qipryxpd(details.bwrorhgb);
			}
			if ((flags & 2) != 0)
			{
				writer.qipryxpd(details.bwrorhgc);
			}
			if ((flags & 4) != 0)
			{
				writer.qipryxpd(details.bwrorhgd);
			}
			if ((flags & 8) != 0)
			{
				writer.qipryxpd(details.bwrorhge);
			}
			if ((flags & 0x10) != 0)
			{
				writer.qipryxpd(details.bwrorhgf);
			}
			if ((flags & 0x20) != 0)
			{
				writer.qipryxpd(details.bwrorhgg);
			}
		}

		private static void WriteContact(xcjfowjr writer, xcjfowbz entry)
		{
			if (entry.ymbvjntd == null)
			{
				return;
			}
			xcjfowcv contact = entry.ymbvjntd;
			// The full contact form (code 10) is used only when egxrlrpt or the egxrlrpw bytes are
			// present. It keeps the short form's four strings in the same bit positions and adds
			// bits 4 and 5.
			if (HasExtendedContact(contact))
			{
				WriteContactFull(writer, contact);
			}
			else
			{
				WriteContactShort(writer, contact);
			}
		}

		private static void WriteHeader(xcjfowjr writer, xcjfowbz entry)
		{
			int flags = ToFlags(!string.IsNullOrEmpty(entry.ymbvjnsx), entry.ymbvjnta.HasValue, entry.ymbvjntb.HasValue, !string.IsNullOrEmpty(entry.ymbvjnsy));
			if (flags == 0)
			{
				return;
			}
			writer.qipryxox(1L, 4);
			writer.qipryxox(flags, 4);
			if ((flags & 1) != 0)
			{
				writer.qipryxpd(entry.ymbvjnsx);
			}
			if ((flags & 2) != 0)
			{
				writer.qipryxph(entry.ymbvjnta.Value);
			}
			if ((flags & 4) != 0)
			{
				writer.qipryxph(entry.ymbvjntb.Value);
			}
			if ((flags & 8) != 0)
			{
				writer.qipryxpd(entry.ymbvjnsy);
			}
		}

		private static void WriteExtendedHeader(xcjfowjr writer, xcjfowbz entry)
		{
			// Same first four bits as WriteHeader, plus bit 4 for the ymbvjntc date and bit 5 for
			// the ymbvjnsz number. The flag field is written with width 8, although only six bits
			// can be set.
			int flags = ToFlags(!string.IsNullOrEmpty(entry.ymbvjnsx), entry.ymbvjnta.HasValue, entry.ymbvjntb.HasValue, !string.IsNullOrEmpty(entry.ymbvjnsy), entry.ymbvjntc.HasValue, entry.ymbvjnsz.HasValue);
			if (flags == 0)
			{
				return;
			}
			writer.qipryxox(14L, 4);
			writer.qipryxox(flags, 8);
			if ((flags & 1) != 0)
			{
				writer.qipryxpd(entry.ymbvjnsx);
			}
			if ((flags & 2) != 0)
			{
				writer.qipryxph(entry.ymbvjnta.Value);
			}
			if ((flags & 4) != 0)
			{
				writer.qipryxph(entry.ymbvjntb.Value);
			}
			if ((flags & 8) != 0)
			{
				writer.qipryxpd(entry.ymbvjnsy);
			}
			if ((flags & 0x10) != 0)
			{
				writer.qipryxph(entry.ymbvjntc.Value);
			}
			if ((flags & 0x20) != 0)
			{
				writer.qipryxpb(entry.ymbvjnsz.Value);
			}
		}

		private static bool HasExtendedContact(xcjfowcv contact)
		{
			if (string.IsNullOrEmpty(contact.egxrlrpt))
			{
				return contact.egxrlrpw != null && contact.egxrlrpw.Length != 0;
			}
			return true;
		}

		private static void WriteContactShort(xcjfowjr writer, xcjfowcv contact)
		{
			// Four flags cover the strings egxrlrpr, egxrlrpu, egxrlrpv and egxrlrps in that bit
			// order; with all four empty nothing is written.
			int flags = ToFlags(!string.IsNullOrEmpty(contact.egxrlrpr), !string.IsNullOrEmpty(contact.egxrlrpu), !string.IsNullOrEmpty(contact.egxrlrpv), !string.IsNullOrEmpty(contact.egxrlrps));
			if (flags == 0)
			{
				return;
			}
			writer.qipryxox(3L, 4);
			writer.qipryxox(flags, 4);
			if ((flags & 1) != 0)
			{
				writer.qipryxpd(contact.egxrlrpr);
			}
			if ((flags & 2) != 0)
			{
				writer.qipryxpd(contact.egxrlrpu);
			}
			if ((flags & 4) != 0)
			{
				writer.qipryxpd(contact.egxrlrpv);
			}
			if ((flags & 8) != 0)
			{
				writer.qipryxpd(contact.egxrlrps);
			}
		}

		private static void WriteContactFull(xcjfowjr writer, xcjfowcv contact)
		{
			int flags = ToFlags(!string.IsNullOrEmpty(contact.egxrlrpr), !string.IsNullOrEmpty(contact.egxrlrpu), !string.IsNullOrEmpty(contact.egxrlrpv), !string.IsNullOrEmpty(contact.egxrlrps), !string.IsNullOrEmpty(contact.egxrlrpt), contact.egxrlrpw != null && contact.egxrlrpw.Length != 0);
			if (flags == 0)
			{
				return;
			}
			writer.qipryxox(10L, 4);
			writer.qipryxox(flags, 6);
			if ((flags & 1) != 0)
			{
				writer.qipryxpd(contact.egxrlrpr);
			}
			if ((flags & 2) != 0)
			{
				writer.qipryxpd(contact.egxrlrpu);
			}
			if ((flags & 4) != 0)
			{
				writer.qipryxpd(contact.egxrlrpv);
			}
			if ((flags & 8) != 0)
			{
				writer.qipryxpd(contact.egxrlrps);
			}
			if ((flags & 0x10) != 0)
			{
				writer.qipryxpd(contact.egxrlrpt);
			}
			if ((flags & 0x20) != 0)
			{
				writer.qipryxpf(contact.egxrlrpw);
			}
		}

		/// <summary>
		/// True when the element has a non-empty ihrwrjwr string or an hfybfusl value; this sets
		/// bit 0 of the element's flags, which makes WriteBaseFields run.
		/// </summary>
		private bool HasBaseFields(xcjfowej element)
		{
			if (string.IsNullOrEmpty(element.ihrwrjwr))
			{
				return element.hfybfusl.HasValue;
			}
			return true;
		}

		private void WriteBaseFields(xcjfowjr writer, xcjfowej element)
		{
			// Packs three flags but keeps the middle one false, so only bits 0 and 2 (values 1 and
			// 4) can appear. For example, both present give 5.
			int flags = ToFlags(!string.IsNullOrEmpty(element.ihrwrjwr), false, element.hfybfusl.HasValue);
			writer.qipryxox(flags, 3);
			if ((flags & 1) != 0)
			{
				writer.qipryxpd(element.ihrwrjwr);
			}
			if ((flags & 4) != 0)
			{
				writer.qipryxph(element.hfybfusl.Value);
			}
		}

		/// <summary>
		/// Puts values[i] at bit i by walking from the last value down and shifting left. Example:
		/// (true, false, true) gives 1, then 2, then 5. An empty array gives 0.
		/// </summary>
		private static int ToFlags(params bool[] values)
		{
			int num = 0;
			for (int num2 = values.Length - 1; num2 >= 0; num2--)
			{
				num <<= 1;
				num |= (values[num2] ? 1 : 0);
			}
			return num;
		}

		/// <summary>
		/// Returns a fixed constant picked by a switch on the argument minus a fixed offset. Cases
		/// 0 to 3 and 6 each have their own expression, and every other value, including 4 and 5,
		/// takes the default.
		/// </summary>
		internal static int rhshosdp(int gsqdxuut)
		{
			switch (gsqdxuut - ((unchecked((-1369482168 - -516835320 >> 4) + -253994117) ^ -307282081) >> 5))
			{
			case 0:
				return unchecked(-(-347541889 - 334452596 + 681994506));
			case 1:
				return unchecked(-~(-(-482124288 + 530456163) + 48331820));
			case 2:
				return ~3327 >> 6;
			case 3:
				return -662544065 ^ -662544075;
			case 6:
				return ~(unchecked(7741755 - 680651576) ^ 672909760);
			default:
				return unchecked(~(585712977 ^ -20874088) + -601343543);
			}
		}
	}
}
