using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using Torsavex.Licensing;
using Xunit;

namespace Security.Tests
{
    [Collection("Console")]
    public class HardwareKeyTests
    {
        private sealed class FakeSystem : ISystemInformation
        {
            public string OperatingSystem => "os";
            public string SystemName { get; set; } = "host";
            public string SystemManufacturer => null;
            public string SystemProductName => null;
            public long TotalPhysicalMemory => 0;
            public long CurrentMemoryUsage => 0;
            public int ProcessorCount => 0;
            public int LogicalProcessorCount => 0;
            public string ProcessorId { get; set; } = "BFEBFBFF000906EA";
            public string ProcessorName => null;
            public string ProcessorType => null;
            public string ProcessorArchitecture => null;
            public string[] ProcessorFeatures => null;
            public string[] EthernetCards { get; set; } = new string[0];
            public string[] DiskSerialNumbers => null;
            public string MotherboardSerialNumber => null;
            public string BiosSerialNumber { get; set; } = "SERIAL-1";
            public IDictionary<string, object> DisplayProperties => null;
        }

        [Fact]
        public void KeyProgramPrintsThisMachinesKeyWithAndWithoutBios()
        {
            var program = System.Reflection.Assembly.Load("BeltaTo.Tools.Licensing.HardwarKeyGenerator");
            var withBios = ConsoleCapture.RunMain(program, "\n");
            var withoutBios = ConsoleCapture.RunMain(program, "\n", "--excludeBios");

            var key = Regex.Match(withBios, @"Your hardware key is : \n\n(\S+)").Groups[1].Value;
            var keyWithoutBios = Regex.Match(withoutBios, @"Your hardware key is : \n\n(\S+)").Groups[1].Value;
            Assert.Matches(@"^(\S{5}-){5}\S{4}$", key);
            Assert.NotEqual(key, keyWithoutBios);

            var machine = new BeltaTo.Tools.Licensing.Hardware.SystemInformation();
            var hash = KeyCodec.BuildHardwareKey(machine, HardwareComponents.Cpu | HardwareComponents.Bios, new byte[2]);
            var expected = KeyCodec.EncodeKey((int)(HardwareComponents.Bios | HardwareComponents.CPU | HardwareComponents.TotalPhysicalMemory), hash, new byte[2]);
            Assert.Equal(KeyCodec.SplitIntoGroups(expected, 5), key);
        }

        [Theory]
        [InlineData("hello", 0, "029bbd41b3a7d8cb191dae486a901e5b")]
        [InlineData("The quick brown fox jumps over the lazy dog", 531495873, "416fb0d741f32f6ce26f9e2fdde8f72e")]
        [InlineData("", 0, "00000000000000000000000000000000")]
        public void HashIsMurmur3X64With128Bits(string text, int seed, string hex)
        {
            var data = Encoding.UTF8.GetBytes(text);
            Assert.Equal(hex, Convert.ToHexString(new HashedGuidGenerator(seed).Update(data, 0, data.Length)).ToLowerInvariant());
        }

        [Fact]
        public void OnlyTheChosenComponentsEnterTheHash()
        {
            var system = new FakeSystem();
            var cpuBios = KeyCodec.BuildHardwareKey(system, HardwareComponents.Cpu | HardwareComponents.Bios, new byte[2]);
            var withMemory = KeyCodec.BuildHardwareKey(system, HardwareComponents.Cpu | HardwareComponents.Bios | HardwareComponents.TotalPhysicalMemory, new byte[2]);
            var cpuOnly = KeyCodec.BuildHardwareKey(system, HardwareComponents.Cpu, new byte[2]);
            Assert.Equal(cpuBios, withMemory);
            Assert.NotEqual(cpuBios, cpuOnly);

            system.SystemName = "other";
            Assert.Equal(cpuBios, KeyCodec.BuildHardwareKey(system, HardwareComponents.Cpu | HardwareComponents.Bios, new byte[2]));
            system.BiosSerialNumber = "SERIAL-2";
            Assert.NotEqual(cpuBios, KeyCodec.BuildHardwareKey(system, HardwareComponents.Cpu | HardwareComponents.Bios, new byte[2]));
            Assert.NotEqual(cpuBios, KeyCodec.BuildHardwareKey(new FakeSystem(), HardwareComponents.Cpu | HardwareComponents.Bios, new byte[] { 1, 0 }));
        }

        [Fact]
        public void AnEmptyComponentIsRefused()
        {
            var system = new FakeSystem { EthernetCards = new string[0] };
            Assert.Throws<InvalidOperationException>(() => KeyCodec.BuildHardwareKey(system, HardwareComponents.Ethernet, null));
            system.ProcessorId = "";
            Assert.Throws<InvalidOperationException>(() => KeyCodec.BuildHardwareKey(system, HardwareComponents.Cpu, null));
        }

        [Theory]
        [InlineData("ABCDEFGHIJKL", 5, "ABCDE-FGHIJ-KL")]
        [InlineData("ABCDEFGHIJ", 5, "ABCDE-FGHIJ")]
        [InlineData("ABCDEFGHIJ", 0, "ABCDEFGHIJ")]
        public void KeysAreGroupedWithDashes(string key, int size, string grouped)
        {
            Assert.Equal(grouped, KeyCodec.SplitIntoGroups(key, size));
        }

        [Fact]
        public void NegativeGroupSizeIsRefused()
        {
            Assert.Throws<ArgumentOutOfRangeException>(() => KeyCodec.SplitIntoGroups("ABC", -1));
        }

        [Fact]
        public void MalformedKeysAreRefused()
        {
            Assert.False(KeyCodec.ValidateKey("SHORT", new byte[16], new byte[0]));
            Assert.Equal(-1, KeyCodec.ParseKeyValue("SHORT"));
            Assert.Empty(KeyCodec.HexToBytes("SHORT"));
            Assert.Throws<ArgumentException>(() => HardwareId.IsValid(""));

            var hash = KeyCodec.BuildHardwareKey(new FakeSystem(), HardwareComponents.Cpu, new byte[2]);
            var key = KeyCodec.EncodeKey((int)HardwareComponents.Cpu, hash, new byte[2]);
            var tampered = key.Substring(0, key.Length - 1) + (key[key.Length - 1] == 's' ? '3' : 's');
            Assert.False(KeyCodec.ValidateKey(tampered, hash, new byte[2]));
            Assert.False(KeyCodec.ValidateKey(key, KeyCodec.BuildHardwareKey(new FakeSystem { ProcessorId = "X" }, HardwareComponents.Cpu, new byte[2]), new byte[2]));
        }
    }
}
