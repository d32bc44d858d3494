using System.Linq;
using Torsavex.Licensing;
using Xunit;

namespace Security.Tests
{
    public class RestrictionParsingTests
    {
        [Fact]
        public void ParserReadsDomainAndBetaRestrictions()
        {
            var parser = new XmlLicenseParser(new CoreLicenseFactory());
            parser.Parse(
                "<Licenses xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"><License Id=\"L-1\"><Restrictions>" +
                "<Restriction xsi:Type=\"Torsavex.Licensing.DomainRestriction\" Id=\"D-1\"><DomainRestriction domain=\"example.org\" namespace=\"ns\" role=\"admin\" /></Restriction>" +
                "<Restriction xsi:Type=\"Torsavex.Licensing.BetaRestriction\" Id=\"B-1\"><BetaRestriction buildType=\"nightly\" /><recentChanges>fixes</recentChanges></Restriction>" +
                "</Restrictions></License></Licenses>");

            var restrictions = Assert.Single(parser.Licenses).Restrictions;
            var domain = restrictions.OfType<DomainRestriction>().Single();
            Assert.Equal("example.org", domain.Domain);
            Assert.Equal("admin", domain.Role);
            var beta = restrictions.OfType<BetaRestriction>().Single();
            Assert.Equal("nightly", beta.BuildType);
            Assert.Equal("fixes", beta.RecentChanges);
        }
    }
}
