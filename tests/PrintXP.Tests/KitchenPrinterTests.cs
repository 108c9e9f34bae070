/*
 * Tests the POSUNIT lookup of kitchen printer ports and drivers. The constructor, which xUnit runs
 * before each test, replaces every POSUNIT row with three known ones. The tests then check which
 * port each printer point and POS id maps to.
 */
using Npgsql;
using PrintXP.POSPrinter;
using Xunit;
using ZENMETOR.Util;

namespace PrintXP.Tests
{
    public class KitchenPrinterTests
    {
        public KitchenPrinterTests()
        {
            // This station is POS 01 (PrintXP.ini).
            using (var connection = new NpgsqlConnection(clsConfig.setting("db")))
            {
                connection.Open();
                // Clearing first keeps rows from earlier runs out of the lookups.
                new NpgsqlCommand("DELETE FROM POSUNIT", connection).ExecuteNonQuery();
                foreach (string[] row in new[] { new[] { "KITCHEN", "01", CupsPdf.Queue }, new[] { "KITCHEN", "02", "COM9" },
                    new[] { "CHEF'S", "01", "LPT1" } })
                {
                    var insert = new NpgsqlCommand("INSERT INTO POSUNIT (BAS_PT, POS_ID, PORT) VALUES (@bas, @pos, @port)", connection);
                    insert.Parameters.AddWithValue("bas", row[0]);
                    insert.Parameters.AddWithValue("pos", row[1]);
                    insert.Parameters.AddWithValue("port", row[2]);
                    insert.ExecuteNonQuery();
                }
            }
        }

        [Fact]
        public void KitchenPrintPortIsTheStationsPortOfThatPrinterPoint()
        {
            // The trailing space still finds KITCHEN, and with no POS id given, this station's 01
            // row is used.
            Assert.Equal(CupsPdf.Queue, DocumentPrinter.GetKitchenPrintPort("KITCHEN "));
            Assert.Equal("COM9", DocumentPrinter.GetKitchenPrintPort("KITCHEN", "02"));
            Assert.Equal("", DocumentPrinter.GetKitchenPrintPort("BAR"));
            // The apostrophe in CHEF'S must not break the lookup.
            Assert.Equal("LPT1", DocumentPrinter.GetKitchenPrintPort("CHEF'S"));
        }

        [Fact]
        public void KitchenPrintDriverIsCheckedAgainstTheInstalledPrinters()
        {
            Assert.True(DocumentPrinter.CheckKitchenPrintDriver("KITCHEN"));
            // POS 02's port COM9 is not an installed printer, and BAR has no row.
            Assert.False(DocumentPrinter.CheckKitchenPrintDriver("KITCHEN", "02"));
            Assert.False(DocumentPrinter.CheckKitchenPrintDriver("BAR"));
        }
    }
}
