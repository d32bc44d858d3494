/*
 * Parses a license key string into a list of licenses, plus a signature and the bytes that
 * signature covers. tlekjixy is the entry point: it strips the text, picks a text encoding if none
 * was given, decodes the text to bytes and, when the salt length is above zero, passes everything
 * after the salt prefix together with the prefix to vnydakxx.odpbrhsm. It then reads typed records
 * until a type 0 or type 9 record, and finally reads the signature. Records of types 1, 14 and 9
 * open a new license, and every other type adds data to the most recently opened one. The detected
 * encoding, the verifier, the signature and the signed bytes stay on the instance between calls.
 */
using SCBI = System.Collections.Generic;
using SI = System.IO;
using St = System.Text;

namespace HardwareId
{
    /// <summary>
    /// Each parse works through private instance state (the encoding, verifier, signature and
    /// signed bytes), so one instance should not parse two keys at the same time.
    /// </summary>
    internal sealed class vnydakxf : vnydaktf
    {
        /// <summary>
        /// Holds the verifier set by the last type 13 record read. It is null until such a record
        /// has been read, and ReadVerifier reuses it when a later key names the same verifier.
        /// </summary>
        public vnydaktq ovyuuorp
        {
            get
            {
                return this._verifier;
            }
        }

        public byte[] ovyuuorq
        {
            get
            {
                return this._signature;
            }
        }

        /// <summary>
        /// Holds a copy of the decoded bytes that lie between the salt prefix and the start of the
        /// signature. It is null until a parse gets as far as ReadSignature.
        /// </summary>
        public byte[] ovyuuorr
        {
            get
            {
                return this._signedData;
            }
        }

        public byte[] ovyuuors
        {
            get
            {
                return this._signature;
            }
        }

        /// <summary>
        /// Holds the number of leading decoded bytes treated as salt. It must be set before
        /// tlekjixy is called, because ReadRecords uses it both to undo the salt step and to skip
        /// the salt in the stream.
        /// </summary>
        public int ovyuuort
        {
            get
            {
                return this._saltLength;
            }
            set
            {
                this._saltLength = value;
            }
        }

        /// <summary>
        /// Returns the live list itself, not a copy. A successful tlekjixy swaps in a new list, so
        /// a reference taken earlier keeps the old licenses.
        /// </summary>
        public SCBI::IList<vnydaksx> ovyuuoru
        {
            get
            {
                return this._licenses;
            }
        }

        SCBI::IEnumerable<vnydaksx> vnydaktf.ovyuuorv
        {
            get
            {
                return this.ovyuuoru;
            }
        }

        /// <summary>
        /// Passing a null encoding makes Normalize detect one from the first key text it sees.
        /// </summary>
        public vnydakxf(vnydakto factory) : this(factory, null)
        {
        }

        public vnydakxf(vnydakto factory, vnydaksi encoding)
        {
            // Starts from the default salt length held in vnydakxb.mmlkhnwk, and callers can
            // override it through the ovyuuort setter.
            this.ovyuuort = vnydakxb.mmlkhnwk;
            this._factory = factory;
            this._encoding = encoding;
            this._licenses = new SCBI::List<vnydaksx>();
        }

        /// <summary>
        /// Licenses are collected into a fresh list and assigned to _licenses only after Parse
        /// returns, so a failed parse leaves the earlier list in place. The encoding, verifier and
        /// signature fields can still have changed during a failed parse.
        /// </summary>
        public void tlekjixy(string keysText)
        {
            if (keysText == null)
            {
                throw new System.ArgumentNullException(vnydalay.kaikkoud("", 59590));
            }
            var list = new SCBI::List<vnydaksx>();
            try
            {
                Parse(list, keysText);
                this._licenses = list;
            }
            catch (System.Exception ex)
            {
                // A vnydakrn is rethrown unchanged. Any other exception (a stream read past the
                // end, for example) is wrapped by vnydaksl.fxuxwwmv.wfcghsdz, so callers see one
                // family of exception types.
                if (ex is vnydakrn)
                {
                    throw;
                }
                throw vnydaksl.fxuxwwmv.wfcghsdz(ex);
            }
        }

        private void Parse(SCBI::List<vnydaksx> licenses, string keysText)
        {
            var text = Normalize(keysText);
            ReadRecords(licenses, text);
        }

        /// <summary>
        /// Removes every '-' and every control character, for example "AB-CD\r\nEF" becomes
        /// "ABCDEF". That stripped text is what is normally decoded.
        /// </summary>
        private string Normalize(string keysText)
        {
            var stringBuilder = new St::StringBuilder();
            for (int index = 0; index < keysText.Length; index++)
            {
                var c = keysText[index];
                if (c != '-' && !char.IsControl(c))
                {
                    stringBuilder.Append(c);
                }
            }
            var text = stringBuilder.ToString();
            // Detection runs only while no encoding is set, and the result is kept for all later
            // calls. vnydaksf is tested on the stripped text, while vnydakse is tested on the raw
            // input. If neither accepts its text, the key is rejected with code 3.
            if (this._encoding == null)
            {
                if (vnydaksf.tstqrylh(text))
                {
                    this._encoding = new vnydaksf();
                }
                else if (vnydakse.odkugint(keysText))
                {
                    this._encoding = new vnydakse();
                }
                else
                {
                    throw new vnydakrn(3);
                }
            }
            // When the chosen encoding reports that it handles '-' itself, the raw input is
            // returned with its dashes (and control characters) still in it, and the stripped text
            // is not used.
            if (this._encoding.tstqryln('-'))
            {
                return keysText;
            }
            return text;
        }

        private void ReadRecords(SCBI::IList<vnydaksx> licenses, string text)
        {
            // Requires more decoded bytes than the salt length, so some payload follows the salt.
            // With a salt length of 0, this means the decoded data must not be empty.
            var data = this._encoding.tstqrylm(text);
            if (data.Length <= this.ovyuuort)
            {
                throw new vnydakrn(3);
            }
            // The first ovyuuort bytes are copied out as the salt. odpbrhsm then gets the buffer,
            // the salt, the offset and the remaining count, for example 8 and 92 for a 100-byte
            // buffer with an 8-byte salt. The salt bytes themselves stay unchanged at the front of
            // data.
            if (this.ovyuuort > 0)
            {
                var salt = new byte[this.ovyuuort];
                System.Array.Copy(data, salt, this.ovyuuort);
                vnydakxx.odpbrhsm(data, salt, this.ovyuuort, data.Length - this.ovyuuort);
            }
            var reader = new vnydalam(new SI::MemoryStream(data));
            try
            {
                // Moves the reader past the salt prefix, so that reading starts at the first
                // record type and stream positions still line up with offsets in data.
                reader.epkghnqj(this.ovyuuort);
                var recordType = (int)reader.epkghnqh(4);
                // A placeholder license is made before the loop, with pending set to true. If the
                // first record only adds data (type 2, say), that data goes into this placeholder,
                // which is then added to the list once.
                var license = new vnydakxb(text);
                var pending = true;
                // Type 0 ends the record list. Types 1, 14 and 9 replace the current license and
                // set pending, so the new license is added to the list exactly once, right after
                // its opening record. All other known types add data to whichever license is
                // current.
                while (recordType != 0)
                {
                    var isLast = false;
                    switch (recordType)
                    {
                        case 1:
                            license = new vnydakxb(text);
                            ReadLicense(license, reader);
                            pending = true;
                            break;
                        case 14:
                            license = new vnydakxb(text);
                            ReadExtendedLicense(license, reader);
                            pending = true;
                            break;
                        // A type 9 record opens a license and also ends the loop, so no records
                        // are read after it and the signature follows directly.
                        case 9:
                            license = new vnydakxb(text);
                            ReadLegacyLicense(license, reader);
                            pending = true;
                            isLast = true;
                            break;
                        case 2:
                            ReadLicensee(license, reader);
                            break;
                        case 12:
                            ReadLicenseeEx(license, reader);
                            break;
                        case 3:
                            ReadHolder(license, reader);
                            break;
                        case 10:
                            ReadHolderEx(license, reader);
                            break;
                        case 4:
                            ReadContactInfo(license, reader);
                            break;
                        case 5:
                            ReadTag(license, reader);
                            break;
                        case 6:
                            ReadProperty(license, reader);
                            break;
                        case 7:
                            ReadComponent(license, reader);
                            break;
                        case 8:
                            ReadConstraint(license, reader);
                            break;
                        case 11:
                            ReadConstraintEx(license, reader);
                            break;
                        case 13:
                            ReadVerifier(license, reader);
                            break;
                        // Any record type not listed here rejects the whole key with code 3,
                        // because the length of an unknown record cannot be known and nothing
                        // after it could be read.
                        default:
                            throw new vnydakrn(3);
                    }
                    if (pending)
                    {
                        licenses.Add(license);
                        pending = false;
                    }
                    if (isLast)
                    {
                        break;
                    }
                    recordType = (int)reader.epkghnqh(4);
                }
                // ReadSignature returns the stream position where the signature bytes begin.
                // Subtracting the salt length gives the size of the signed range, for example
                // position 50 with a 4-byte salt copies data[4..49], which is 46 bytes.
                var length = ReadSignature(license, reader) - this.ovyuuort;
                this._signedData = new byte[length];
                System.Array.Copy(data, this.ovyuuort, this._signedData, 0, length);
            }
            finally
            {
                if (reader != null)
                {
                    ((System.IDisposable)reader).Dispose();
                }
            }
        }

        /// <summary>
        /// For each flag bit that is set, the matching field is read in ascending bit order, so the
        /// stream must hold the fields in that same order. A field whose bit is clear takes up no
        /// bytes.
        /// </summary>
        private void ReadLicense(vnydakxb license, vnydalam reader)
        {
            int flags = (int)reader.epkghnqh(4);
            if (IsFlagSet(flags, 0))
            {
                license.lwqwbmei = reader.epkghnqn();
            }
            if (IsFlagSet(flags, 1))
            {
                license.lwqwbmel = new System.DateTime?(reader.epkghnqp());
            }
            if (IsFlagSet(flags, 2))
            {
                license.lwqwbmem = new System.DateTime?(reader.epkghnqp());
            }
            if (IsFlagSet(flags, 3))
            {
                license.lwqwbmej = reader.epkghnqn();
            }
        }

        /// <summary>
        /// Reads the same first four fields as ReadLicense, but its flags come from epkghnqh(8) and
        /// bits 4 and 5 add another date and an integer.
        /// </summary>
        private void ReadExtendedLicense(vnydakxb license, vnydalam reader)
        {
            int flags = (int)reader.epkghnqh(8);
            if (IsFlagSet(flags, 0))
            {
                license.lwqwbmei = reader.epkghnqn();
            }
            if (IsFlagSet(flags, 1))
            {
                license.lwqwbmel = new System.DateTime?(reader.epkghnqp());
            }
            if (IsFlagSet(flags, 2))
            {
                license.lwqwbmem = new System.DateTime?(reader.epkghnqp());
            }
            if (IsFlagSet(flags, 3))
            {
                license.lwqwbmej = reader.epkghnqn();
            }
            if (IsFlagSet(flags, 4))
            {
                license.lwqwbmen = new System.DateTime?(reader.epkghnqp());
            }
            if (IsFlagSet(flags, 5))
            {
                license.lwqwbmek = new System.Nullable<int>(reader.epkghnqk());
            }
        }

        /// <summary>
        /// Unlike the other license records, this one reads its identifier with epkghnqr and
        /// converts it to a string, and it reads its date with epkghnqo.
        /// </summary>
        private void ReadLegacyLicense(vnydakxb license, vnydalam reader)
        {
            int flags = (int)reader.epkghnqh(4);
            if (IsFlagSet(flags, 0))
            {
                license.lwqwbmei = reader.epkghnqr().ToString();
            }
            if (IsFlagSet(flags, 1))
            {
                license.lwqwbmem = new System.DateTime?(reader.epkghnqo());
            }
            // When bit 2 is set, the count read here becomes a vnydakvm usage constraint that is
            // added to the license's constraint list, rather than a field of the license.
            var usage = new vnydakvm();
            var hasUsage = IsFlagSet(flags, 2);
            if (hasUsage)
            {
                usage.nijnghlq = new System.Nullable<int>((int)reader.epkghnqr());
            }
            if (hasUsage)
            {
                license.lwqwbmeu.Add(usage);
            }
            if (IsFlagSet(flags, 3))
            {
                license.lwqwbmej = reader.epkghnqn();
            }
        }

        /// <summary>
        /// All four strings are always present. C# evaluates the constructor arguments before the
        /// object initializer, so the stream order is first, second, dlqnlbbf and then dlqnlbbh. A
        /// licensee whose ToString is empty is dropped.
        /// </summary>
        private void ReadLicensee(vnydakxb license, vnydalam reader)
        {
            var first = reader.epkghnqn();
            var second = reader.epkghnqn();
            var text = new vnydakxh(first, second)
            {
                dlqnlbbf = reader.epkghnqn(),
                dlqnlbbh = reader.epkghnqn()
            }.ToString();
            if (!string.IsNullOrEmpty(text))
            {
                license.lwqwbmeq.Add(text);
            }
        }

        /// <summary>
        /// One string is always read first. The optional fields follow in bit order, so dlqnlbbg
        /// comes before dlqnlbbf here, which differs from ReadLicensee.
        /// </summary>
        private void ReadLicenseeEx(vnydakxb license, vnydalam reader)
        {
            var flags = (int)reader.epkghnqh(3);
            var licensee = new vnydakxh(reader.epkghnqn());
            if (IsFlagSet(flags, 0))
            {
                licensee.dlqnlbbg = reader.epkghnqn();
            }
            if (IsFlagSet(flags, 1))
            {
                licensee.dlqnlbbf = reader.epkghnqn();
            }
            if (IsFlagSet(flags, 2))
            {
                licensee.dlqnlbbh = reader.epkghnqn();
            }
            var text = licensee.ToString();
            if (!string.IsNullOrEmpty(text))
            {
                license.lwqwbmeq.Add(text);
            }
        }

        /// <summary>
        /// A holder record replaces any holder set earlier on the same license, so the last holder
        /// record read is the one kept.
        /// </summary>
        private void ReadHolder(vnydakxb license, vnydalam reader)
        {
            var flags = (int)reader.epkghnqh(4);
            var holder = new vnydaktt();
            if (IsFlagSet(flags, 0))
            {
                holder.bucmykai = reader.epkghnqn();
            }
            if (IsFlagSet(flags, 1))
            {
                holder.bucmykal = reader.epkghnqn();
            }
            if (IsFlagSet(flags, 2))
            {
                holder.bucmykam = reader.epkghnqn();
            }
            if (IsFlagSet(flags, 3))
            {
                holder.bucmykaj = reader.epkghnqn();
            }
            license.lwqwbmeo = holder;
        }

        /// <summary>
        /// Reads the same four holder fields as ReadHolder, plus a string for bit 4 and a byte
        /// array for bit 5.
        /// </summary>
        private void ReadHolderEx(vnydakxb license, vnydalam reader)
        {
            int flags = (int)reader.epkghnqh(6);
            var holder = new vnydaktt();
            if (IsFlagSet(flags, 0))
            {
                holder.bucmykai = reader.epkghnqn();
            }
            if (IsFlagSet(flags, 1))
            {
                holder.bucmykal = reader.epkghnqn();
            }
            if (IsFlagSet(flags, 2))
            {
                holder.bucmykam = reader.epkghnqn();
            }
            if (IsFlagSet(flags, 3))
            {
                holder.bucmykaj = reader.epkghnqn();
            }
            if (IsFlagSet(flags, 4))
            {
                holder.bucmykak = reader.epkghnqn();
            }
            if (IsFlagSet(flags, 5))
            {
                holder.bucmykan = reader.epkghnqs();
            }
            license.lwqwbmeo = holder;
        }

        /// <summary>
        /// Reads up to six optional contact strings in bit order. The result replaces any contact
        /// info set earlier on the license.
        /// </summary>
        private void ReadContactInfo(vnydakxb license, vnydalam reader)
        {
            int flags = (int)reader.epkghnqh(6);
            var contact = new vnydakul();
            if (IsFlagSet(flags, 0))
            {
                contact.eqakwswb = reader.epkghnqn();
            }
            if (IsFlagSet(flags, 1))
            {
                contact.eqakwswc = reader.epkghnqn();
            }
            if (IsFlagSet(flags, 2))
            {
                contact.eqakwswd = reader.epkghnqn();
            }
            if (IsFlagSet(flags, 3))
            {
                contact.eqakwswe = reader.epkghnqn();
            }
            if (IsFlagSet(flags, 4))
            {
                contact.eqakwswf = reader.epkghnqn();
            }
            if (IsFlagSet(flags, 5))
            {
                contact.eqakwswg = reader.epkghnqn();
            }
            license.lwqwbmep = contact;
        }

        /// <summary>
        /// A tag is always read, but an empty or null one is not added.
        /// </summary>
        private void ReadTag(vnydakxb license, vnydalam reader)
        {
            string text = reader.epkghnqn();
            if (!string.IsNullOrEmpty(text))
            {
                license.lwqwbmer.Add(text);
            }
        }

        /// <summary>
        /// The value bytes are always present and are decoded as UTF-8, while the description and
        /// name are optional. A missing name becomes the empty string and a missing description
        /// stays null. When a factory is set, it creates the property object.
        /// </summary>
        private void ReadProperty(vnydakxb license, vnydalam reader)
        {
            int flags = (int)reader.epkghnqh(2);
            string description = null;
            if (IsFlagSet(flags, 0))
            {
                description = reader.epkghnqn();
            }
            var name = string.Empty;
            if (IsFlagSet(flags, 1))
            {
                name = reader.epkghnqn();
            }
            var bytes = reader.epkghnqs();
            var value = St::Encoding.UTF8.GetString(bytes, 0, bytes.Length);
            var property = this._factory == null
                ? new vnydaksq(name)
                : this._factory.wtnhlwsy(name);
            property.qvnaohhl = value;
            property.vvfsqebe = description;
            license.lwqwbmet.Add(property);
        }

        /// <summary>
        /// The name is always read before the flagged fields. It is passed either to the factory or
        /// to the vnydaksp constructor, so the factory decides the concrete component type.
        /// </summary>
        private void ReadComponent(vnydakxb license, vnydalam reader)
        {
            int flags = (int)reader.epkghnqh(5);
            string name = reader.epkghnqn();
            vnydaksp component = null;
            component = this._factory != null
                ? this._factory.wtnhlwsx(name)
                : new vnydaksp(name);
            if (IsFlagSet(flags, 0))
            {
                component.vvfsqebe = reader.epkghnqn();
            }
            if (IsFlagSet(flags, 1))
            {
                component.vvfsqebh = new System.DateTime?(reader.epkghnqp());
            }
            if (IsFlagSet(flags, 2))
            {
                component.vvfsqebg = reader.epkghnqn();
            }
            if (IsFlagSet(flags, 3))
            {
                component.vvfsqebj = reader.epkghnqs();
            }
            if (IsFlagSet(flags, 4))
            {
                component.vvfsqebi = reader.epkghnqs();
            }
            license.lwqwbmes.Add(component);
        }

        /// <summary>
        /// The kind value chooses how the constraint is read. Any other kind yields null, so
        /// nothing is added and no further bytes are read for this record.
        /// </summary>
        private void ReadConstraint(vnydakxb license, vnydalam reader)
        {
            vnydakvf constraint = null;
            int kind = (int)reader.epkghnqh(3);
            switch (kind)
            {
                case 1:
                    constraint = ReadTextConstraint(reader);
                    break;
                case 2:
                    constraint = ReadPairConstraint(reader);
                    break;
                case 3:
                    constraint = ReadDataConstraint(reader);
                    break;
                case 4:
                    constraint = ReadUsageConstraint(reader);
                    break;
                case 5:
                    constraint = ReadSwitchConstraint(reader);
                    break;
                case 6:
                    constraint = ReadSwitchConstraintEx(reader);
                    break;
                case 7:
                    constraint = ReadCustomConstraint(reader);
                    break;
            }
            if (constraint != null)
            {
                license.lwqwbmeu.Add(constraint);
            }
        }

        /// <summary>
        /// Uses the same kind values and readers as ReadConstraint, under its own record type 11.
        /// </summary>
        private void ReadConstraintEx(vnydakxb license, vnydalam reader)
        {
            vnydakvf constraint = null;
            int kind = (int)reader.epkghnqh(3);
            switch (kind)
            {
                case 1:
                    constraint = ReadTextConstraint(reader);
                    break;
                case 2:
                    constraint = ReadPairConstraint(reader);
                    break;
                case 3:
                    constraint = ReadDataConstraint(reader);
                    break;
                case 4:
                    constraint = ReadUsageConstraint(reader);
                    break;
                case 5:
                    constraint = ReadSwitchConstraint(reader);
                    break;
                case 6:
                    constraint = ReadSwitchConstraintEx(reader);
                    break;
                case 7:
                    constraint = ReadCustomConstraint(reader);
                    break;
            }
            if (constraint != null)
            {
                license.lwqwbmeu.Add(constraint);
            }
        }

        /// <summary>
        /// Each constraint reader begins with its own flags value. Bit 0 means a shared header
        /// (description, a boolean and a date) comes first, and the later bits give the fields
        /// specific to that constraint type.
        /// </summary>
        private vnydakvf ReadTextConstraint(vnydalam reader)
        {
            var constraint = new vnydakvi();
            int flags = (int)reader.epkghnqh(3);
            if (IsFlagSet(flags, 0))
            {
                ReadConstraintHeader(reader, constraint);
            }
            if (IsFlagSet(flags, 1))
            {
                constraint.rnxsdspt = reader.epkghnqn();
            }
            if (IsFlagSet(flags, 2))
            {
                constraint.rnxsdspu = reader.epkghnqn();
            }
            return constraint;
        }

        private vnydakvf ReadPairConstraint(vnydalam reader)
        {
            var constraint = new vnydakvk();
            int flags = (int)reader.epkghnqh(3);
            if (IsFlagSet(flags, 0))
            {
                ReadConstraintHeader(reader, constraint);
            }
            if (IsFlagSet(flags, 1))
            {
                constraint.otpbjyin = reader.epkghnqn();
            }
            if (IsFlagSet(flags, 2))
            {
                constraint.otpbjyio = reader.epkghnqn();
            }
            return constraint;
        }

        private vnydakvf ReadDataConstraint(vnydalam reader)
        {
            var constraint = new vnydakvl();
            int flags = (int)reader.epkghnqh(3);
            if (IsFlagSet(flags, 0))
            {
                ReadConstraintHeader(reader, constraint);
            }
            if (IsFlagSet(flags, 1))
            {
                constraint.xkxkjiti = reader.epkghnqn();
            }
            if (IsFlagSet(flags, 2))
            {
                constraint.xkxkjitj = reader.epkghnqs();
            }
            return constraint;
        }

        /// <summary>
        /// The three counts are read with epkghnqr and narrowed to int. The duration is read as a
        /// tick count with epkghnql and turned into a TimeSpan.
        /// </summary>
        private vnydakvf ReadUsageConstraint(vnydalam reader)
        {
            var constraint = new vnydakvm();
            int flags = (int)reader.epkghnqh(6);
            if (IsFlagSet(flags, 0))
            {
                ReadConstraintHeader(reader, constraint);
            }
            if (IsFlagSet(flags, 1))
            {
                constraint.nijnghlq = new System.Nullable<int>((int)reader.epkghnqr());
            }
            if (IsFlagSet(flags, 2))
            {
                constraint.nijnghls = new System.Nullable<int>((int)reader.epkghnqr());
            }
            if (IsFlagSet(flags, 3))
            {
                constraint.nijnghlr = new System.Nullable<int>((int)reader.epkghnqr());
            }
            if (IsFlagSet(flags, 4))
            {
                constraint.nijnghlt = new System.TimeSpan?(System.TimeSpan.FromTicks(reader.epkghnql()));
            }
            if (IsFlagSet(flags, 5))
            {
                constraint.nijnghlu = reader.epkghnqn();
            }
            return constraint;
        }

        /// <summary>
        /// The stored boolean picks one of two fixed strings for ptobtxxk, and a second boolean is
        /// kept as a nullable bool.
        /// </summary>
        private vnydakvf ReadSwitchConstraint(vnydalam reader)
        {
            var constraint = new vnydakvn();
            int flags = (int)reader.epkghnqh(3);
            if (IsFlagSet(flags, 0))
            {
                ReadConstraintHeader(reader, constraint);
            }
            if (IsFlagSet(flags, 1))
            {
                constraint.ptobtxxk = reader.epkghnqg() ? vnydalay.kaikkoud("", 62809) : vnydalay.kaikkoud("", 58267);
            }
            if (IsFlagSet(flags, 2))
            {
                constraint.ptobtxxm = new System.Nullable<bool>(reader.epkghnqg());
            }
            return constraint;
        }

        /// <summary>
        /// Reads the same fields as ReadSwitchConstraint, plus an optional string for bit 3, and
        /// picks between a different pair of fixed strings.
        /// </summary>
        private vnydakvf ReadSwitchConstraintEx(vnydalam reader)
        {
            var constraint = new vnydakvn();
            int flags = (int)reader.epkghnqh(4);
            if (IsFlagSet(flags, 0))
            {
                ReadConstraintHeader(reader, constraint);
            }
            if (IsFlagSet(flags, 1))
            {
                constraint.ptobtxxk = reader.epkghnqg() ? vnydalay.kaikkoud("", 57855) : vnydalay.kaikkoud("", 58066);
            }
            if (IsFlagSet(flags, 2))
            {
                constraint.ptobtxxm = new System.Nullable<bool>(reader.epkghnqg());
            }
            if (IsFlagSet(flags, 3))
            {
                constraint.ptobtxxl = reader.epkghnqn();
            }
            return constraint;
        }

        /// <summary>
        /// The name must not be empty (code 10), and the factory must return a constraint for it.
        /// Otherwise a vnydakrn is thrown with a message built around the name.
        /// </summary>
        private vnydakvf ReadCustomConstraint(vnydalam reader)
        {
            var name = reader.epkghnqn();
            if (name.Length == 0)
            {
                throw new vnydakrn(10);
            }
            var constraint = this._factory.wtnhlwsw(name);
            if (constraint == null)
            {
                throw new vnydakrn(string.Format(vnydalay.kaikkoud("", 59146), name));
            }
            // Only constraints of type vnydaksy read more data: an int length and, when the length
            // is above 0, that many bytes, which are handed to xyexwpnj through a BinaryReader. A
            // constraint of any other type reads nothing more, so the key must hold no extra data
            // for it.
            var serializable = constraint as vnydaksy;
            if (serializable != null)
            {
                var length = reader.epkghnqk();
                if (length > 0)
                {
                    reader.epkghnqf();
                    using (var binaryReader = new SI::BinaryReader(new SI::MemoryStream(reader.epkghnqj(length))))
                    {
                        serializable.xyexwpnj(binaryReader);
                    }
                }
            }
            return constraint;
        }

        /// <summary>
        /// The boolean at bit 1 is read so that the stream stays in step for the date that follows,
        /// but its value is not stored.
        /// </summary>
        private void ReadConstraintHeader(vnydalam reader, vnydakvf constraint)
        {
            int flags = (int)reader.epkghnqh(3);
            if (IsFlagSet(flags, 0))
            {
                constraint.vvfsqebe = reader.epkghnqn();
            }
            if (IsFlagSet(flags, 1))
            {
                reader.epkghnqg();
            }
            if (IsFlagSet(flags, 2))
            {
                constraint.vvfsqebh = new System.DateTime?(reader.epkghnqp());
            }
        }

        /// <summary>
        /// The current verifier is reused only when its xwxgcrwa equals the name in the key.
        /// Otherwise the factory is asked for a new one, and if no verifier results,
        /// NotSupportedException is thrown.
        /// </summary>
        private void ReadVerifier(vnydakxb license, vnydalam reader)
        {
            string name = reader.epkghnqn();
            var verifier = this.ovyuuorp;
            if (verifier != null && verifier.xwxgcrwa != name)
            {
                verifier = null;
            }
            if (verifier == null)
            {
                verifier = CreateVerifier(name);
            }
            if (verifier == null)
            {
                throw new System.NotSupportedException(string.Format(vnydalay.kaikkoud("", 58200), name));
            }
            LoadVerifierState(verifier, reader);
            this._verifier = verifier;
        }

        /// <summary>
        /// Only a vnydaksy verifier reads state. Its byte array is always read, but an empty array
        /// skips xyexwpnj, which leaves the verifier's state as it was.
        /// </summary>
        private static void LoadVerifierState(vnydaktq verifier, vnydalam reader)
        {
            var serializable = verifier as vnydaksy;
            if (serializable != null)
            {
                reader.epkghnqf();
                var state = reader.epkghnqs();
                if (state.Length != 0)
                {
                    using (var binaryReader = new SI::BinaryReader(new SI::MemoryStream(state)))
                    {
                        serializable.xyexwpnj(binaryReader);
                    }
                }
            }
        }

        /// <summary>
        /// Without a factory, no verifier can be created, so ReadVerifier then throws unless a
        /// verifier with the same name is already held.
        /// </summary>
        private vnydaktq CreateVerifier(string name)
        {
            if (this._factory == null)
            {
                return null;
            }
            return this._factory.lgenmpxl(name);
        }

        /// <summary>
        /// The position is taken after epkghnqf and before the signature bytes are read, so
        /// everything before that point, apart from the salt, counts as signed data. The license
        /// argument is not used.
        /// </summary>
        private int ReadSignature(vnydakxb license, vnydalam reader)
        {
            reader.epkghnqf();
            var position = (int)reader.byjojaqy.Position;
            this._signature = reader.epkghnqs();
            return position;
        }

        /// <summary>
        /// Tests one bit of the flags value, for example flags 5 (binary 101) has bits 0 and 2 set
        /// and bit 1 clear.
        /// </summary>
        private static bool IsFlagSet(int flags, int bit)
        {
            return (flags & (1 << bit)) != 0;
        }

        /// <summary>
        /// The factory is optional for most records, but it is required for custom constraints and
        /// for creating verifiers.
        /// </summary>
        private vnydakto _factory;

        /// <summary>
        /// Set by the constructor or detected during the first Normalize call. Once set, it is
        /// never detected again for later keys.
        /// </summary>
        private vnydaksi _encoding;

        private vnydaktq _verifier;

        private SCBI::List<vnydaksx> _licenses;

        private byte[] _signedData;

        private byte[] _signature;

        private int _saltLength;
    }
}
