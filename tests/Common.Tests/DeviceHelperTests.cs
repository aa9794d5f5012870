/*
 * Checks DeviceHelper, which reads a barcode and a quantity from each row of a device file in
 * several formats, sums an inventory file by code, writes export headers and rows, and hashes
 * strings. Each import case calls both GetBarcode and GetQuantity on the same row, so the two
 * readers must agree on how a row is split. The export test sets the current culture to invariant
 * and restores it in finally, so the expected decimal points do not depend on the machine.
 */
using System.Collections.Generic;
using System.Globalization;
using Common.Enum;
using Common.Helper;
using Common.Model;
using Xunit;

namespace Common.Tests
{
    public class DeviceHelperTests
    {
        [Fact]
        public void ImportReadsBarcodeAndQuantityOfAGenericRow()
        {
            // A row with a pipe splits into the barcode before it and the quantity after it.
            Assert.Equal("8001234567890", DeviceHelper.GetBarcode("8001234567890|5", DeviceImportType.Generico));
            Assert.Equal(5, DeviceHelper.GetQuantity("8001234567890|5", DeviceImportType.Generico));
        }

        /// <summary>
        /// A missing or unreadable quantity is expected to count as 1. One format drops the leading
        /// zeros of a padded barcode. The long fixed-width row is read by position, and the row
        /// with a cast type value is read from fields separated by spaces.
        /// </summary>
        [Theory]
        [InlineData(DeviceImportType.Strixus, "8001234567890|12", "8001234567890", 12)]
        [InlineData(DeviceImportType.MOVI, "8001234567890|x", "8001234567890", 1)]
        [InlineData(DeviceImportType.Generico, "8001234567890", "8001234567890", 1)]
        [InlineData(DeviceImportType.MOVI, "0000012345678|3", "12345678", 3)]
        [InlineData(DeviceImportType.OASI, "I0000000000000000000000800123456789000004201", "8001234567890", 42)]
        [InlineData(DeviceImportType.OASI, "8001234567890,7", "8001234567890", 7)]
        [InlineData(DeviceImportType.OASI, "8001234567890", "8001234567890", 1)]
        [InlineData(DeviceImportType.Sacos, "0000000123456 12", "123456", 12)]
        [InlineData(DeviceImportType.Sacos, "0000000123456", "123456", 1)]
        [InlineData(DeviceImportType.BrandOne, "ART  800123456789000 9", "8001234567890", 9)]
        [InlineData((DeviceImportType)99, "8001234567890       15", "8001234567890", 15)]
        public void EachFormatReadsItsFields(DeviceImportType type, string row, string barcode, int quantity)
        {
            Assert.Equal(barcode, DeviceHelper.GetBarcode(row, type));
            Assert.Equal(quantity, DeviceHelper.GetQuantity(row, type));
        }

        [Theory]
        [InlineData(DeviceImportType.Generico, "  ")]
        [InlineData(DeviceImportType.OASI, "i-short")]
        [InlineData(DeviceImportType.BrandOne, "ART")]
        public void AnInvalidRowGivesNoBarcodeAndNoQuantity(DeviceImportType type, string row)
        {
            // An invalid row gives an empty barcode, not null, and a quantity of 0.
            Assert.Equal("", DeviceHelper.GetBarcode(row, type));
            Assert.Equal(0, DeviceHelper.GetQuantity(row, type));
        }

        [Fact]
        public void CisInventoryCumulatesByCodeAndListsInvalidRows()
        {
            var invalid = new List<string>();
            // Quantities of the same code add up: 2.5 plus 0.25 gives 2.75 for code 123456. The
            // empty row is skipped without being listed, while the row that does not parse is
            // listed as invalid. The result keeps the order in which each code first appears.
            var result = DeviceHelper.ReadCisInventory(new[] { "123456000002.500", "", "654321000001.0", "not a row", "123456000000.250" }, invalid);

            Assert.Equal(new[] { new KeyValuePair<string, double>("123456", 2.75), new KeyValuePair<string, double>("654321", 1) }, result);
            Assert.Equal(new[] { "not a row" }, invalid);
        }

        [Fact]
        public void ExportWritesTheHeaderAndRowsOfEachFormat()
        {
            var culture = CultureInfo.CurrentCulture;
            // Invariant culture makes the expected decimals use a point. The finally block
            // restores the old culture even when an assertion fails.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                var item = new ItemForExportDeviceModel { Barcode = "8001234567890", Description = "Pasta", Quantity = 3, Price = 1.5 };
                Assert.Equal("Barcode|Descrizione|Stock|Prezzo|Note", DeviceHelper.GetHeaderExport(DeviceImportType.MOVI));
                Assert.Null(DeviceHelper.GetHeaderExport(DeviceImportType.Generico));
                // Quantity and price get two decimals. One format adds a trailing note field,
                // another writes no row at all, and an item without a barcode gives null.
                Assert.Equal("8001234567890|Pasta|3.00|1.50|.", DeviceHelper.GetExportRow(DeviceImportType.MOVI, item));
                Assert.Equal("8001234567890|Pasta|3.00|1.50", DeviceHelper.GetExportRow(DeviceImportType.Strixus, item));
                Assert.Null(DeviceHelper.GetExportRow(DeviceImportType.BrandOne, item));
                Assert.Null(DeviceHelper.GetExportRow(DeviceImportType.MOVI, new ItemForExportDeviceModel { Description = "no barcode" }));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void HashStringIsTheSha256InHex()
        {
            // The expected value is the SHA-256 of "abc", written in lowercase hex.
            Assert.Equal("ba7816bf8f01cfea414140de5dae2223b00361a396177a9cb410ff61f20015ad", DeviceHelper.GetHashString("abc"));
        }
    }
}
