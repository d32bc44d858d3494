/*
 * Serializes a list of license records into a tagged binary stream through a qqdebwem writer, and
 * keeps the bytes both before and after a trailer is appended. bofwchho drives the whole process.
 * It writes licenses in order, each either as one compact record (tag 9) or as a sequence of
 * tagged sections, ends the list with tag 0 unless a compact record closed it, then appends the
 * trailer. Each section writes a tag with width argument 4, then a flag word built by ToFlags
 * whose width argument matches its number of flags, then only the fields whose flag bit is set.
 * The trailer, header and nxqqbxgk properties are read during bofwchho, so they must be set before
 * it runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Holds the serialized results and the inputs that shape them; the results change only when
/// bofwchho runs on a non-empty list.
/// </summary>
internal sealed class qqdebwco
{
	/// <summary>
	/// Stream contents captured just before the trailer is written, so it excludes both the trailer
	/// and the header.
	/// </summary>
	private byte[] unsignedData;

	/// <summary>
	/// Final output: the optional header, then the stream including the trailer.
	/// </summary>
	private byte[] encodedData;

	/// <summary>
	/// Bytes written after unsignedData is captured; GetTrailer writes an empty array in place of
	/// null.
	/// </summary>
	private byte[] trailer;

	/// <summary>
	/// Prepended to encodedData only when it is non-empty.
	/// </summary>
	private byte[] header;

	/// <summary>
	/// Compact records are allowed only when this is a qqdebvzo; when non-null, full records also
	/// get a tag 13 section from it.
	/// </summary>
	private qqdebwbb keyInfo;

	public byte[] nxqqbxgg => unsignedData;

	public byte[] nxqqbxgh => encodedData;

	public byte[] nxqqbxgi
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

	public byte[] nxqqbxgj
	{
		get
		{
			return header;
		}
		set
		{
			header = value;
		}
	}

	public qqdebwbb nxqqbxgk
	{
		get
		{
			return keyInfo;
		}
		set
		{
			keyInfo = value;
		}
	}

	/// <summary>
	/// Empty arrays let the getters return empty data before any run; the trailer starts null,
	/// which GetTrailer treats as empty.
	/// </summary>
	public qqdebwco()
	{
		unsignedData = new byte[0];
		encodedData = new byte[0];
		header = new byte[0];
	}

	internal void bofwchho(IList<qqdebwak> licenses)
	{
		// An empty list returns early and leaves earlier results untouched.
		if (licenses.Count == 0)
		{
			return;
		}
		byte[] trailerBytes = null;
		MemoryStream memoryStream = new MemoryStream();
		using (qqdebwem writer = new qqdebwem(memoryStream))
		{
			bool compact = false;
			foreach (qqdebwak license in licenses)
			{
				// The first license that qualifies is written in compact form and ends the list;
				// licenses after it are not written.
				compact = WriteLicense(writer, license);
				if (compact)
				{
					break;
				}
			}
			// Tag 0 terminates a list of full records; a compact record needs no terminator.
			if (!compact)
				writer.dtmrvash(0L,4);
			// unsignedData is taken after this call and before the trailer, so it holds the
			// license records plus any terminator.
			writer.dtmrvasf();
			unsignedData = memoryStream.ToArray();
			trailerBytes = GetTrailer();
			writer.dtmrvasp(trailerBytes);
		}
		// Read after the using block has disposed the writer; these bytes include the trailer.
		byte[] data = memoryStream.ToArray();
		if (nxqqbxgj.Length != 0)
		{
			// Example: a 4-byte header and 20 data bytes give a 24-byte array with the header at
			// offset 0 and the data at offset 4; qqdebwdb.mvdudcal then receives the combined
			// array, the header and both lengths.
			byte[] combined = new byte[nxqqbxgj.Length + data.Length];
			Array.Copy(data, 0, combined, nxqqbxgj.Length, data.Length);
			Array.Copy(nxqqbxgj,combined, nxqqbxgj.Length);
			qqdebwdb.mvdudcal(combined, nxqqbxgj, nxqqbxgj.Length, data.Length);
			data = combined;
		}
		encodedData = data;
	}

	/// <summary>
	/// The compact form carries only a numeric serial, the tgiwcgyd date, one limit value and the
	/// tgiwcgya string, so any other populated field forces the full form.
	/// </summary>
	private bool CanWriteCompact(qqdebwak license)
	{
		if (license.tgiwcgyc.HasValue)
		{
			return false;
		}
		if (license.tgiwcgye.HasValue)
		{
			return false;
		}
		if (license.tgiwcgyf != null)
		{
			return false;
		}
		if (license.tgiwcgyh != null && license.tgiwcgyh.Count > 0)
		{
			return false;
		}
		if (license.tgiwcgyi != null && license.tgiwcgyi.Count > 0)
		{
			return false;
		}
		if (license.tgiwcgyk != null && license.tgiwcgyk.Count > 0)
		{
			return false;
		}
		if (license.tgiwcgyj != null && license.tgiwcgyj.Count > 0)
		{
			return false;
		}
		// Allows at most one feature, which must be a qqdebwch with nothing set beyond sdrebxph.
		if (license.tgiwcgyl != null)
		{
			if (license.tgiwcgyl.Count > 1)
			{
				return false;
			}
			if (license.tgiwcgyl.Count == 1)
			{
				foreach (qqdebwcb feature in license.tgiwcgyl)
				{
					if (!(feature is qqdebwch limitFeature))
					{
						return false;
					}
					if (limitFeature.sdrebxpj.HasValue || limitFeature.sdrebxpi.HasValue || limitFeature.vsvjbpen.HasValue || limitFeature.sdrebxpk.HasValue)
					{
						return false;
					}
				}
			}
		}
		// The serial is written as a number, so it must parse as int: "42" qualifies, "A-42" does
		// not.
		if (license.tgiwcgxz != null && !int.TryParse(license.tgiwcgxz, out var _))
		{
			return false;
		}
		if (license.tgiwcgyd.HasValue)
		{
			DateTime value = license.tgiwcgyd.Value;
			// Dates outside the years 2000 to 2127 inclusive force the full form.
			if (value.Year < 2000 || value.Year > 2127)
			{
				return false;
			}
		}
		// Even a license with no fields set is written in full unless the key info is a qqdebvzo.
		return nxqqbxgk is qqdebvzo;
	}

	private byte[] GetTrailer()
	{
		byte[] bytes = nxqqbxgi;
		if (bytes != null)
		{
			return bytes;
		}
		return new byte[0];
	}

	/// <summary>
	/// Returns whether the compact form was used; bofwchho stops writing licenses when it is true.
	/// </summary>
	private bool WriteLicense(qqdebwem writer, qqdebwak license)
	{
		bool compact = CanWriteCompact(license);
		if (compact)
		{
			WriteCompact(writer, license);
			return compact;
		}
		WriteFull(writer, license);
		return compact;
	}

	private void WriteCompact(qqdebwem writer, qqdebwak license)
	{
		// Record layout: tag 9, four flag bits, then the serial, date, limit and string in flag
		// order.
		writer.dtmrvash(9L,4);
		int serial = 0;
		// serial stays 0 when absent; CanWriteCompact has already ensured that any non-null value
		// parses.
		bool hasSerial = license.tgiwcgxz != null && int.TryParse(license.tgiwcgxz, out serial);
		int limit = 0;
		bool hasLimit = false;
		IEnumerable<qqdebwcb> features = license.tgiwcgyl;
		if (features != null && features.Count() != 0)
		{
			// Only the first qqdebwch is examined; a null sdrebxph leaves hasLimit false, so no
			// limit is written.
			foreach (qqdebwcb feature in license.tgiwcgyl)
			{
				if (feature is qqdebwch limitFeature)
				{
					int? value = limitFeature.sdrebxph;
					if (!value.HasValue)
					{
						break;
					}
					hasLimit = true;
					value = limitFeature.sdrebxph;
					limit = value.Value;
					break;
				}
			}
		}
		// Example: with only the serial and the string present, ToFlags(true,false,false,true)
		// gives 9, which sets bits 0 and 3.
		int flags = ToFlags(hasSerial, license.tgiwcgyd.HasValue, hasLimit, !string.IsNullOrEmpty(license.tgiwcgya));
		writer.dtmrvash(flags,4);
		if ((flags & 1) != 0)
		{
			writer.dtmrvaso((uint)serial);
		}
		if ((flags & 2) != 0)
		{
			// The date is written with dtmrvasq here, while the full headers write the same field
			// with dtmrvasr.
			writer.dtmrvasq(license.tgiwcgyd.Value);
		}
		if ((flags & 4) != 0)
		{
			writer.dtmrvaso((uint)limit);
		}
		if ((flags & 8) != 0)
		{
			writer.dtmrvasn(license.tgiwcgya);
		}
	}

	/// <summary>
	/// Sections follow a fixed order with tags 14 or 1, 10 or 3, 4, 12, 5, 6, 7, 8 and 13; a
	/// section whose source is null writes nothing.
	/// </summary>
	private void WriteFull(qqdebwem writer, qqdebwak license)
	{
		if (HasExtendedHeader(license))
		{
			WriteExtendedHeader(writer, license);
		}
		else
		{
			WriteBasicHeader(writer, license);
		}
		WriteHolder(writer, license);
		WriteAddress(writer, license);
		WriteParsedEntries(writer, license);
		WriteStrings(writer, license);
		WriteTextEntries(writer, license);
		WriteAttachments(writer, license);
		WriteFeatures(writer, license);
		WriteKeyInfo(writer, license);
	}

	/// <summary>
	/// tgiwcgye and tgiwcgyb fit only in the extended header, so either one selects it.
	/// </summary>
	private bool HasExtendedHeader(qqdebwak license)
	{
		if (license.tgiwcgye.HasValue)
		{
			return true;
		}
		if (license.tgiwcgyb.HasValue)
		{
			return true;
		}
		return false;
	}

	private void WriteKeyInfo(qqdebwem writer, qqdebwak license)
	{
		qqdebwbb key = nxqqbxgk;
		if (key == null)
		{
			return;
		}
		// Tag 13 and ysinbrry are written for any non-null key; serialized key bytes follow only
		// when the key is a qqdebwal.
		writer.dtmrvash(13L,4);
		qqdebwal serializable = key as qqdebwal;
		writer.dtmrvasn(key.ysinbrry);
		if (serializable == null)
		{
			return;
		}
		// The BinaryWriter is disposed before ToArray, which flushes its output;
		// MemoryStream.ToArray still works after the stream is closed.
		MemoryStream memoryStream = new MemoryStream();
		using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
		{
			serializable.vedbmsws(binaryWriter);
		}
		// dtmrvasf is called before raw bytes here, as it also is before the trailer and before
		// the payload of an untyped feature.
		writer.dtmrvasf();
		writer.dtmrvasp(memoryStream.ToArray());
	}

	private void WriteFeatures(qqdebwem writer, qqdebwak license)
	{
		if (license.tgiwcgyl == null)
		{
			return;
		}
		foreach (qqdebwcb feature in license.tgiwcgyl)
		{
			WriteFeature(writer, feature);
		}
	}

	/// <summary>
	/// Typed features write tag 8, a 3-wide subtype (1 pair, 2 text, 3 data, 4 limit, 5 or 6
	/// switch, 7 other), a flag word and the flagged fields; a typed feature with no flags set is
	/// skipped. The type tests run in order, and the first match wins.
	/// </summary>
	private void WriteFeature(qqdebwem writer, qqdebwcb feature)
	{
		if (feature is qqdebwch limitFeature)
		{
			// Six flags of width 6. Example: a name plus sdrebxph gives 1 | 2 = 3.
			int flags = ToFlags(HasCommonFields(limitFeature), limitFeature.sdrebxph.HasValue, limitFeature.sdrebxpj.HasValue, limitFeature.sdrebxpi.HasValue, limitFeature.sdrebxpk.HasValue, !string.IsNullOrEmpty(limitFeature.sdrebxpl));
			if (flags == 0)
			{
				return;
			}
			writer.dtmrvash(8L,4);
			writer.dtmrvash(4L,3);
			writer.dtmrvash(flags,6);
			if ((flags & 1) != 0)
			{
				WriteCommonFields(writer, limitFeature);
			}
			if ((flags & 2) != 0)
			{
				writer.dtmrvaso((uint)limitFeature.sdrebxph.Value);
			}
			if ((flags & 4) != 0)
			{
				writer.dtmrvaso((uint)limitFeature.sdrebxpj.Value);
			}
			if ((flags & 8) != 0)
			{
				writer.dtmrvaso((uint)limitFeature.sdrebxpi.Value);
			}
			if ((flags & 0x10) != 0)
			{
				// Written as its Ticks count through dtmrvasm.
				writer.dtmrvasm(limitFeature.sdrebxpk.Value.Ticks);
			}
			if ((flags & 0x20) != 0)
			{
				writer.dtmrvasn(limitFeature.sdrebxpl);
			}
		}
		else if (feature is qqdebwcg dataFeature)
		{
			// Bit 2 is set when qqdebwdb.mvdudcan returns false for xgbgcisw.
			int flags = ToFlags(HasCommonFields(dataFeature), !string.IsNullOrEmpty(dataFeature.xgbgcisv), !qqdebwdb.mvdudcan(dataFeature.xgbgcisw));
			if (flags == 0)
			{
				return;
			}
			writer.dtmrvash(8L,4);
			writer.dtmrvash(3L,3);
			writer.dtmrvash(flags,3);
			if ((flags & 1) != 0)
			{
				WriteCommonFields(writer, dataFeature);
			}
			if ((flags & 2) != 0)
			{
				writer.dtmrvasn(dataFeature.xgbgcisv);
			}
			if ((flags & 4) != 0)
			{
				writer.dtmrvasp(dataFeature.xgbgcisw);
			}
		}
		else if (feature is qqdebwcf textFeature)
		{
			int flags = ToFlags(HasCommonFields(textFeature), !string.IsNullOrEmpty(textFeature.tiomqdqu), !string.IsNullOrEmpty(textFeature.tiomqdqv));
			if (flags == 0)
			{
				return;
			}
			writer.dtmrvash(8L,4);
			writer.dtmrvash(2L,3);
			writer.dtmrvash(flags,3);
			if ((flags & 1) != 0)
			{
				WriteCommonFields(writer, textFeature);
			}
			if ((flags & 2) != 0)
			{
				writer.dtmrvasn(textFeature.tiomqdqu);
			}
			if ((flags & 4) != 0)
			{
				writer.dtmrvasn(textFeature.tiomqdqv);
			}
		}
		else if (feature is qqdebwci switchFeature)
		{
			// Subtype 6 with a 4-wide flag word is used only when a note exists, because bit 3 is
			// the only flag that needs a fourth bit; otherwise the record uses subtype 5 with
			// three bits.
			bool hasNote = !string.IsNullOrEmpty(switchFeature.hkaidoqn);
			string mode = switchFeature.hkaidoqm;
			int flags = ToFlags(HasCommonFields(switchFeature), !string.IsNullOrEmpty(mode), switchFeature.hkaidoqo.HasValue, hasNote);
			if (flags == 0)
			{
				return;
			}
			writer.dtmrvash(8L,4);
			writer.dtmrvash(hasNote ? 6 : 5,3);
			writer.dtmrvash(flags, hasNote ? 4 : 3);
			if ((flags & 1) != 0)
			{
				WriteCommonFields(writer, switchFeature);
			}
			if ((flags & 2) != 0)
			{
				// The mode is stored as a boolean that tells whether it equals a fixed string,
				// ignoring case; any other non-empty mode writes false.
				writer.dtmrvasg(string.Equals(qqdebwev.pgnfnahx("", 63338), mode, StringComparison.OrdinalIgnoreCase));
			}
			if ((flags & 4) != 0)
			{
				writer.dtmrvasg(switchFeature.hkaidoqo.Value);
			}
			if ((flags & 8) != 0)
			{
				writer.dtmrvasn(switchFeature.hkaidoqn);
			}
		}
		else if (feature is qqdebwce pairFeature)
		{
			int flags = ToFlags(HasCommonFields(pairFeature), !string.IsNullOrEmpty(pairFeature.ydyaegvf), !string.IsNullOrEmpty(pairFeature.ydyaegvg));
			if (flags == 0)
			{
				return;
			}
			writer.dtmrvash(8L,4);
			writer.dtmrvash(1L,3);
			writer.dtmrvash(flags,3);
			if ((flags & 1) != 0)
			{
				WriteCommonFields(writer, pairFeature);
			}
			if ((flags & 2) != 0)
			{
				writer.dtmrvasn(pairFeature.ydyaegvf);
			}
			if ((flags & 4) != 0)
			{
				writer.dtmrvasn(pairFeature.ydyaegvg);
			}
		}
		else
		{
			// Features of other types are always written, even with no data: the name, then a
			// length, then the serialized bytes when that length is non-zero.
			writer.dtmrvash(8L,4);
			writer.dtmrvash(7L,3);
			writer.dtmrvasn(feature.ydyaegvh);
			if (feature is qqdebwal serializable)
			{
				MemoryStream memoryStream = new MemoryStream();
				using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
				{
					serializable.vedbmsws(binaryWriter);
				}
				byte[] bytes = memoryStream.ToArray();
				// The length is written even when it is zero, in which case no payload follows.
				writer.dtmrvasl(bytes.Length);
				if (bytes.Length != 0)
				{
					writer.dtmrvasf();
					writer.dtmrvasj(bytes);
				}
			}
		}
	}

	/// <summary>
	/// Every entry is written even when no flag is set, and its ydyaegvh is always written.
	/// </summary>
	private static void WriteAttachments(qqdebwem writer, qqdebwak license)
	{
		if (license.tgiwcgyj == null)
		{
			return;
		}
		foreach (qqdebwac entry in license.tgiwcgyj)
		{
			// Five flags of width 5: name, date, vsvjbpem, vsvjbpep bytes and vsvjbpeo bytes, from
			// bit 0 to bit 4.
			int flags = ToFlags(!string.IsNullOrEmpty(entry.vsvjbpek), entry.vsvjbpen.HasValue, !string.IsNullOrEmpty(entry.vsvjbpem), entry.vsvjbpep != null && entry.vsvjbpep.Length != 0, entry.vsvjbpeo != null && entry.vsvjbpeo.Length != 0);
			writer.dtmrvash(7L,4);
			writer.dtmrvash(flags,5);
			writer.dtmrvasn(entry.ydyaegvh);
			if ((flags & 1) != 0)
			{
				writer.dtmrvasn(entry.vsvjbpek);
			}
			if ((flags & 2) != 0)
			{
				writer.dtmrvasr(entry.vsvjbpen.Value);
			}
			if ((flags & 4) != 0)
			{
				writer.dtmrvasn(entry.vsvjbpem);
			}
			if ((flags & 8) != 0)
			{
				writer.dtmrvasp(entry.vsvjbpep);
			}
			if ((flags & 0x10) != 0)
			{
				writer.dtmrvasp(entry.vsvjbpeo);
			}
		}
	}

	/// <summary>
	/// vktmiyff is always UTF-8 encoded and written, so it must be non-null; Encoding.GetBytes
	/// throws ArgumentNullException for null.
	/// </summary>
	private static void WriteTextEntries(qqdebwem writer, qqdebwak license)
	{
		if (license.tgiwcgyk == null)
		{
			return;
		}
		foreach (qqdebwad entry in license.tgiwcgyk)
		{
			int flags = ToFlags(!string.IsNullOrEmpty(entry.vsvjbpek), !string.IsNullOrEmpty(entry.ydyaegvh));
			writer.dtmrvash(6L,4);
			writer.dtmrvash(flags,2);
			if ((flags & 1) != 0)
			{
				writer.dtmrvasn(entry.vsvjbpek);
			}
			if ((flags & 2) != 0)
			{
				writer.dtmrvasn(entry.ydyaegvh);
			}
			byte[] bytes = Encoding.UTF8.GetBytes(entry.vktmiyff);
			writer.dtmrvasp(bytes);
		}
	}

	private static void WriteStrings(qqdebwem writer, qqdebwak license)
	{
		if (license.tgiwcgyi == null)
		{
			return;
		}
		foreach (string item in license.tgiwcgyi)
		{
			writer.dtmrvash(5L,4);
			writer.dtmrvasn(item);
		}
	}

	/// <summary>
	/// Each string is parsed by qqdebwcp.pcyygcag; cnqfmvvz is always written, and the other three
	/// parts are written only when non-empty.
	/// </summary>
	private static void WriteParsedEntries(qqdebwem writer, qqdebwak license)
	{
		if (license.tgiwcgyh == null)
		{
			return;
		}
		foreach (string item in license.tgiwcgyh)
		{
			qqdebwcp parsed = qqdebwcp.pcyygcag(item);
			// Bit 0 is cnqfmvwb and bit 1 is cnqfmvwa, so they are written in that order, not in
			// field-name order.
			int flags = ToFlags(!string.IsNullOrEmpty(parsed.cnqfmvwb), !string.IsNullOrEmpty(parsed.cnqfmvwa), !string.IsNullOrEmpty(parsed.cnqfmvwc));
			writer.dtmrvash(12L,4);
			writer.dtmrvash(flags,3);
			writer.dtmrvasn(parsed.cnqfmvvz);
			if ((flags & 1) != 0)
			{
				writer.dtmrvasn(parsed.cnqfmvwb);
			}
			if ((flags & 2) != 0)
			{
				writer.dtmrvasn(parsed.cnqfmvwa);
			}
			if ((flags & 4) != 0)
			{
				writer.dtmrvasn(parsed.cnqfmvwc);
			}
		}
	}

	/// <summary>
	/// Six optional strings under tag 4; an address whose strings are all empty writes nothing, not
	/// even the tag.
	/// </summary>
	private static void WriteAddress(qqdebwem writer, qqdebwak license)
	{
		if (license.tgiwcgyg == null)
		{
			return;
		}
		qqdebwbu address = license.tgiwcgyg;
		int flags = ToFlags(!string.IsNullOrEmpty(address.xjispeyl), !string.IsNullOrEmpty(address.xjispeym), !string.IsNullOrEmpty(address.xjispeyn), !string.IsNullOrEmpty(address.xjispeyo), !string.IsNullOrEmpty(address.xjispeyp), !string.IsNullOrEmpty(address.xjispeyq));
		if (flags == 0)
		{
			return;
		}
		writer.dtmrvash(4L,4);
		writer.dtmrvash(flags,6);
		if ((flags & 1) != 0)
		{
			writer.dtmrvasn(address.xjispeyl);
		}
		if ((flags & 2) != 0)
		{
			writer.dtmrvasn(address.xjispeym);
		}
		if ((flags & 4) != 0)
		{
			writer.dtmrvasn(address.xjispeyn);
		}
		if ((flags & 8) != 0)
		{
			writer.dtmrvasn(address.xjispeyo);
		}
		if ((flags & 0x10) != 0)
		{
			writer.dtmrvasn(address.xjispeyp);
		}
		if ((flags & 0x20) != 0)
		{
			writer.dtmrvasn(address.xjispeyq);
		}
	}

	/// <summary>
	/// A holder with either extra field uses tag 10 with six flags; otherwise it uses tag 3 with
	/// four flags.
	/// </summary>
	private static void WriteHolder(qqdebwem writer, qqdebwak license)
	{
		if (license.tgiwcgyf != null)
		{
			qqdebwbe holder = license.tgiwcgyf;
			if (HasHolderExtras(holder))
			{
				WriteHolderExtended(writer, holder);
			}
			else
			{
				WriteHolderBasic(writer, holder);
			}
		}
	}

	/// <summary>
	/// Tag 1 with four flags; when all four fields are absent, nothing is written.
	/// </summary>
	private static void WriteBasicHeader(qqdebwem writer, qqdebwak license)
	{
		int flags = ToFlags(!string.IsNullOrEmpty(license.tgiwcgxz), license.tgiwcgyc.HasValue, license.tgiwcgyd.HasValue, !string.IsNullOrEmpty(license.tgiwcgya));
		if (flags != 0)
		{
			writer.dtmrvash(1L,4);
			writer.dtmrvash(flags,4);
			if ((flags & 1) != 0)
			{
				writer.dtmrvasn(license.tgiwcgxz);
			}
			if ((flags & 2) != 0)
			{
				writer.dtmrvasr(license.tgiwcgyc.Value);
			}
			if ((flags & 4) != 0)
			{
				writer.dtmrvasr(license.tgiwcgyd.Value);
			}
			if ((flags & 8) != 0)
			{
				writer.dtmrvasn(license.tgiwcgya);
			}
		}
	}

	private static void WriteExtendedHeader(qqdebwem writer, qqdebwak license)
	{
		int flags = ToFlags(!string.IsNullOrEmpty(license.tgiwcgxz), license.tgiwcgyc.HasValue, license.tgiwcgyd.HasValue, !string.IsNullOrEmpty(license.tgiwcgya), license.tgiwcgye.HasValue, license.tgiwcgyb.HasValue);
		if (flags != 0)
		{
			writer.dtmrvash(14L,4);
			// Six flag bits are passed with width 8, so bits 6 and 7 are always zero.
			writer.dtmrvash(flags,8);
			if ((flags & 1) != 0)
			{
				writer.dtmrvasn(license.tgiwcgxz);
			}
			if ((flags & 2) != 0)
			{
				writer.dtmrvasr(license.tgiwcgyc.Value);
			}
			if ((flags & 4) != 0)
			{
				writer.dtmrvasr(license.tgiwcgyd.Value);
			}
			if ((flags & 8) != 0)
			{
				writer.dtmrvasn(license.tgiwcgya);
			}
			if ((flags & 0x10) != 0)
			{
				writer.dtmrvasr(license.tgiwcgye.Value);
			}
			if ((flags & 0x20) != 0)
			{
				// tgiwcgyb goes through dtmrvasl, unlike the date fields above, which use
				// dtmrvasr.
				writer.dtmrvasl(license.tgiwcgyb.Value);
			}
		}
	}

	/// <summary>
	/// True when either field that only the extended holder record (tag 10) can carry is present.
	/// </summary>
	private static bool HasHolderExtras(qqdebwbe holder)
	{
		if (string.IsNullOrEmpty(holder.rdhjnkqy))
		{
			return holder.rdhjnkrb != null && holder.rdhjnkrb.Length != 0;
		}
		return true;
	}

	private static void WriteHolderBasic(qqdebwem writer, qqdebwbe holder)
	{
		int flags = ToFlags(!string.IsNullOrEmpty(holder.rdhjnkqw), !string.IsNullOrEmpty(holder.rdhjnkqz), !string.IsNullOrEmpty(holder.rdhjnkra), !string.IsNullOrEmpty(holder.rdhjnkqx));
		if (flags != 0)
		{
			writer.dtmrvash(3L,4);
			writer.dtmrvash(flags,4);
			if ((flags & 1) != 0)
			{
				writer.dtmrvasn(holder.rdhjnkqw);
			}
			if ((flags & 2) != 0)
			{
				writer.dtmrvasn(holder.rdhjnkqz);
			}
			if ((flags & 4) != 0)
			{
				writer.dtmrvasn(holder.rdhjnkra);
			}
			if ((flags & 8) != 0)
			{
				writer.dtmrvasn(holder.rdhjnkqx);
			}
		}
	}

	private static void WriteHolderExtended(qqdebwem writer, qqdebwbe holder)
	{
		int flags = ToFlags(!string.IsNullOrEmpty(holder.rdhjnkqw), !string.IsNullOrEmpty(holder.rdhjnkqz), !string.IsNullOrEmpty(holder.rdhjnkra), !string.IsNullOrEmpty(holder.rdhjnkqx), !string.IsNullOrEmpty(holder.rdhjnkqy), holder.rdhjnkrb != null && holder.rdhjnkrb.Length != 0);
		if (flags != 0)
		{
			writer.dtmrvash(10L,4);
			writer.dtmrvash(flags,6);
			if ((flags & 1) != 0)
			{
				writer.dtmrvasn(holder.rdhjnkqw);
			}
			if ((flags & 2) != 0)
			{
				writer.dtmrvasn(holder.rdhjnkqz);
			}
			if ((flags & 4) != 0)
			{
				writer.dtmrvasn(holder.rdhjnkra);
			}
			if ((flags & 8) != 0)
			{
				writer.dtmrvasn(holder.rdhjnkqx);
			}
			if ((flags & 0x10) != 0)
			{
				writer.dtmrvasn(holder.rdhjnkqy);
			}
			if ((flags & 0x20) != 0)
			{
				writer.dtmrvasp(holder.rdhjnkrb);
			}
		}
	}

	/// <summary>
	/// Matches the two fields that WriteCommonFields can emit, so the common block is written only
	/// when it has content.
	/// </summary>
	private bool HasCommonFields(qqdebwcb feature)
	{
		if (string.IsNullOrEmpty(feature.vsvjbpek))
		{
			return feature.vsvjbpen.HasValue;
		}
		return true;
	}

	private void WriteCommonFields(qqdebwem writer, qqdebwcb feature)
	{
		// Bit 1 is always clear. Example: a name alone gives 1, a date alone gives 4, and both
		// give 5.
		int flags = ToFlags(!string.IsNullOrEmpty(feature.vsvjbpek), false, feature.vsvjbpen.HasValue);
		writer.dtmrvash(flags,3);
		if ((flags & 1) != 0)
		{
			writer.dtmrvasn(feature.vsvjbpek);
		}
		if ((flags & 4) != 0)
		{
			writer.dtmrvasr(feature.vsvjbpen.Value);
		}
	}

	/// <summary>
	/// Builds a bit mask in which values[i] sets bit i, by walking from the last value and shifting
	/// left each step. Example: (true,false,true) gives 1, then 2, then 5.
	/// </summary>
	private static int ToFlags(params bool[] values)
	{
		int flags = 0;
		for (int index = values.Length - 1; index >= 0; index--)
		{
			flags <<= 1;
			flags |= values[index] ? 1 : 0;
		}
		return flags;
	}
}
