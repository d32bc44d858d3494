/*
 * Keeps a small DES-encrypted ticket in isolated storage holding a first-use time, a last-check
 * time and a check counter, and flags a clock that has gone backwards. The constructor derives one
 * name and then runs CheckTicket. That name serves as the system mutex name, the file name and the
 * key seed. CheckTicket holds the mutex while it reads any existing ticket, checks it against the
 * current UTC time and writes it back. A ticket that cannot be decrypted or parsed sets
 * InValidTicket and is left as it is.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Security.Cryptography;
using System.Threading;

namespace HardwareId {
    internal sealed class LightSerialization {
        private sealed class Ticket {
            public DateTime StartTicks;
            public DateTime CheckTicks;
            public int RepeatCheck;

            public Ticket() {
                StartTicks = CheckTicks = DateTime.UtcNow;
            }
        }

        private readonly string _ids;

        public bool InValidTicket {
            get { return _requireNewTicket; }
        }

        public DateTime StartTicks {
            get { return _ticket.StartTicks; }
        }

        public DateTime CheckTicks {
            get { return _ticket.CheckTicks; }
        }

        public int RepeatCheck {
            get { return _ticket.RepeatCheck; }
        }

        private Ticket _ticket;
        private bool _requireNewTicket;
        private bool _clockTampered;
        /// <summary>
        /// Static, so RepeatCheck is raised at most once per process, however many instances check
        /// tickets.
        /// </summary>
        private static bool _repeated;

        public LightSerialization(string ids) {
            if(ids == null)
                throw new ArgumentNullException("ids");

            _ticket = new Ticket();

            this._ids = string.Format("{0}-{1}", "kQG8i92q", XorCrypto.Hex(ids));
            CheckTicket();
        }

        public void CheckTicket() {
            // A named Mutex is shared across processes, so instances built from the same ids take
            // turns with the ticket file.
            using(Mutex mutex = new Mutex(false, _ids)) {
                mutex.WaitOne();

                try {
                    CheckTicket_Internal();
                }
                finally {
                    mutex.ReleaseMutex();
                }
            }
        }

        private void CheckTicket_Internal() {
            using(IsolatedStorageFile isoFile = GetStorageFile()) {
                if(isoFile.FileExists(_ids)) {
                    TryReadingTicket(isoFile);
                    // Only a missing ticket or one that was read successfully gets validated and
                    // rewritten.
                    if(InValidTicket) {
                        return;
                    }
                }

                WriteValidTicket(isoFile);
            }
        }

        private IsolatedStorageFile GetStorageFile() {
            try {
                return IsolatedStorageFile.GetUserStoreForAssembly();
            }
            catch(Exception) {
                return IsolatedStorageFile.GetMachineStoreForAssembly();
            }
        }

        private void TryReadingTicket(IsolatedStorageFile isoFile) {
            try {
                _ticket = ReadTicketFromFile(_ids, isoFile);
            }
            catch(IOException) {
                throw;
            }
            catch(Exception) {
                _requireNewTicket = true;
            }
        }

        private void WriteValidTicket(IsolatedStorageFile isoFile) {
            ValidTicket();
            WriteTicketToFile(_ids, isoFile);
        }


        private void ValidTicket() {
            if(!_repeated) {
                _ticket.RepeatCheck++;
                _repeated = true;
            }

            // A stored start later than the last check, or a current time earlier than either
            // stored time, counts as tampering and leaves CheckTicks unchanged, though the ticket
            // is still written. For example, a last check at 12:00 with the clock now at 11:00
            // fails the CheckTicks <= utcNow test.
            if(_ticket.StartTicks.Ticks > _ticket.CheckTicks.Ticks) {
                _clockTampered = true;
                return;
            }

            DateTime utcNow = DateTime.UtcNow;
            if(!(_ticket.StartTicks > utcNow) && _ticket.CheckTicks <= utcNow) {
                _ticket.CheckTicks = utcNow;
            }
            else {
                _clockTampered = true;
            }
        }

        private void WriteTicketToFile(string file, IsolatedStorageFile isoFile) {
            DES crypt = CreateCrypt(file);
            using(IsolatedStorageFileStream isoStream = new IsolatedStorageFileStream(file, FileMode.Create, FileAccess.ReadWrite, isoFile)) {
                using(CryptoStream cryptoStream = new CryptoStream(isoStream, crypt.CreateEncryptor(), CryptoStreamMode.Write)) {
                    BinaryWriter writer = new BinaryWriter(cryptoStream);
                    writer.Write(_ticket.StartTicks.ToBinary());
                    writer.Write(_ticket.CheckTicks.ToBinary());
                    writer.Write(_ticket.RepeatCheck);
                }
            }
        }

        private static DES CreateCrypt(string file) {
            DES crypt = DES.Create();
            byte[] array = System.Text.Encoding.ASCII.GetBytes(file);
            // The ASCII name is cut or zero-padded to the minimum legal DES key size in bytes,
            // which is 8 for 64 bits.
            int num = crypt.LegalKeySizes[0].MinSize / 8;
            System.Array.Resize(ref array, num);
            crypt.IV = array;
            // The key is built in place from the same bytes, and index 0 changes first, so later
            // bytes use its new value. With bytes 10 and 20, byte 0 becomes (byte)(-30) = 226, and
            // byte 1 becomes (byte)(40 - 1130) = 190.
            for(int index = 0; index < array.Length; index++) {
                array[index] = (byte)((2 * array[index]) - (5 * array[0]));
            }

            crypt.Key = array;
            return crypt;
        }

        /// <summary>
        /// The fields are read in the order WriteTicketToFile writes them: two DateTime.ToBinary
        /// values, then the counter.
        /// </summary>
        private static Ticket ReadTicketFromFile(string file, IsolatedStorageFile isoFile) {
            Ticket ticket = new Ticket();
            DES crypt = CreateCrypt(file);
            using(IsolatedStorageFileStream isoStream = new IsolatedStorageFileStream(file, FileMode.Open, FileAccess.Read, isoFile)) {
                using(CryptoStream cryptoStream = new CryptoStream(isoStream, crypt.CreateDecryptor(), CryptoStreamMode.Read)) {
                    BinaryReader reader = new BinaryReader(cryptoStream);
                    ticket.StartTicks = DateTime.FromBinary(reader.ReadInt64());
                    ticket.CheckTicks = DateTime.FromBinary(reader.ReadInt64());
                    ticket.RepeatCheck = reader.ReadInt32();
                }
            }

            return ticket;
        }
    }
}
