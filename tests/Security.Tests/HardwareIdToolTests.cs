extern alias HardwareIdTool;

using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using Torsavex.Licensing;
using Xunit;
using IdModule = HardwareIdTool::HardwareId.IdModule;
using CommandLineHandler = HardwareIdTool::CommandLineHandler;
using CommandLineParser = HardwareIdTool::CommandLineParser;

namespace Security.Tests
{
    [Collection("Console")]
    public class HardwareIdToolTests
    {
        // The tool runs in its own process, as from the shell: its logger and options are process-wide.
        private static (int ExitCode, string Output) RunTool(params string[] args)
        {
            var start = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
            {
                RedirectStandardOutput = true,
                UseShellExecute = false
            };
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "HardwareId.dll"));
            foreach (var arg in args)
            {
                start.ArgumentList.Add(arg);
            }
            using (var process = Process.Start(start))
            {
                var output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return (process.ExitCode, output);
            }
        }

        [Fact]
        public void ToolPrintsThisMachinesIdFromItsSystemNameAndTheKeyInHex()
        {
            var (exitCode, output) = RunTool();
            Assert.Equal(0, exitCode);

            var hash = KeyCodec.BuildHardwareKey(new LinuxSystemInformation(), HardwareComponents.SystemName, null);
            var expected = KeyCodec.SplitIntoGroups(KeyCodec.EncodeKey((int)HardwareComponents.SystemName, hash, null), 5);
            Assert.Matches(@"^(\S{5}-){4}\S{5}$", expected);
            Assert.Equal(expected + Environment.NewLine, output);

            var program = typeof(IdModule).Assembly;
            IdModule.Instance.Key = new byte[] { 0x0A, 0xF1 };
            try
            {
                var lines = ConsoleCapture.RunMain(program, "").Split(Environment.NewLine);
                Assert.Matches(@"^(\S{5}-){6}\S$", lines[0]);
                Assert.Equal("0AF1", lines[1]);
            }
            finally
            {
                IdModule.Instance.Key = null;
            }
        }

        [Theory]
        [InlineData("/s60877:0x01")]
        [InlineData("/s59129s62659:value")]
        public void AnOptionOrValueNoDefinitionCarriesEndsInAnErrorAndExitCodeOne(string arg)
        {
            var (exitCode, output) = RunTool(arg);
            Assert.Equal(1, exitCode);
            Assert.StartsWith("Error: ", output);
        }

        [Fact]
        public void AShellCommandThatOutlivesItsTimeoutFails()
        {
            // The tool reads this machine's facts through LinuxShell.
            Assert.Throws<TimeoutException>(() => LinuxShell.RunCommand("sleep 5", 1000));
        }

        [Fact]
        public void CombinedSwitchesSetEachOption()
        {
            var parser = new CommandLineParser(11);
            Assert.True(parser.Parse(new[] { "--ab" }, "a", "b"));
            Assert.Equal(1, parser["a"]);
            Assert.Equal(1, parser["b"]);
            Assert.Empty(parser.InvalidParameters);
        }

        [Theory]
        [InlineData("s61399", 127)]
        [InlineData("S58575", 1)]
        [InlineData("s59279", 32)]
        public void ComponentNamesSetTheirBits(string name, int mask)
        {
            var options = new IdModule();
            Assert.True(CommandLineHandler.ParseComponent(options, name));
            Assert.Equal(mask, options.Components);
            Assert.False(CommandLineHandler.ParseComponent(options, "cpu"));
        }
    }
}
