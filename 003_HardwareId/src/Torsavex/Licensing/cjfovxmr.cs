/*
 * Keeps an encrypted record in the Windows registry under the current user's hive unless uhulohrv
 * is set. The record holds a save time, a duration, two strings, a counter and a byte payload.
 * With no uhulohrw path, the same bytes go to five slots, each under a GUID-named CLSID key. With
 * a path, they go to one location taken from that path. mehjilqq loads from the first slot that
 * decrypts, mehjilqr writes every slot, and one static lock serializes both. The remaining classes
 * only hold values copied from their constructor arguments.
 */
using System;
using System.IO;

namespace Torsavex.Licensing {
  internal sealed class cjfovxni : cjfovxkg {
    /// <summary>
    /// Static, so all instances share this lock, even instances with different store names.
    /// </summary>
    private static readonly object syncRoot = new object();
    protected cjfovxoh cipher;
    private string storeName;
    private byte[] key;
    /// <summary>
    /// Set by a successful load, or after each slot write succeeds; uhulohsf compares it against
    /// storedDuration.
    /// </summary>
    private DateTime? storedTime;
    /// <summary>
    /// Only Deserialize assigns this, and only when the stored ticks are positive.
    /// </summary>
    private TimeSpan? storedDuration;
    /// <summary>
    /// Null means Registry.CurrentUser, as the uhulohrv getter shows.
    /// </summary>
    private Microsoft.Win32.RegistryKey rootKey;
    private string path;
    private string text;
    private string extraText;
    private byte[] payload;
    private int counter;
    private TimeSpan? duration;

    // Properties
    public Microsoft.Win32.RegistryKey uhulohrv
        { get { return rootKey ?? Microsoft.Win32.Registry.CurrentUser; } set { rootKey = value; } }

    /// <summary>
    /// When set, the directory part is the key path and the file name without extension is the
    /// value name, and SlotCount drops to 1.
    /// </summary>
    public string uhulohrw
        { get { return path; } set { path = value; } }

    public string uhulohry
        { get { return text; } set { text = value; } }

    public string uhulohrz
        { get { return extraText; } set { extraText = value; } }

    public byte[] uhulohsa
        { get { return payload; } set { payload = value; } }

    public int uhulohsd
        { get { return counter; } set { counter = value; } }

    public TimeSpan? uhulohsb
        { get { return duration; } set { duration = value; } }

    private int SlotCount
        { get { return (string.IsNullOrEmpty(uhulohrw)) ? 5 : 1; } }

    public DateTime? uhulohsc
        { get { return storedTime; } }

    public bool uhulohse
        { get { return !string.IsNullOrEmpty(uhulohry); } }

    /// <summary>
    /// True only when both a stored time and a stored duration exist and the elapsed UTC time
    /// exceeds the duration. For example, saved at 10:00 with a one-hour duration and checked at
    /// 11:30 gives 90 minutes, which is more than 60, so the result is true.
    /// </summary>
    public bool uhulohsf {
      get {
        if (!storedTime.HasValue) {
          return false;
        } else if (!storedDuration.HasValue) {
          return false;
        }

        TimeSpan ts = DateTime.UtcNow - storedTime.Value;

        return storedDuration.HasValue && ts > storedDuration.Value;
      }
    }

    /// <summary>
    /// The key comes from the store name, so stores with different names produce different
    /// ciphertext. storeName also seeds the GUID in GetKeyPath.
    /// </summary>
    public cjfovxni(string name) {
      key = cjfovxov.agtmnqye(storeName = name);
      cipher = new cjfovxoh();
    }

    // Instance methods
    public void qnhluges() {
      lock (syncRoot) {
        for (int ch = 0; ch < SlotCount; ch++) {
          DeleteSlot(ch);
        }
      }
    }

    /// <summary>
    /// Returns true at the first slot whose raw bytes cjfovxov.agtmnqxl rejects. It does no
    /// decryption, so a value that would fail Deserialize still counts.
    /// </summary>
    public bool qnhluger() {
      lock (syncRoot) {
        for (int ch = 0; ch < SlotCount; ch++) {
          if (!cjfovxov.agtmnqxl<byte>(ReadSlot(ch)))
            return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Slots are tried in order and the first one that deserializes wins. If none does, the loop
    /// ends without signalling anything to the caller.
    /// </summary>
    public void mehjilqq() {
      lock (syncRoot) {
        for (int ch = 0; ch < SlotCount; ch++) {
          byte[] bytes = ReadSlot(ch);

          if (Deserialize(bytes))
            return;
        }
      }
    }

    public void mehjilqr() {
      lock (syncRoot) {
        // The time is taken once, so every slot receives identical bytes.
        DateTime now = DateTime.UtcNow;
        byte[] bytes = Serialize(now);

        for (int ch = 0; ch < SlotCount; ch++) {
          // A failed slot write is swallowed and the loop moves on to the next slot. storedTime is
          // updated only when at least one write succeeds.
          try {
            WriteSlot(ch, bytes);
            storedTime = now;
          } catch (Exception) { }
        }
      }
    }

    // Other
    private byte[] ReadSlot(int slot) {
      try {
        string str = GetKeyPath(slot);
        var rk = uhulohrv.OpenSubKey(str);

        if (rk != null) {
          str = GetSubKeyName(slot);

          if (!string.IsNullOrEmpty(str)) {
            var rk2 = rk.OpenSubKey(str);

            if (rk2 != null)
              rk = rk2;
          }

          if (rk != null) {
            return rk.GetValue(GetValueName(slot)) as byte[];
          }
        }
      } catch (Exception) { }

      return null;
    }

    private void DeleteSlot(int slot) {
      try {
        string str = GetKeyPath(slot);

        uhulohrv.DeleteSubKeyTree(str, false);
      } catch (Exception) { }
    }

    /// <summary>
    /// Exceptions propagate to mehjilqr's per-slot catch. A new CLSID-style key also gets a "file"
    /// subkey with two values, but only when the key is first created.
    /// </summary>
    private void WriteSlot(int slot, byte[] data) {
      string str = GetKeyPath(slot);
      var rk = uhulohrv.OpenSubKey(str, true);

      if (rk == null) {
        rk = uhulohrv.CreateSubKey(str);

        if (string.IsNullOrEmpty(uhulohrw)) {
          var rk2 = rk.CreateSubKey("file", true);

          rk2.SetValue("", cjfovxsb.gtvsgygr("", 59491));
          rk2.SetValue("DefaultIcon", cjfovxsb.gtvsgygr("", 62957));
        }
      }

      str = GetSubKeyName(slot);

      if (!string.IsNullOrEmpty(str)) {
        var rk2 = rk.OpenSubKey(str, true);

        if (rk2 == null)
          rk2 = rk.CreateSubKey(str, true);

        if (rk2 != null)
          rk = rk2;
      }

      if (rk != null) {
        rk.SetValue(GetValueName(slot), data);
      }
    }

    private string GetKeyPath(int slot) {
      if (!string.IsNullOrEmpty(uhulohrw))
        return System.IO.Path.GetDirectoryName(uhulohrw);

      // The "N" format gives 32 hex digits with no hyphens, uppercased. Slot 2 of a store named
      // "App" uses the GUID computed from "App2".
      return @"Software\Classes\CLSID\" + cjfovxov.agtmnqxo(storeName + slot.ToString()).ToString("N").ToUpperInvariant();
    }

    private string GetValueName(int slot) {
      if (!string.IsNullOrEmpty(uhulohrw)) {
        string name = System.IO.Path.GetFileNameWithoutExtension(uhulohrw);

        if (string.IsNullOrEmpty(name))
          return cjfovxsb.gtvsgygr("", 60499);

        return name;
      }

      // With five slots, slots 0 to 3 get distinct names. Slot 4 falls through to an empty name,
      // which the registry treats as the key's default value.
      switch (slot % 5) {
      case 0: return cjfovxsb.gtvsgygr("", 61343);
      case 1: return cjfovxsb.gtvsgygr("", 57811);
      case 2: return cjfovxsb.gtvsgygr("", 62622);
      case 3: return cjfovxsb.gtvsgygr("", 59711);
      }

      return "";
    }

    private string GetSubKeyName(int slot) {
      if (string.IsNullOrEmpty(uhulohrw)) {
        // Slot 4 takes the final fallback name, so each of the five slots has its own subkey.
        switch (slot % 5) {
        case 0: return cjfovxsb.gtvsgygr("", 61543);
        case 1: return cjfovxsb.gtvsgygr("", 58657);
        case 2: return cjfovxsb.gtvsgygr("", 58979);
        case 3: return cjfovxsb.gtvsgygr("", 59648);
        }

        return cjfovxsb.gtvsgygr("", 61520);
      }

      // Null tells ReadSlot and WriteSlot to use the key path directly, with no subkey.
      return null;
    }

    /// <summary>
    /// The layout is an Int64 DateTime.ToBinary value, then Int64 duration ticks, then two
    /// length-prefixed strings, an Int32 counter, and an Int32 length followed by the payload
    /// bytes. BinaryWriter throws on a null string, so uhulohry and uhulohrz must be non-null
    /// before a save.
    /// </summary>
    private byte[] Serialize(DateTime time) {
      using (var ms = new MemoryStream()) {
        using (var bw = new BinaryWriter(ms)) {
          bw.Write(time.ToBinary());

          // A newly set uhulohsb takes priority over the loaded duration. 0 means no duration.
          if (uhulohsb.HasValue) {
            bw.Write(uhulohsb.Value.Ticks);
          } else if (storedDuration.HasValue) {
            bw.Write(storedDuration.Value.Ticks);
          } else {
            bw.Write(0L);
          }

          bw.Write(uhulohry);
          bw.Write(uhulohrz);
          bw.Write(uhulohsd);

          if (cjfovxov.agtmnqxl<byte>(uhulohsa)) {
            bw.Write(0);
          } else {
            bw.Write(uhulohsa.Length);
            bw.Write(uhulohsa);
          }
        }

        return cipher.rcuhnxai(ms.ToArray(), key);
      }
    }

    /// <summary>
    /// Reads in exactly the Serialize order, after decrypting with the same key. Bad ciphertext or
    /// a truncated record lands in the catch and returns false.
    /// </summary>
    private bool Deserialize(byte[] data) {
      if (cjfovxov.agtmnqxl<byte>(data))
        return false;

      try {
        using (var br = new BinaryReader(new MemoryStream(cipher.rcuhnxaj(data, key)))) {
          storedTime = DateTime.FromBinary(br.ReadInt64());
          long ticks = br.ReadInt64();

          if (ticks > 0)
            storedDuration = TimeSpan.FromTicks(ticks);

          uhulohry = br.ReadString();
          uhulohrz = br.ReadString();
          uhulohsd = br.ReadInt32();

          int len = br.ReadInt32();

          // A length of zero or less yields an empty array rather than null.
          uhulohsa = (len > 0) ? br.ReadBytes(len) : new byte[0];
        }

        return true;
      } catch (Exception) { }

      return false;
    }
  }

  internal sealed class cjfovxnj : EventArgs {
    private readonly string name;
    private readonly cjfovxpx info;

    public cjfovxnj(string name, cjfovxpx info) {
      this.name = name;
      this.info = info;
    }
  }

  internal sealed class cjfovxnk {
    private string message;
    private Exception error;

    public string pvdoxalx {
      set { message = value; }
    }

    public Exception pvdoxaly {
      set { error = value; }
    }

    public cjfovxnk(string message, Exception error) {
      this.pvdoxalx = message;
      this.pvdoxaly = error;
    }
  }

  internal sealed class cjfovxnl {
    private readonly string name;
    private readonly cjfovxpv info;

    public cjfovxnl(string name, cjfovxpv info) {
      this.name = name;
      this.info = info;
    }
  }

  internal sealed class cjfovxnm {
    private string message;
    private Exception error;

    private string Message {
      set { message = value; }
    }

    private Exception Error {
      set { error = value; }
    }

    public cjfovxnm(string message, Exception error) {
      this.Message = message;
      this.Error = error;
    }
  }

  internal sealed class cjfovxnn : EventArgs {
    private readonly string name;
    private readonly cjfovxqf result;
    private readonly cjfovxjt license;

    public cjfovxnn(string name, cjfovxqf result, cjfovxjt license) {
      this.name = name;
      this.license = license;
      this.result = result;
    }
  }

  internal sealed class cjfovxno : EventArgs {
    private readonly string name;
    private readonly Exception error;

    public cjfovxno(string name, Exception error) {
      this.name = name;
      this.error = error;
    }
  }

  internal sealed class cjfovxnp {
    private readonly string text;
    private readonly DateTime? date;
    private readonly int firstNumber;
    private readonly int secondNumber;
    private cjfovxjt license;

    internal cjfovxjt chemnxkn {
      set { license = value; }
    }

    public cjfovxnp(cjfovxqb source) {
      firstNumber = source.cxwkpgtt;
      secondNumber = source.cxwkpgtu;
      text = source.cxwkpgtr;

      var ex = source.cxwkpgts;

      // Null when the source has no cxwkpgts value; otherwise it is converted through cdswefaz.
      this.date = (ex != null)
        ? new DateTime?(ex.cdswefaz())
        : default(DateTime?);
    }
  }

  internal sealed class cjfovxnq {
    private readonly int firstNumber;
    private readonly int secondNumber;
    private readonly string text;

    public cjfovxnq(cjfovxqd source) {
      firstNumber = source.xvxenpwy;
      secondNumber = source.xvxenpwz;
      text = source.xvxenpwx;
    }
  }

  internal sealed class cjfovxnr {
    private string firstText;
    private string secondText;
    private readonly Exception error;
    private readonly TimeSpan interval;
    private readonly DateTime time;
    private readonly int firstNumber;
    private readonly int secondNumber;

    internal string uleulnwd {
      set { firstText = value; }
    }

    internal string uleulnwe {
      set { secondText = value; }
    }

    public Exception uleulnwf
      { get { return error; } }

    public bool uleulnwg
      { get { return uleulnwf != null; } }

    public DateTime uleulnwh
      { get { return time; } }

    /// <summary>
    /// The success path copies the numbers and converts the interval and time from the source.
    /// error stays null, so uleulnwg is false.
    /// </summary>
    public cjfovxnr(cjfovxpz source) {
      firstNumber = source.mvjuwysj;
      interval = source.mvjuwysm.aqxydlui();
      time = source.mvjuwysl.cdswefaz();
      secondNumber = source.mvjuwysk;
    }

    /// <summary>
    /// Only this constructor sets error, so uleulnwg is true only here. interval and time keep
    /// their default values.
    /// </summary>
    public cjfovxnr(Exception error) {
      this.error = error;
    }
  }
}
