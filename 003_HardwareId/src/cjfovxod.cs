/*
 * Turns encoded license text into license objects. wkdbyerj strips dashes and control characters,
 * chooses an encoding if none was given, decodes the text to bytes and reads them as a sequence of
 * typed records. Records of type 1, 9 and 14 each start a new license, and the other records fill
 * in user, system, processor, checksum, hardware, machine, restriction or cryptography details on
 * the most recent one. After the records, the remaining ciphertext is stored in _cipherText, and
 * the bytes between the skipped prefix and the ciphertext are stored in _licenseData. _encoding
 * and _decrypter are kept on the instance, so later loads reuse them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;


/// <summary>
/// Provides methods for loading license data from encoded license text.
/// </summary>
internal sealed class cjfovxod : cjfovxkb
{
    /// <summary>
    /// Supplies hardware and machine id objects, custom restriction objects and decrypter lookups;
    /// it may be null, in which case ids are built with their own constructors and FindDecrypter
    /// returns null.
    /// </summary>
    private cjfovxkk _cryptography;
    /// <summary>
    /// Null until passed to the constructor or chosen by PrepareLicenseText; once set it is reused
    /// by every later load.
    /// </summary>
    private cjfovxjd _encoding;
    /// <summary>
    /// Set only by ReadCryptography, and only after the decrypter's key has been read without
    /// error.
    /// </summary>
    private cjfovxkm _decrypter;
    /// <summary>
    /// Replaced by a new list only when a whole load succeeds, so a failed load leaves the previous
    /// licenses in place.
    /// </summary>
    private List<cjfovxjt> _licenses;
    /// <summary>
    /// Bytes from offset kpmnfgpl up to the start of the ciphertext; for example, with 16 skipped
    /// bytes and ciphertext starting at stream position 120, this holds the 104 bytes
    /// data[16..119].
    /// </summary>
    private byte[] _licenseData;
    /// <summary>
    /// Assigned while the records are read, so unlike _licenses it is not restored if the load
    /// later fails.
    /// </summary>
    private byte[] _cipherText;
    private int _skipBytes;

    /// <summary>Gets the decrypter used to decrypt the ciphertext of the license file
    /// which was loaded.</summary>
    public cjfovxkm kpmnfgph => _decrypter;

    /// <summary>Gets the ciphertext of the last license file which was loaded.</summary>
    public byte[] kpmnfgpi => _cipherText;

    /// <summary>Gets the license data which precedes the ciphertext in the last license
    /// which was loaded.</summary>
    public byte[] kpmnfgpj => _licenseData;

    /// <summary>Gets the ciphertext of the last license file which was loaded.</summary>
    public byte[] kpmnfgpk => _cipherText;

    /// <summary>Gets or sets the number of bytes at the beginning of the license file's ciphertext to skip
    /// when loading license data.</summary>
    public int kpmnfgpl
    {
        get
        {
            return _skipBytes;
        }

        set
        {
            _skipBytes = value;
        }
    }

    /// <summary>Gets the license objects which were loaded from the license file.</summary>
    public IList<cjfovxjt> kpmnfgpm => _licenses;

    /// <summary>
    /// Exposes the same list through the interface.
    /// </summary>
    IEnumerable<cjfovxjt> cjfovxkb.yrekcxby => kpmnfgpm;

    /// <summary>Creates a new <see cref="cjfovxod"/> object which uses the specified encrypter.</summary>
    /// <param name="cryptography">An encrypter used to encrypt license data that will be stored in a license
    /// file.</param>
    public cjfovxod(cjfovxkk cryptography)
        : this(cryptography, null)
    {
    }

    /// <summary>Creates a new <see cref="cjfovxod"/> object which uses the specified encrypter and
    /// encoder.</summary>
    /// <param name="cryptography">An encrypter used to encrypt license data that will be stored in a license
    /// file.</param>
    /// <param name="encoding">An encoder used to encode encrypted license data in order that it can be stored
    /// in the body of a license file.</param>
    public cjfovxod(cjfovxkk cryptography, cjfovxjd encoding)
    {
        _encoding = encoding;
        _cryptography = cryptography;
        _licenses = new List<cjfovxjt>();
        // Uses cjfovxnz.uvvygcqz as the default; callers may change it through kpmnfgpl before
        // loading.
        kpmnfgpl = cjfovxnz.uvvygcqz;
    }

    /// <summary>Loads the licenses contained in the specified license text.</summary>
    /// <param name="licenseText">The encoded license text.</param>
    /// <exception cref="ArgumentNullException"><paramref name="licenseText"/> is
    /// <see langword="null"/>.</exception>
    public void wkdbyerj(string licenseText)
    {
        // Null is rejected up front, before any encoding is chosen or state is changed.
        if (licenseText == null)
        {
            throw new ArgumentNullException(cjfovxsb.gtvsgygr("", 60131));
        }

        // Licenses are collected in a fresh list and published only after LoadLicenses returns, so
        // callers never see a half-filled list.
        List<cjfovxjt> licenses = new List<cjfovxjt>();

        try
        {
            LoadLicenses(licenses, licenseText);
            _licenses = licenses;
        }
        catch (Exception e)
        {
            // Exceptions already of type cjfovxii, including those thrown by the parsing code
            // here, pass through unchanged; any other exception is wrapped through
            // cjfovxjh.tlkkdvdp.omiiabfz and the result is thrown.
            if (e is cjfovxii)
            {
                throw;
            }

            throw cjfovxjh.tlkkdvdp.omiiabfz(e);
        }
    }

    private void LoadLicenses(List<cjfovxjt> licenses, string licenseText)
    {
        string fileContent = PrepareLicenseText(licenseText);

        ReadLicenses(licenses, fileContent);
    }

    private string PrepareLicenseText(string licenseText)
    {
        StringBuilder retVal = new StringBuilder();
        string fileContent;

        // Removes every '-' and every control character, so "AB-CD\r\nEF" becomes "ABCDEF".
        for (int place = 0; place < licenseText.Length; place++)
        {
            char c = licenseText[place];

            if (c == '-')
            {
                continue;
            }

            if (!char.IsControl(c))
            {
                retVal.Append(c);
            }
        }

        fileContent = retVal.ToString();

        // Encoding detection runs only when none was given or detected earlier: cjfovxja is tried
        // on the filtered text, then cjfovxiz on the original text, and if neither accepts it the
        // load fails with cjfovxii(3).
        if (_encoding == null)
        {
            if (cjfovxja.ljfyovle(fileContent))
            {
                _encoding = new cjfovxja();
            }
            else
            {
                if (cjfovxiz.dgqlfckl(licenseText))
                {
                    _encoding = new cjfovxiz();
                }
                else
                {
                    throw new cjfovxii(3);
                }
            }
        }

        // When the chosen encoding returns true for '-', the original text, dashes and control
        // characters included, is decoded instead of the filtered one.
        if (_encoding.qaxebwvf('-'))
        {
            return licenseText;
        }

        return fileContent;
    }

    private void ReadLicenses(IList<cjfovxjt> licenses, string licenseText)
    {
        int type;
        cjfovxnz license = default(cjfovxnz);
        bool valid = false, singleLicense;
        // Decoding happens before the length check, so a text the encoding cannot decode fails
        // here rather than at the check below.
        byte[] data = _encoding.qaxebwve(licenseText);

        // At least one byte must follow the skipped prefix; a decoded length equal to or shorter
        // than kpmnfgpl throws cjfovxii(3).
        if (data.Length <= kpmnfgpl)
        {
            throw new cjfovxii(3);
        }

        // With a positive skip count, the first kpmnfgpl bytes are copied out and passed to
        // cjfovxov.agtmnqxi together with the data, the skip count and the number of remaining
        // bytes.
        if (kpmnfgpl > 0)
        {
            byte[] newData = new byte[kpmnfgpl];

            Array.Copy(data, newData, kpmnfgpl);

            int count = data.Length - kpmnfgpl;

            cjfovxov.agtmnqxi(data, newData, kpmnfgpl, count);
        }

        // The reader works on the whole decoded array, skipped prefix included, so the stream
        // positions it reports are offsets into data.
        cjfovxrk reader = new cjfovxrk(new MemoryStream(data));

        try
        {
            // Reads the skipped prefix and discards it, so the first record type comes from offset
            // kpmnfgpl.
            reader.ggovjtdj(kpmnfgpl);

            type = (int)reader.ggovjtdh(4);

            // The test for a zero type sits at the loop's end, so a stream whose first type is 0
            // still enters the switch and throws through the default branch.
            do
            {
                singleLicense = false;

                switch (type)
                {
                    // Types 1, 9 and 14 each create a new license from the text; every other
                    // record type changes the license created most recently, so such a record must
                    // come after one of these three.
                    case 1:
                        license = new cjfovxnz(licenseText);
                        ReadLicense(license, reader);
                        valid = true;
                        break;

                    case 2:
                        ReadUserInfo(license, reader);
                        break;

                    case 3:
                        ReadSystemInfo(license, reader);
                        break;

                    case 4:
                        ReadProcessorInfo(license, reader);
                        break;

                    case 5:
                        ReadChecksum(license, reader);
                        break;

                    case 6:
                        ReadHardwareId(license, reader);
                        break;

                    case 7:
                        ReadMachineId(license, reader);
                        break;

                    case 8:
                        ReadRestriction(license, reader);
                        break;

                    // The legacy record ends the loop right after it is read, so no further type
                    // and no zero terminator are read before the ciphertext.
                    case 9:
                        license = new cjfovxnz(licenseText);
                        ReadLegacyLicense(license, reader);
                        valid = true;
                        singleLicense = true;
                        break;

                    case 10:
                        ReadSystemInfoExtended(license, reader);
                        break;

                    case 11:
                        ReadRestrictionExtended(license, reader);
                        break;

                    case 12:
                        ReadUserInfoExtended(license, reader);
                        break;

                    case 13:
                        ReadCryptography(license, reader);
                        break;

                    case 14:
                        license = new cjfovxnz(licenseText);
                        ReadLicenseExtended(license, reader);
                        valid = true;
                        break;

                    // An unknown type code fails the whole load with cjfovxii(3).
                    default:
                        throw new cjfovxii(3);
                }

                // A license is added to the list as soon as its header record is read, before the
                // detail records that follow it.
                if (valid)
                {
                    licenses.Add(license);
                    valid = false;
                }

                if (singleLicense)
                {
                    break;
                }

                // The next type is read at the end of each pass, and a value of 0 ends the record
                // list.
                type = (int)reader.ggovjtdh(4);
            }
            while (type != 0);

            // ReadCipherText returns the stream offset where the ciphertext starts; subtracting
            // the skip count gives the size of the license data that precedes it.
            int length = ReadCipherText(license, reader) - kpmnfgpl;

            _licenseData = new byte[length];
            Array.Copy(data, kpmnfgpl, _licenseData, 0, length);
        }
        finally
        {
            if (reader != null)
            {
                ((IDisposable)reader).Dispose();
            }
        }
    }

    private void ReadLicense(cjfovxnz license, cjfovxrk reader)
    {
        // Each of the four flag bits marks an optional field, and the fields are read in bit
        // order, so the order here must match the order in which they were written.
        int flagBits = (int)reader.ggovjtdh(4);

        if (IsFlagSet(flagBits, 0))
        {
            license.whdxgcbw = reader.ggovjtdn();
        }

        if (IsFlagSet(flagBits, 1))
        {
            license.whdxgcbz = reader.ggovjtdp();
        }

        if (IsFlagSet(flagBits, 2))
        {
            license.whdxgcca = reader.ggovjtdp();
        }

        if (IsFlagSet(flagBits, 3))
        {
            license.whdxgcbx = reader.ggovjtdn();
        }
    }

    private void ReadLicenseExtended(cjfovxnz license, cjfovxrk reader)
    {
        // Reads the same four fields as ReadLicense in the same order, followed by two more
        // optional ones.
        int flagBits = (int)reader.ggovjtdh(8);

        if (IsFlagSet(flagBits, 0))
        {
            license.whdxgcbw = reader.ggovjtdn();
        }

        if (IsFlagSet(flagBits, 1))
        {
            license.whdxgcbz = reader.ggovjtdp();
        }

        if (IsFlagSet(flagBits, 2))
        {
            license.whdxgcca = reader.ggovjtdp();
        }

        if (IsFlagSet(flagBits, 3))
        {
            license.whdxgcbx = reader.ggovjtdn();
        }

        if (IsFlagSet(flagBits, 4))
        {
            license.whdxgccb = reader.ggovjtdp();
        }

        if (IsFlagSet(flagBits, 5))
        {
            license.whdxgcby = reader.ggovjtdk();
        }
    }

    private void ReadLegacyLicense(cjfovxnz license, cjfovxrk reader)
    {
        int flagBits = (int)reader.ggovjtdh(4);

        if (IsFlagSet(flagBits, 0))
        {
            // The numeric value read here is stored as a string in the same field that ReadLicense
            // fills with a string.
            license.whdxgcbw = reader.ggovjtdr().ToString();
        }

        if (IsFlagSet(flagBits, 1))
        {
            license.whdxgcca = reader.ggovjtdo();
        }

        // The restriction object is always created, but it is filled and added to the license only
        // when flag bit 2 is set.
        cjfovxmk cl = new cjfovxmk();
        bool hasRestriction = IsFlagSet(flagBits, 2);

        if (hasRestriction)
        {
            cl.bttrvkmy = (int)reader.ggovjtdr();
        }

        if (hasRestriction)
        {
            license.whdxgcci.Add(cl);
        }

        if (IsFlagSet(flagBits, 3))
        {
            license.whdxgcbx = reader.ggovjtdn();
        }
    }

    private void ReadUserInfo(cjfovxnz license, cjfovxrk reader)
    {
        // Four strings are always read in this order: the two constructor arguments, then
        // qunxqsqr, then qunxqsqt as the object initializer runs.
        string publisher = reader.ggovjtdn();
        string product = reader.ggovjtdn();
        // The combined value is added only when its string form is not null or empty; the four
        // strings are read either way.
        string userIdenti = new cjfovxof(publisher, product)
        {
            qunxqsqr = reader.ggovjtdn(),
            qunxqsqt = reader.ggovjtdn()
        }.ToString();

        if (!string.IsNullOrEmpty(userIdenti))
        {
            license.whdxgcce.Add(userIdenti);
        }
    }

    private void ReadUserInfoExtended(cjfovxnz license, cjfovxrk reader)
    {
        // Unlike ReadUserInfo, only the first string is required here; bits 0 to 2 mark the three
        // optional strings that follow it.
        int flagBits = (int)reader.ggovjtdh(3);

        cjfovxof up = new cjfovxof(reader.ggovjtdn());

        if (IsFlagSet(flagBits, 0))
        {
            up.qunxqsqs = reader.ggovjtdn();
        }

        if (IsFlagSet(flagBits, 1))
        {
            up.qunxqsqr = reader.ggovjtdn();
        }

        if (IsFlagSet(flagBits, 2))
        {
            up.qunxqsqt = reader.ggovjtdn();
        }

        string userIdenti = up.ToString();

        if (!string.IsNullOrEmpty(userIdenti))
        {
            license.whdxgcce.Add(userIdenti);
        }
    }

    private void ReadSystemInfo(cjfovxnz license, cjfovxrk reader)
    {
        int flagBits = (int)reader.ggovjtdh(4);
        cjfovxkp smbios = new cjfovxkp();

        if (IsFlagSet(flagBits, 0))
        {
            smbios.gxrlrpqn = reader.ggovjtdn();
        }

        if (IsFlagSet(flagBits, 1))
        {
            smbios.gxrlrpqq = reader.ggovjtdn();
        }

        if (IsFlagSet(flagBits, 2))
        {
            smbios.gxrlrpqr = reader.ggovjtdn();
        }

        if (IsFlagSet(flagBits, 3))
        {
            smbios.gxrlrpqo = reader.ggovjtdn();
        }

        license.whdxgccc = smbios;
    }

    private void ReadSystemInfoExtended(cjfovxnz license, cjfovxrk reader)
    {
        int flagBits = (int)reader.ggovjtdh(6);
        cjfovxkp smbios = new cjfovxkp();

        if (IsFlagSet(flagBits, 0))
        {
            smbios.gxrlrpqn = reader.ggovjtdn();
        }

        if (IsFlagSet(flagBits, 1))
        {
            smbios.gxrlrpqq = reader.ggovjtdn();
        }

        if (IsFlagSet(flagBits, 2))
        {
            smbios.gxrlrpqr = reader.ggovjtdn();
        }

        if (IsFlagSet(flagBits, 3))
        {
            smbios.gxrlrpqo = reader.ggovjtdn();
        }

        if (IsFlagSet(flagBits, 4))
        {
            smbios.gxrlrpqp = reader.ggovjtdn();
        }

        if (IsFlagSet(flagBits, 5))
        {
            // The last optional field is read with ggovjtds, unlike the string fields before it.
            smbios.gxrlrpqs = reader.ggovjtds();
        }

        license.whdxgccc = smbios;
    }

    private void ReadProcessorInfo(cjfovxnz license, cjfovxrk reader)
    {
        int flagBits = (int)reader.ggovjtdh(6);
        cjfovxlh processor = new cjfovxlh();

        if (IsFlagSet(flagBits, 0))
        {
            processor.wrorhgar = reader.ggovjtdn();
        }

        if (IsFlagSet(flagBits, 1))
        {
            processor.wrorhgas = reader.ggovjtdn();
        }

        if (IsFlagSet(flagBits, 2))
        {
            processor.wrorhgat = reader.ggovjtdn();
        }

        if (IsFlagSet(flagBits, 3))
        {
            processor.wrorhgau = reader.ggovjtdn();
        }

        if (IsFlagSet(flagBits, 4))
        {
            processor.wrorhgav = reader.ggovjtdn();
        }

        if (IsFlagSet(flagBits, 5))
        {
            processor.wrorhgaw = reader.ggovjtdn();
        }

        license.whdxgccd = processor;
    }

    private void ReadChecksum(cjfovxnz license, cjfovxrk reader)
    {
        string mdChecksum = reader.ggovjtdn();

        if (!string.IsNullOrEmpty(mdChecksum))
        {
            license.whdxgccf.Add(mdChecksum);
        }
    }

    private void ReadHardwareId(cjfovxnz license, cjfovxrk reader)
    {
        // Bit 0 marks an optional string and bit 1 an optional numerical string; the byte block
        // after them is always present.
        int flagBits = (int)reader.ggovjtdh(2);
        string ns = null;

        if (IsFlagSet(flagBits, 0))
        {
            ns = reader.ggovjtdn();
        }

        // When bit 1 is clear, the id is built from an empty string rather than from null.
        string numerical = string.Empty;

        if (IsFlagSet(flagBits, 1))
        {
            numerical = reader.ggovjtdn();
        }

        // The byte block is decoded as UTF-8, and an empty block gives an empty string.
        byte[] tokenInfo = reader.ggovjtds();
        string data = Encoding.UTF8.GetString(tokenInfo, 0, tokenInfo.Length);
        cjfovxjm hardwareId = null;

        // The id is built by _cryptography when one is present and by the constructor otherwise;
        // in both cases nrsriiml and uaxyiimk are then set from the values read here.
        if (_cryptography != null)
        {
            hardwareId = _cryptography.ufpytckc(numerical);
        }
        else
        {
            hardwareId = new cjfovxjm(numerical);
        }

        hardwareId.nrsriiml = data;
        hardwareId.uaxyiimk = ns;

        license.whdxgcch.Add(hardwareId);
    }

    private void ReadMachineId(cjfovxnz license, cjfovxrk reader)
    {
        // The flag bits come before the numerical string, which is always read; the five optional
        // fields then follow in bit order.
        int flagBits = (int)reader.ggovjtdh(5);
        string numerical = reader.ggovjtdn();
        cjfovxjl machineId = null;

        if (_cryptography != null)
        {
            machineId = _cryptography.ufpytckb(numerical);
        }
        else
        {
            machineId = new cjfovxjl(numerical);
        }

        if (IsFlagSet(flagBits, 0))
        {
            machineId.uaxyiimk = reader.ggovjtdn();
        }

        if (IsFlagSet(flagBits, 1))
        {
            machineId.uaxyiimn = reader.ggovjtdp();
        }

        if (IsFlagSet(flagBits, 2))
        {
            machineId.uaxyiimm = reader.ggovjtdn();
        }

        if (IsFlagSet(flagBits, 3))
        {
            machineId.uaxyiimp = reader.ggovjtds();
        }

        if (IsFlagSet(flagBits, 4))
        {
            machineId.uaxyiimo = reader.ggovjtds();
        }

        license.whdxgccg.Add(machineId);
    }

    private void ReadRestriction(cjfovxnz license, cjfovxrk reader)
    {
        // The three-bit value selects one restriction kind from 1 to 7 and is not a set of flags;
        // 0 reads nothing further and adds nothing.
        int flagBits = (int)reader.ggovjtdh(3);
        cjfovxmd target = null;

        switch (flagBits)
        {
            case 1:
                target = ReadRestrictionKind1(reader);
                break;

            case 2:
                target = ReadRestrictionKind2(reader);
                break;

            case 3:
                target = ReadRestrictionKind3(reader);
                break;

            case 4:
                target = ReadRestrictionKind4(reader);
                break;

            case 5:
                target = ReadRestrictionKind5(reader);
                break;

            case 6:
                target = ReadRestrictionKind6(reader);
                break;

            case 7:
                target = ReadCustomRestriction(reader);
                break;
        }

        if (target != null)
        {
            license.whdxgcci.Add(target);
        }
    }

    /// <summary>
    /// The body is the same as ReadRestriction, so both record types 8 and 11 accept the same seven
    /// kinds.
    /// </summary>
    private void ReadRestrictionExtended(cjfovxnz license, cjfovxrk reader)
    {
        int flagBits = (int)reader.ggovjtdh(3);
        cjfovxmd target = null;

        switch (flagBits)
        {
            case 1:
                target = ReadRestrictionKind1(reader);
                break;

            case 2:
                target = ReadRestrictionKind2(reader);
                break;

            case 3:
                target = ReadRestrictionKind3(reader);
                break;

            case 4:
                target = ReadRestrictionKind4(reader);
                break;

            case 5:
                target = ReadRestrictionKind5(reader);
                break;

            case 6:
                target = ReadRestrictionKind6(reader);
                break;

            case 7:
                target = ReadCustomRestriction(reader);
                break;
        }

        if (target != null)
        {
            license.whdxgcci.Add(target);
        }
    }

    private cjfovxmd ReadRestrictionKind1(cjfovxrk reader)
    {
        cjfovxmg target = new cjfovxmg();
        int flagBits = (int)reader.ggovjtdh(3);

        if (IsFlagSet(flagBits, 0))
        {
            // The shared base fields are read only when bit 0 is set, and they come before the
            // fields of this kind; kinds 2 to 6 use the same layout.
            ReadRestrictionBase(reader, target);
        }

        if (IsFlagSet(flagBits, 1))
        {
            target.psndyjdf = reader.ggovjtdn();
        }

        if (IsFlagSet(flagBits, 2))
        {
            target.psndyjdg = reader.ggovjtdn();
        }

        return target;
    }

    private cjfovxmd ReadRestrictionKind2(cjfovxrk reader)
    {
        cjfovxmi target = new cjfovxmi();
        int flagBits = (int)reader.ggovjtdh(3);

        if (IsFlagSet(flagBits, 0))
        {
            ReadRestrictionBase(reader, target);
        }

        if (IsFlagSet(flagBits, 1))
        {
            target.pejvktmj = reader.ggovjtdn();
        }

        if (IsFlagSet(flagBits, 2))
        {
            target.pejvktmk = reader.ggovjtdn();
        }

        return target;
    }

    private cjfovxmd ReadRestrictionKind3(cjfovxrk reader)
    {
        cjfovxmj target = new cjfovxmj();
        int flagBits = (int)reader.ggovjtdh(3);

        if (IsFlagSet(flagBits, 0))
        {
            ReadRestrictionBase(reader, target);
        }

        if (IsFlagSet(flagBits, 1))
        {
            target.yfcxslgv = reader.ggovjtdn();
        }

        if (IsFlagSet(flagBits, 2))
        {
            target.yfcxslgw = reader.ggovjtds();
        }

        return target;
    }

    private cjfovxmd ReadRestrictionKind4(cjfovxrk reader)
    {
        cjfovxmk target = new cjfovxmk();

        int flagBits = (int)reader.ggovjtdh(6);

        if (IsFlagSet(flagBits, 0))
        {
            ReadRestrictionBase(reader, target);
        }

        if (IsFlagSet(flagBits, 1))
        {
            target.bttrvkmy = (int)reader.ggovjtdr();
        }

        if (IsFlagSet(flagBits, 2))
        {
            target.bttrvkna = (int)reader.ggovjtdr();
        }

        if (IsFlagSet(flagBits, 3))
        {
            target.bttrvkmz = (int)reader.ggovjtdr();
        }

        if (IsFlagSet(flagBits, 4))
        {
            // The stored value is read as a tick count and converted with TimeSpan.FromTicks.
            target.bttrvknb = TimeSpan.FromTicks(reader.ggovjtdl());
        }

        if (IsFlagSet(flagBits, 5))
        {
            target.bttrvknc = reader.ggovjtdn();
        }

        return target;
    }

    private cjfovxmd ReadRestrictionKind5(cjfovxrk reader)
    {
        cjfovxml target = new cjfovxml();

        int flagBits = (int)reader.ggovjtdh(3);

        if (IsFlagSet(flagBits, 0))
        {
            ReadRestrictionBase(reader, target);
        }

        if (IsFlagSet(flagBits, 1))
        {
            // The value read is a bool that selects one of two fixed strings; kind 6 below does
            // the same with two different strings.
            target.bukjdofu = reader.ggovjtdg() ? cjfovxsb.gtvsgygr("", 60370) : cjfovxsb.gtvsgygr("", 61343);
        }

        if (IsFlagSet(flagBits, 2))
        {
            target.bukjdofw = reader.ggovjtdg();
        }

        return target;
    }

    private cjfovxmd ReadRestrictionKind6(cjfovxrk reader)
    {
        cjfovxml target = new cjfovxml();

        int flagBits = (int)reader.ggovjtdh(4);

        if (IsFlagSet(flagBits, 0))
        {
            ReadRestrictionBase(reader, target);
        }

        if (IsFlagSet(flagBits, 1))
        {
            target.bukjdofu = reader.ggovjtdg() ? cjfovxsb.gtvsgygr("", 58641) : cjfovxsb.gtvsgygr("", 61273);
        }

        if (IsFlagSet(flagBits, 2))
        {
            target.bukjdofw = reader.ggovjtdg();
        }

        if (IsFlagSet(flagBits, 3))
        {
            target.bukjdofv = reader.ggovjtdn();
        }

        return target;
    }

    private cjfovxmd ReadCustomRestriction(cjfovxrk reader)
    {
        // Custom restrictions are identified by a type name, and an empty name fails with
        // cjfovxii(10).
        string typeName = reader.ggovjtdn();

        if (typeName.Length == 0)
        {
            throw new cjfovxii(10);
        }

        // The restriction object comes from _cryptography; if it returns null, the load fails with
        // a message that includes the type name.
        cjfovxmd target = _cryptography.xojpfltk(typeName);

        if (target == null)
        {
            throw new cjfovxii(string.Format(CultureInfo.InvariantCulture,
                                             cjfovxsb.gtvsgygr("", 58047),
                                             typeName));
        }

        // Only restrictions of type cjfovxju carry an extra block, made of an integer length and
        // then that many bytes.
        if (target is cjfovxju)
        {
            cjfovxju decrypter = (cjfovxju)target;

            // A length of zero or less reads no block, and ggovjtdf is not called.
            int length = reader.ggovjtdk();

            if (length > 0)
            {
                // ggovjtdf is called before the byte block, as it is in ReadDecrypterKey and
                // ReadCipherText.
                reader.ggovjtdf();

                using (BinaryReader dtReader = new BinaryReader(
                    new MemoryStream(reader.ggovjtdj(length))))
                {
                    decrypter.rlicqwax(dtReader);
                }
            }
        }

        return target;
    }

    private void ReadRestrictionBase(cjfovxrk reader, cjfovxmd target)
    {
        // Bit 0 marks a string, bit 1 a bool and bit 2 a value for uaxyiimn.
        int flagBits = (int)reader.ggovjtdh(3);

        if (IsFlagSet(flagBits, 0))
        {
            target.uaxyiimk = reader.ggovjtdn();
        }

        if (IsFlagSet(flagBits, 1))
        {
            // The bool is read and discarded; the read is still needed to keep the stream in step
            // with the fields that follow.
            reader.ggovjtdg();
        }

        if (IsFlagSet(flagBits, 2))
        {
            target.uaxyiimn = reader.ggovjtdp();
        }
    }

    private void ReadCryptography(cjfovxnz license, cjfovxrk reader)
    {
        string name = reader.ggovjtdn();
        // A decrypter already set by an earlier record or load is reused when its yeambpht equals
        // the name just read; otherwise one is looked up by name.
        cjfovxkm cryptography = kpmnfgph;  // Cache current cryptography

        if (cryptography != null)
        {
            if (cryptography.yeambpht != name)
            {
                cryptography = null;
            }
        }

        if (cryptography == null)   // Ensure that a decrypter is available
        {
            // The lookup goes through _cryptography, and a name it cannot resolve fails with
            // NotSupportedException.
            cryptography = FindDecrypter(name);
        }

        if (cryptography == null)
        {
            throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture,
                                                          cjfovxsb.gtvsgygr("", 60652),
                                                          name));
        }

        // The key is loaded before _decrypter is replaced, so a failure while reading the key
        // leaves the previous decrypter in place.
        ReadDecrypterKey(cryptography, reader);

        _decrypter = cryptography;
    }

    private static void ReadDecrypterKey(cjfovxkm cryptography, cjfovxrk reader)
    {
        // Key bytes follow the name only for decrypters of type cjfovxju; for any other decrypter
        // nothing more is read from this record.
        cjfovxju decrypter = cryptography as cjfovxju;

        if (decrypter == null)
        {
            return;
        }

        // ggovjtdf is called before the key block, as it is before the other byte blocks.
        reader.ggovjtdf();

        byte[] keyData = reader.ggovjtds();

        // An empty key block is read but not passed to the decrypter.
        if (keyData.Length == 0)
        {
            return;
        }

        using (BinaryReader dtReader = new BinaryReader(new MemoryStream(keyData)))
        {
            decrypter.rlicqwax(dtReader);
        }
    }

    private cjfovxkm FindDecrypter(string name)
    {
        // With no cryptography provider there is no lookup, and ReadCryptography then throws.
        if (_cryptography == null)
        {
            return null;
        }

        return _cryptography.pequioxt(name);
    }

    private int ReadCipherText(cjfovxnz license, cjfovxrk reader)
    {
        // ggovjtdf is called before the position is taken, so the offset recorded is the one where
        // the ciphertext block is read.
        reader.ggovjtdf();

        // This position is an offset into the decoded data including the skipped prefix, and
        // ReadLicenses depends on that when it slices out _licenseData.
        int cipherTextIndex = (int)reader.pfiujlyr.Position;

        // Everything the reader returns from here becomes the ciphertext; the license parameter is
        // not used.
        _cipherText = reader.ggovjtds();

        return cipherTextIndex;
    }

    private static bool IsFlagSet(int value, int bit)
    {
        // Tests one bit by position: for value 5 (binary 101), bit 2 gives 4 & 5 = 4, which is
        // true, and bit 1 gives 0, which is false.
        return (value & (1 << bit)) != 0;
    }
}
