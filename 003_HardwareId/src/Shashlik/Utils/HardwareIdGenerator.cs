/*
 * Builds and checks a hardware ID string from the HardwareInfo object registered in
 * ConfigRegistry. Simple chooses a bit mask, used as the Prefix, that records which hardware
 * fields are present. GetHardwareId passes that prefix and the Value bytes to HardwareIdExtensions
 * to derive a key, encode it as Base32 and format it. VerifyHardwareId reads the prefix and key
 * back out of the string, derives the key again from the current hardware info, and lets
 * DecyptAndCheck produce the result. Every path that needs hardware info throws when none is
 * registered.
 */
using System;

////ReSharper disable CheckNamespace 
////ReSharper disable UnusedMember.Local
namespace Shashlik.Utils
{
    /// <summary>
    /// 硬件id生成器
    /// </summary>
    internal sealed class HardwareIdGenerator
    {
        private byte[] _value;
        private int    _prefix;

        /// <summary>
        /// 构造函数
        /// </summary>
        public HardwareIdGenerator()
        {
            // The default prefix 32 is the same bit, 0x20, that Simple assigns when only UUID is
            // available.
            Prefix = 32;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="prefix"></param>
        public HardwareIdGenerator(int prefix)
        {
            Prefix = prefix;
        }

        /// <summary>
        /// 返回的数据块
        /// </summary>
        public byte[] Value
        {
            get { return _value; }
            set { _value = value; }
        }

        /// <summary>
        /// 缀值
        /// </summary>
        public int Prefix
        {
            get { return _prefix; }
            set { _prefix = value; }
        }

        /// <summary>
        /// 硬件标记概要
        /// </summary>
        public static HardwareIdGenerator Simple()
        {
            // The CPU, board, BIOS date and system drive bits accumulate together. MAC, drive list
            // and UUID are each tried only while the mask is still zero, so at most one of them is
            // used, and only when none of the first four is present. Example: with CPU and system
            // drive present, the mask is 0x40 | 0x10 = 0x50 and the MAC is ignored.
            int strength   = 0x00;
            var hardwareId = GetConfig();
            if (!string.IsNullOrEmpty(hardwareId.CpuId))
            {
                strength |= 0x40; // cpu
            }

            if (!string.IsNullOrEmpty(hardwareId.BiosBoard))
            {
                strength |= 0x01; // 主板  bios
            }

            if (!string.IsNullOrEmpty(hardwareId.BiosDate))
            {
                strength |= 0x08; // BiosDate
            }

            if (!string.IsNullOrEmpty(hardwareId.SystemDrive))
            {
                strength |= 0x10; // SystemDrive
            }

            if (strength == 0x00)
            {
                if (CollectionExtensions.HasItems<string>(hardwareId.MacAddress))
                {
                    strength |= 0x02; // MAC
                }
            }

            if (strength == 0x00)
            {
                if (CollectionExtensions.HasItems<string>(hardwareId.Drive))
                {
                    strength |= 0x04; // drive
                }
            }

            if (strength == 0x00)
            {
                if (!string.IsNullOrEmpty(hardwareId.UUID))
                {
                    strength |= 0x20; // UUID
                }
            }

            if (strength == 0x00)
            {
                // Reached when no usable hardware field was found.
                throw new InvalidOperationException("g7plWmeBo: g7plWmeBp");
            }

            return new HardwareIdGenerator(strength);
        }

        /// <summary>
        /// 获取硬件id
        /// </summary>
        public string GetHardwareId(int splitLength = 5)
        {
            // Value is passed as it is and stays null unless it was set.
            return HardwareIdExtensions.FormatWithSplit(BuildHardwareId(Prefix, Value), splitLength);
        }

        /// <summary>
        /// 验证硬件id合法性
        /// </summary>
        /// <param name="hardwareId"></param>
        /// <returns></returns>
        public static bool VerifyHardwareId(string hardwareId)
        {
            if (string.IsNullOrEmpty(hardwareId))
            {
                throw new ArgumentException("g7plWmeBq");
            }

            var config = GetConfig();

            // The prefix and key come from the string itself, but the hardware info is read fresh,
            // so the result depends on the machine doing the verification.
            var prefix             = HardwareIdExtensions.DecyptFromBase32(hardwareId);
            var privateKey         = HardwareIdExtensions.KeyFromBase32(hardwareId);
            var strengthPrivateKey = HardwareIdExtensions.GenPrivateKey(config, prefix, privateKey);

            return HardwareIdExtensions.DecyptAndCheck(hardwareId, strengthPrivateKey, privateKey);
        }

        private string BuildHardwareId(int prefix, byte[] privateKey)
        {
            var strengthPrivateKey = HardwareIdExtensions.GenPrivateKey(GetConfig(), prefix, privateKey);
            return HardwareIdExtensions.EncyptToBase32(prefix, strengthPrivateKey, privateKey);
        }

        private static HardwareInfo GetConfig()
        {
            // A plain cast: if an object of another type were registered under this key, it would
            // throw InvalidCastException here.
            var hardwareId = (HardwareInfo) ConfigRegistry.Instance.Resolve(typeof(HardwareInfo));
            if (hardwareId == null)
            {
                throw new InvalidOperationException("g7plWmeBr");
            }

            return hardwareId;
        }
    }
}
