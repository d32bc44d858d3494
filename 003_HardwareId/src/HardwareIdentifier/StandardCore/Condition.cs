/*
 * Plain option holders for hardware identification. HardwareSourceOptions says which hardware
 * sources to read and HardwareCheckOptions which to check. HardwareSettings pairs the two, and
 * HardwareQuery adds enable, cache, WMI and exclusion switches. Each class assigns every field a
 * default in its constructor, so a freshly built instance has no null lists or option objects. All
 * properties are set-only, so the stored values cannot be read back through these members.
 */
namespace HardwareIdentifier.StandardCore
{
    /// <summary>
    /// ハードウェア取得元オプション
    /// </summary>
    internal sealed class HardwareSourceOptions
    {
        private bool useNetworkRequest;

        private bool useHardwareUuid;

        /// <summary>
        /// Starts as an empty list rather than null. The setter stores the caller's list itself,
        /// not a copy, so later changes to that list are seen here; physicalDiskSerials and
        /// physicalDrives behave the same.
        /// </summary>
        private System.Collections.Generic.List<string> macAddresses;

        private bool useSystemUuid;

        private bool useMotherboardSerial;

        private bool useProcessorId;

        private System.Collections.Generic.List<string> physicalDiskSerials;

        private bool usePhysicalDiskModel;

        private System.Collections.Generic.List<string> physicalDrives;

        /// <summary>
        /// ネットワークリクエストフィールド
        /// </summary>
        public bool UseNetworkRequest
        {
            // Like every setter in this file, it only stores the value without validation, so null
            // lists and option objects are accepted after construction.
            set => this.useNetworkRequest = value;
        }

        /// <summary>
        /// ハードウェアUUIDフィールド
        /// </summary>
        public bool UseHardwareUuid
        {
            set => this.useHardwareUuid = value;
        }

        /// <summary>
        /// マカドレスリスト
        /// </summary>
        public System.Collections.Generic.List<string> MacAddresses
        {
            set => this.macAddresses = value;
        }

        /// <summary>
        /// システムUUIDフィールド
        /// </summary>
        public bool UseSystemUuid
        {
            set => this.useSystemUuid = value;
        }

        /// <summary>
        /// マザーボードシリアルフィールド
        /// </summary>
        public bool UseMotherboardSerial
        {
            set => this.useMotherboardSerial = value;
        }

        /// <summary>
        /// プロセッサーフィールド
        /// </summary>
        public bool UseProcessorId
        {
            set => this.useProcessorId = value;
        }

        /// <summary>
        /// 物理HDDシリアルフィールド
        /// </summary>
        public System.Collections.Generic.List<string> PhysicalDiskSerials
        {
            set => this.physicalDiskSerials = value;
        }

        /// <summary>
        /// 物理HDDモデルフィールド
        /// </summary>
        public bool UsePhysicalDiskModel
        {
            set => this.usePhysicalDiskModel = value;
        }

        /// <summary>
        /// 物理ドライブフィールド
        /// </summary>
        public System.Collections.Generic.List<string> PhysicalDrives
        {
            set => this.physicalDrives = value;
        }

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public HardwareSourceOptions()
        {
            // Defaults: network request, hardware UUID, system UUID and motherboard serial are on;
            // processor ID and physical disk model are off; the three lists are empty.
            this.UseNetworkRequest = true;
            this.UseHardwareUuid = true;
            this.MacAddresses = new System.Collections.Generic.List<string>();
            this.UseSystemUuid = true;
            this.UseMotherboardSerial = true;
            // Processor ID is opt-in, unlike the other single-value sources, which start enabled.
            this.UseProcessorId = false;
            this.PhysicalDiskSerials = new System.Collections.Generic.List<string>();
            this.UsePhysicalDiskModel = false;
            this.PhysicalDrives = new System.Collections.Generic.List<string>();
        }
    }

    /// <summary>
    /// ハードウェア検証オプション
    /// </summary>
    internal sealed class HardwareCheckOptions
    {
        /// <summary>
        /// Each check flag here starts true, so a check is disabled only by setting its property to
        /// false after construction.
        /// </summary>
        private bool checkNetworkAdapters;

        private bool checkNetworkRequestDirect;

        private bool checkMacAddresses;

        private bool checkCpuId;

        private bool checkSystemUuid;

        private bool checkPhysicalDiskSerial;

        private bool checkPhysicalDiskModel;

        /// <summary>
        /// ネットワークアダプタフィールド
        /// </summary>
        public bool CheckNetworkAdapters
        {
            set => this.checkNetworkAdapters = value;
        }

        /// <summary>
        /// ウィンドウズネットリクエストダイレクトフィールド
        /// </summary>
        public bool CheckNetworkRequestDirect
        {
            set => this.checkNetworkRequestDirect = value;
        }

        /// <summary>
        /// マカドレスコレクションフィールド
        /// </summary>
        public bool CheckMacAddresses
        {
            set => this.checkMacAddresses = value;
        }

        /// <summary>
        /// CPUIDフィールド
        /// </summary>
        public bool CheckCpuId
        {
            set => this.checkCpuId = value;
        }

        /// <summary>
        /// システムUUIDフィールド
        /// </summary>
        public bool CheckSystemUuid
        {
            set => this.checkSystemUuid = value;
        }

        /// <summary>
        /// 物理ドライブ情報シリアル番号フィールド
        /// </summary>
        public bool CheckPhysicalDiskSerial
        {
            set => this.checkPhysicalDiskSerial = value;
        }

        /// <summary>
        /// 物理ドライブ情報モデルフィールド
        /// </summary>
        public bool CheckPhysicalDiskModel
        {
            set => this.checkPhysicalDiskModel = value;
        }

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public HardwareCheckOptions()
        {
            // All seven checks are on by default.
            this.CheckNetworkAdapters = true;
            this.CheckNetworkRequestDirect = true;
            this.CheckMacAddresses = true;
            this.CheckCpuId = true;
            this.CheckSystemUuid = true;
            this.CheckPhysicalDiskSerial = true;
            this.CheckPhysicalDiskModel = true;
        }
    }

    /// <summary>
    /// ハードウェア設定
    /// </summary>
    internal sealed class HardwareSettings
    {
        /// <summary>
        /// Both option objects are built fresh in the constructor, so this settings object shares
        /// neither with any other instance.
        /// </summary>
        private HardwareSourceOptions sources;

        private HardwareCheckOptions checks;

        /// <summary>
        /// 取得元オプション
        /// </summary>
        public HardwareSourceOptions Sources
        {
            set => this.sources = value;
        }

        /// <summary>
        /// 検証オプション
        /// </summary>
        public HardwareCheckOptions Checks
        {
            set => this.checks = value;
        }

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public HardwareSettings()
        {
            // HardwareQuery builds its own separate option objects, so changing one object's
            // options does not change the other's.
            this.Sources = new HardwareSourceOptions();

            this.Checks = new HardwareCheckOptions();
        }
    }

    /// <summary>
    /// ハードウェアクエリ
    /// </summary>
    internal sealed class HardwareQuery
    {
        /// <summary>
        /// isEnabled, useCache and useWmi all start true in the constructor.
        /// </summary>
        private bool isEnabled;

        private bool useCache;

        private bool useWmi;

        /// <summary>
        /// Starts as an empty list, not null.
        /// </summary>
        private System.Collections.Generic.List<string> exclusions;

        /// <summary>
        /// These hold option objects of the same types as in HardwareSettings, but separate
        /// instances.
        /// </summary>
        private HardwareSourceOptions sources;

        private HardwareCheckOptions checks;

        public bool IsEnabled
        {
            set => this.isEnabled = value;
        }

        public bool UseCache
        {
            set => this.useCache = value;
        }

        public bool UseWmi
        {
            set => this.useWmi = value;
        }

        public System.Collections.Generic.List<string> Exclusions
        {
            set => this.exclusions = value;
        }

        /// <summary>
        /// 取得元オプション
        /// </summary>
        public HardwareSourceOptions Sources
        {
            set => this.sources = value;
        }

        /// <summary>
        /// 検証オプション
        /// </summary>
        public HardwareCheckOptions Checks
        {
            set => this.checks = value;
        }

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public HardwareQuery()
        {
            // A bare new HardwareQuery carries the same source and check defaults as a bare
            // HardwareSettings, plus enabled, WMI and cache switched on and no exclusions.
            this.IsEnabled = true;
            this.UseWmi = true;
            this.UseCache = true;
            this.Sources = new HardwareSourceOptions();
            this.Checks = new HardwareCheckOptions();
            this.Exclusions = new System.Collections.Generic.List<string>();
        }
    }
}
