using System.Linq;
using Common.Enum;
using Common.Model;
using Common.Model.Filter;
using Server;
using Xunit;

namespace Common.Tests
{
    using Service = Client.Services.Service;

    public class MasterDataServiceTests : System.IDisposable
    {
        /// <summary>
        /// xUnit builds a new class instance per fact, so every test starts and owns a separate
        /// server.
        /// </summary>
        readonly ErpServer _server = StandIn.Start();
        readonly Service _service;

        /// <summary>
        /// Runs after the field initializer, so the server URL is already bound when the Service is
        /// built.
        /// </summary>
        public MasterDataServiceTests() => _service = new Service(_server.Url);

        /// <summary>
        /// Stops the server after each fact so its port and listener are released.
        /// </summary>
        public void Dispose() => _server.Dispose();

        [Fact]
        public void Nations()
        {
            NationModel italy = _service.AddOrUpdateNation(new NationModel { Description = "Itala" });
            _service.AddOrUpdateNation(new NationModel { Description = "Francia" });
            Assert.Equal(1, italy.ID);
            // Sending ID 1 updates the first nation in place instead of adding a third one.
            Assert.Equal("Italia", _service.AddOrUpdateNation(new NationModel { ID = 1, Description = "Italia" }).Description);

            // The list keeps insertion order, and the update leaves Italia in its original first
            // position.
            Assert.Equal(new[] { "Italia", "Francia" }, _service.GetNations(new NationsFilter()).Select(s => s.Description));
            // The delete passes the stale model (description Itala), so it matches by ID rather
            // than by description.
            Assert.True(_service.DeleteNation(new[] { italy }));
            Assert.Equal(1, _service.GetNationsCount(new NationsFilter()));
        }

        [Fact]
        public void NumerationsAndTheDefaultOfAType()
        {
            // Before any prefix exists for the type, the default lookup reports Result false.
            Assert.False(_service.GetDefaultNumerationDefault(NumerationType.CustInvoice).Result);
            var prefix = _service.AddOrUpdateItemPrefix(new NumerationsModel { NumerationType = NumerationType.CustInvoice, Prefix = "FV" }).NumerationsModel;
            _service.AddOrUpdateItemPrefix(new NumerationsModel { NumerationType = NumerationType.CustInvoice, Prefix = "FX" });

            // The first prefix added for the type, FV, becomes its default; FX does not replace
            // it.
            Assert.Equal("FV", _service.GetDefaultNumerationDefault(NumerationType.CustInvoice).NumerationsModel.Prefix);
            Assert.Equal(new[] { "FV", "FX" }, _service.GetItemPrefix(new NumerationsFilter()).NumerationsModels.Select(s => s.Prefix));
            Assert.True(_service.DeleteItemPrefix(new[] { prefix }).Result);
            Assert.Equal(1, _service.GetItemPrefixCount(new NumerationsFilter()).Count);
        }

        [Fact]
        public void ItemVariants()
        {
            long id = _service.AddOrUpdateItemVariant(new ItemVariantModel { Description = "Taglia M" }).ItemVariantModel.ID;
            _service.AddOrUpdateItemVariant(new ItemVariantModel { Description = "Taglia L" });

            Assert.Equal("Taglia M", _service.GetItemVariant(id).ItemVariantModel.Description);
            Assert.Equal(2, _service.GetItemVariants(new ItemVariantFilter()).ItemVariantModels.Length);
            // Both this count call and GetItemVariantCount below are expected to count variants.
            Assert.Equal(2, _service.GetVariantsCount(new ItemVariantFilter()));
            Assert.True(_service.DeleteItemVariants(new[] { new ItemVariantModel { ID = id } }).Result);
            Assert.Equal(1, _service.GetItemVariantCount(new ItemVariantFilter()));
        }

        [Fact]
        public void ItemValueLedgerAndItsSummary()
        {
            var entries = _service.GetItemValueLeadgerEntry(new ItemValueLeadgerEntryFilter()).ItemValueLeadgerEntryModels;
            var summary = _service.GetSummaryItemValueLegerEntry(new ItemValueLeadgerEntryFilter());

            // The eight entries come from the seed data, since this test adds none.
            Assert.Equal(8, _service.GetItemValueLeadgerEntryCount(new ItemValueLeadgerEntryFilter()));
            Assert.Equal(entries.Length, summary.TotalItemLeadgerEntry);
            // The tuple compares all seven seeded totals at once, each by exact equality.
            Assert.Equal((1500, 1100.5, 35.2, 12.3, 60, 18, 9.9), (summary.TotalBuy, summary.TotalSell, summary.TotalPositiveAdjust,
                summary.TotalNegativeAdjust, summary.TotalBuyReturned, summary.TotalSellReturned, summary.TotalSellReversal));
            // 1500 + 1100.5 + 35.2 + 12.3 + 60 + 18 + 9.9 = 2735.9, checked to 6 decimal places.
            Assert.Equal(2735.9, summary.Total, 6);
        }

        [Fact]
        public void DeletingWhatWasNeverStoredAndAMissingVariantFail()
        {
            // ID 99 is not in the seeded store, so both deletes report false.
            Assert.False(_service.DeleteNation(new[] { new NationModel { ID = 99 } }));
            Assert.False(_service.DeleteItemVariants(new[] { new ItemVariantModel { ID = 99 } }).Result);
            var missing = _service.GetItemVariant(99);
            Assert.False(missing.Result);
            Assert.Null(missing.ItemVariantModel);
        }

        [Fact]
        public void WhereNothingListensTheCallsGiveNullOrZero()
        {
            // FreeUrl releases its probed port, so these calls return null, zero or false instead
            // of throwing.
            var service = new Service(StandIn.FreeUrl());

            Assert.Null(service.GetNations(new NationsFilter()));
            Assert.Equal(0, service.GetNationsCount(new NationsFilter()));
            Assert.Null(service.AddOrUpdateNation(new NationModel()));
            Assert.False(service.DeleteNation(new NationModel[0]));
            Assert.Null(service.GetItemPrefix(new NumerationsFilter()));
            Assert.Equal(0, service.GetItemVariantCount(new ItemVariantFilter()));
            Assert.Null(service.GetSummaryItemValueLegerEntry(new ItemValueLeadgerEntryFilter()));
        }
    }
}
