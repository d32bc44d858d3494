using System;
using System.IO;
using System.Linq;
using System.Text;
using BeltaTo.Tools.Licensing.Hardware;
using Torsavex.Licensing;
using Xunit;

namespace Security.Tests
{
    [Collection("Console")]
    public class LicenseCheckTests
    {
        private const string LicenseFile = "C:\\BeltaTo\\Licenses\\BeltaTo.licenses";

        private const string Licence =
            "<Licenses xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">" +
            "<License Id=\"L-1\" Type=\"Standard\" ExpireDate=\"2031-01-01T00:00:00Z\">" +
            "<Licensee Name=\"ACME\" />" +
            "<Restrictions>" +
            "<Restriction xsi:Type=\"Torsavex.Licensing.TrialRestriction\" Id=\"T-1\" ExpireDate=\"2030-01-01T00:00:00Z\" />" +
            "<Restriction xsi:Type=\"Torsavex.Licensing.HardwareRestriction\" Id=\"H-1\"><HardwareKey>AAAAA-BBBBB</HardwareKey></Restriction>" +
            "</Restrictions>" +
            "</License>" +
            "<Signature><Provider Name=\"ECDsaSignature\" /><SignatureValue>AQID</SignatureValue></Signature>" +
            "</Licenses>";

        private static (bool, string) CheckIn(string licence)
        {
            var folder = Directory.CreateTempSubdirectory();
            var oldFolder = Directory.GetCurrentDirectory();
            var output = new StringWriter();
            var oldOut = Console.Out;
            try
            {
                if (licence != null)
                    File.WriteAllText(Path.Combine(folder.FullName, LicenseFile), licence);
                Directory.SetCurrentDirectory(folder.FullName);
                Console.SetOut(output);
                return (new LicenseChecker().CheckLicense(), output.ToString());
            }
            finally
            {
                Console.SetOut(oldOut);
                Directory.SetCurrentDirectory(oldFolder);
                folder.Delete(true);
            }
        }

        [Fact]
        public void ExampleReportsMissingFileAndFailsValidation()
        {
            var (valid, output) = CheckIn(null);
            Assert.False(valid);
            Assert.Equal(LicenseFile + " not found" + "The license has a bad format." + Environment.NewLine, output);
        }

        [Fact]
        public void ExampleRefusesALicenceWhoseSignatureDoesNotVerify()
        {
            var (valid, output) = CheckIn(Licence);
            Assert.False(valid);
            Assert.Equal("The license's signature could not be validated." + Environment.NewLine, output);
        }

        [Fact]
        public void PublicKeyIsAP256PointInTheLibrarysBase32()
        {
            var point = new Base32Encoding().Decode("EI2QX4DGYXNWP2BBRVNOD35SM7ENRM7I6RJGPR556ZZLDKMGGQBWSUTOQ22BQHMYSFDFKKDKIOIPTRL6F7QSSWFBB7NG3KP2HXGGO2YG");
            Assert.Equal(65, point.Length);
            var curve = Org.BouncyCastle.Asn1.Sec.SecNamedCurves.GetByOid(Org.BouncyCastle.Asn1.Sec.SecObjectIdentifiers.SecP256r1).Curve;
            Assert.True(curve.DecodePoint(point).IsValid());
        }

        [Fact]
        public void ParserReadsTheLicence()
        {
            var parser = new XmlLicenseParser(new CoreLicenseFactory());
            parser.Parse(Licence);

            var license = Assert.Single(parser.Licenses);
            Assert.Equal("L-1", license.Id);
            Assert.Equal("Standard", license.Type);
            Assert.Equal("ACME", license.Licensee.Name);
            Assert.Equal(new DateTime(2031, 1, 1, 0, 0, 0, DateTimeKind.Utc), license.ExpireDate);
            var trial = Assert.IsType<TrialRestriction>(license.Restrictions.First());
            Assert.Equal("T-1", trial.Id);
            Assert.Equal(new DateTime(2030, 1, 1, 0, 0, 0, DateTimeKind.Utc), trial.ExpireDate);
            Assert.Equal("AAAAA-BBBBB", license.Restrictions.OfType<HardwareRestriction>().Single().HardwareKey);
            Assert.IsType<ECDsaSignature>(parser.SignatureProvider);
            Assert.Equal(new byte[] { 1, 2, 3 }, parser.SignatureValue);
        }

        // Records what it is asked to verify and refuses it, as every real provider does here.
        private sealed class RecordingProvider : ISignatureProvider
        {
            public byte[] Data;

            public bool Verify(byte[] data, byte[] signature)
            {
                Data = data;
                return false;
            }
        }

        [Fact]
        public void ManagerVerifiesTheDocumentWithoutItsSignature()
        {
            const string signature = "<Signature><Provider Name=\"ECDsaSignature\" /><SignatureValue>AQID</SignatureValue></Signature>";
            const string license = "<License Id=\"ok\" />";
            var provider = new RecordingProvider();
            var manager = new XmlLicenseManager { SignatureProvider = provider };

            var error = Assert.Throws<TorsavexLicenseException>(() => manager.Validate("<Licenses>" + license + signature + "</Licenses>"));
            Assert.Equal(LicenseStatus.InvalidSignature, error.Status);
            Assert.Equal("<?xml version=\"1.0\" encoding=\"utf-8\"?><Licenses>" + license + "</Licenses>", Encoding.UTF8.GetString(provider.Data));
            error = Assert.Throws<TorsavexLicenseException>(() => manager.Validate("<Licenses>" + license + "</Licenses>"));
            Assert.Equal(LicenseStatus.NoSignature, error.Status);
        }

        [Theory]
        [InlineData("<Licenses><License Id=\"L-1\" /></Licenses")]
        [InlineData("<Licenses><License><Restrictions><Restriction Id=\"R\" /></Restrictions></License></Licenses>")]
        [InlineData("<Licenses xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"><License><Restrictions><Restriction xsi:Type=\"Unknown\" /></Restrictions></License></Licenses>")]
        public void MalformedLicencesAreLicenceFailures(string xml)
        {
            Assert.ThrowsAny<LicenseException>(() => new XmlLicenseParser(new CoreLicenseFactory()).Parse(xml));
        }

        [Fact]
        public void HardwareRestrictionRefusesAKeyNotMadeOnThisMachine()
        {
            LicenseServices.Current.AddService(typeof(ISystemInformation), new BeltaTo.Tools.Licensing.Hardware.SystemInformation());
            var key = KeyCodec.SplitIntoGroups(KeyCodec.EncodeKey((int)(HardwareComponents.Cpu | HardwareComponents.Bios), new byte[16], new byte[2]), 5);
            var license = new XmlLicense("") { Id = "L-1" };
            license.Restrictions.Add(new HardwareRestriction { HardwareKey = key });

            var result = LicenseReader.ValidateLicense(license, new DefaultLicenseContext(), null, null);
            Assert.False(result.IsValid());
            Assert.Equal("HardwareRestriction", result.RestrictionName);
        }

        [Theory]
        [InlineData(-1, true)]
        [InlineData(10, false)]
        public void TrialRestrictionEndsAtItsExpireDate(int days, bool expired)
        {
            var trial = new TrialRestriction { Id = "T-1", ExpireDate = DateTime.UtcNow.AddDays(days) };

            var result = trial.Validate(new DefaultLicenseContext(), null, null);
            if (expired)
            {
                Assert.Equal(ValidationResult.Expired, result);
                Assert.Null(trial.TimeLeft);
            }
            else
            {
                Assert.Equal(ValidationResult.Ok, result);
                Assert.InRange(trial.TimeLeft.Value, TimeSpan.FromDays(days - 0.01), TimeSpan.FromDays(days));
            }
        }
    }
}
