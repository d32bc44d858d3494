/*
 * Keeps a per-license-path record of a creation time, a last-modified time and a count, stored
 * under a key derived from the path. The constructor runs Update once. Each Update takes a
 * system-wide named mutex with that same key, reads any existing record, replaces an unreadable
 * one with a fresh record, then touches the record and writes it back. The count rises at most
 * once per process, across all instances, through a static flag. Records are passed through
 * cjfovxrq.sagvlxkk on save, and on load through sagvlxkl, falling back to sagvlxkm.
 */
#pragma warning disable 1591
#pragma warning disable 3021
#pragma warning disable 3009

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace Torsavex.Licensing
{
    sealed class ModificationInfoTracker
    {
        sealed class ModificationInfo
        {
            public DateTime Created;
            public DateTime LastModified;
            public int Count;

            public ModificationInfo()
            {
                // A new record starts with both times equal to now, which passes the first tamper
                // check in Touch.
                Created = LastModified = DateTime.UtcNow;
            }
        }

        ModificationInfo info;
        string key;
        bool isCorrupted;
        /// <summary>
        /// Set by Touch when the stored times are out of order or lie ahead of the current clock.
        /// </summary>
        bool isTampered;

        /// <summary>
        /// Static, so it is shared by every tracker in the process.
        /// </summary>
        static bool sessionCounted;

        public bool IsCorrupted { get { return isCorrupted; } }
        public DateTime Created { get { return info.Created; } }
        public DateTime LastModified { get { return info.LastModified; } }
        public int ModificationCount { get { return info.Count; } }

        public ModificationInfoTracker(string licensePath)
        {
            if (licensePath == null)
                throw new ArgumentNullException(cjfovxsb.gtvsgygr("HWUUJXYC", 58572));

            info = new ModificationInfo();

            // This key is both the mutex name and the storage entry name, so trackers for the same
            // path in different processes serialize on it.
            key = string.Format(cjfovxsb.gtvsgygr("HUXXGNZO", 62029), cjfovxov.agtmnqxo(licensePath));

            Update();
        }

        public void Update()
        {
            using (var mutex = new Mutex(false, key))
            {
                mutex.WaitOne();

                try
                {
                    UpdateCore();
                }
                catch (Exception) { }
                finally { mutex.ReleaseMutex(); }
            }
        }

        void UpdateCore()
        {
            using (var storage = cjfovxrw.pnijeoio())
            {
                if (storage.xdsdpxyt(key))
                {
                    Read(storage);
                    // An unreadable record is replaced by a fresh one and its entry deleted. The
                    // Write that follows then stores the fresh record.
                    if (IsCorrupted)
                    {
                        isCorrupted = false;
                        info = new ModificationInfo();
                        try { storage.xdsdpxyu(key); }
                        catch { }
                    }
                }

                Write(storage);
            }
        }

        void Read(cjfovxrv storage)
        {
            try
            {
                info = Load(key, storage);
            }
            catch (IOException) { throw; }
            catch (Exception) { isCorrupted = true; }
        }

        void Write(cjfovxrv storage)
        {
            Touch();
            Save(key, storage);
        }

        void Touch()
        {
            // For example, with two trackers in one process, only the first Touch increments its
            // count.
            if (!sessionCounted)
            {
                info.Count++;
                sessionCounted = true;
            }

            // On either tamper condition, LastModified is left unchanged, but Write still saves
            // the record.
            if (info.Created.Ticks > info.LastModified.Ticks) //tamper check 1
            {
                isTampered = true;
                return;
            }

            var now = DateTime.UtcNow;

            // Catches stored times that lie ahead of the current clock.
            if (info.Created > now || info.LastModified > now)
            {
                isTampered = true;
                return;
            }

            info.LastModified = now;
        }

        void Save(string name, cjfovxrv storage)
        {
            byte[] encrypted;

            using (var buffer = new MemoryStream())
            {
                using (var writer = new BinaryWriter(buffer))
                {
                    // The record is 20 bytes: two Int64 ToBinary values followed by an Int32
                    // count.
                    writer.Write(info.Created.ToBinary());
                    writer.Write(info.LastModified.ToBinary());
                    writer.Write(info.Count);
                    writer.Flush();
                }

                encrypted = cjfovxrq.sagvlxkk(name, buffer.ToArray());
            }

            using (var stream = storage.xdsdpxyv(name, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite, System.IO.FileShare.None))
            {
                stream.Write(encrypted, 0, encrypted.Length);
            }
        }

        static bool IsValid(ModificationInfo value)
        {
            var minDate = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            var maxDate = new DateTime(2200, 1, 1, 0, 0, 0, DateTimeKind.Utc);

            // Both times must lie from 2000 to 2200 UTC inclusive, and the count must not be
            // negative.
            return value.Created >= minDate &&
                value.Created <= maxDate &&
                value.LastModified >= minDate &&
                value.LastModified <= maxDate &&
                value.Count >= 0;
        }

        static ModificationInfo Deserialize(byte[] data)
        {
            var result = new ModificationInfo();

            using (var reader = new BinaryReader(new MemoryStream(data)))
            {
                result.Created = DateTime.FromBinary(reader.ReadInt64());
                result.LastModified = DateTime.FromBinary(reader.ReadInt64());
                result.Count = reader.ReadInt32();
            }

            return result;
        }

        static ModificationInfo Load(string name, cjfovxrv storage)
        {
            byte[] encrypted;

            using (var stream = storage.xdsdpxyv(name, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.None))
            {
                using (var buffer = new MemoryStream())
                {
                    stream.CopyTo(buffer);
                    encrypted = buffer.ToArray();
                }
            }

            try
            {
                // The sagvlxkl result is accepted only if it passes IsValid. Any failure or
                // invalid result falls through to the second form.
                var result = Deserialize(cjfovxrq.sagvlxkl(name, encrypted));

                if (IsValid(result))
                    return result;
            }
            catch { }

            // The fallback result is not checked by IsValid. Its exceptions reach Read, which
            // marks the record corrupted unless the exception is an IOException.
            return Deserialize(cjfovxrq.sagvlxkm(name, encrypted));
        }
    }
}
