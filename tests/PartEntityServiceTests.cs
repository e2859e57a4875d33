using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using Fenromex.SP.Innovator.Bdc.PartBdcModel;
using Xunit;

namespace Fenromex.SP.Innovator.Bdc.Tests
{
    /// <summary>
    /// Each test starts the Innovator server stand-in on its own data; being in one class, they don't run at once.
    /// </summary>
    public class PartEntityServiceTests
    {
        private static readonly string m_sample = Path.Combine(AppContext.BaseDirectory, "InnovatorSolutions.xml");

        [Fact]
        public void ReadList_gives_every_part_with_its_values_parsed_in_any_culture_and_logs_out()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            // Under de-DE the decimal separator is a comma, so the 12.50m check below holds only
            // where values are parsed independently of the current culture.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            using (HttpListener server = InnovatorServer.Server.Start(m_sample))
            {
                // ToArray makes every read happen while de-DE is still current; the culture is put
                // back straight after.
                PartEntity[] parts = PartEntityService.ReadList().ToArray();
                CultureInfo.CurrentCulture = culture;

                // Zero means each ValidateUser was matched by a LogOff; the counter is static and
                // shared, which is why these tests must not run at once.
                Assert.Equal(0, InnovatorServer.Server.OpenSessions);

                Assert.Equal(new[] { "P-1001", "P-1002", "P-1003" }, parts.Select(p => p.item_number));
                PartEntity housing = parts[0];
                Assert.Equal("6A1D6C4B2F8E4F0B9C3E7D5A1B2C3D4E", housing.id);
                Assert.Equal(12.50m, housing.cost);
                Assert.Equal(new DateTime(2025, 3, 14, 9, 21, 0), housing.created_on);
                Assert.Equal("Innovator Admin", housing.created_by_id);
                Assert.Equal("A", housing.revision);
                Assert.True(housing.is_current);
                Assert.False(parts[1].is_current);
                Assert.Null(housing.weight);
                Assert.Null(parts[2].cost);
                Assert.Null(parts[2].created_on);
            }
        }

        [Fact]
        public void ReadItem_finds_a_part_by_its_id_in_any_case_and_null_for_an_unknown_id()
        {
            using (HttpListener server = InnovatorServer.Server.Start(m_sample))
            {
                Assert.Equal("Bracket", PartEntityService.ReadItem("8f2e4a6c1d3b4e5f9a7c2b4d6e8f0a1b").name);
                Assert.Null(PartEntityService.ReadItem("00000000000000000000000000000000"));
            }
        }

        [Fact]
        public void A_refused_login_throws_SecurityException()
        {
            string data = Path.GetTempFileName();
            File.WriteAllText(data, File.ReadAllText(m_sample).Replace("4ef62f3ef91bfc8b0474b1bf81c5f4cb", "5f933566e6a228758725650790720349"));
            using (HttpListener server = InnovatorServer.Server.Start(data))
            {
                SecurityException refused = Assert.Throws<SecurityException>(() => PartEntityService.ReadList());
                Assert.Equal("The requested login failed for user admin.", refused.Message);
            }
            File.Delete(data);
        }
    }
}
