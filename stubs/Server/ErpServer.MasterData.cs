// Stand-in for the ERP server (see README.md): nations, numerations, item variants, item value ledger.
using System.Collections.Generic;
using System.Linq;
using Common.Enum;
using Common.Model;
using Common.Service.ServiceModel;
using Common.Service.ServiceModel.Documents;
using Common.Service.ServiceModel.ItemValueLeadgerEntry;
using Common.Service.ServiceModel.ItemValueLeadgerEntry.Request;
using Common.Service.ServiceModel.ItemValueLeadgerEntry.Response;
using Common.Service.ServiceModel.Nation;
using Common.Service.ServiceModel.Numerations.Request;
using Common.Service.ServiceModel.Numerations.Response;

namespace Server
{
    public partial class ErpServer
    {
        readonly Store<NationModel> _nations = new Store<NationModel>(m => m.ID, (m, id) => m.ID = id);
        readonly Store<NumerationsModel> _numerations = new Store<NumerationsModel>(m => m.ID, (m, id) => m.ID = id);
        readonly Store<ItemVariantModel> _variants = new Store<ItemVariantModel>(m => m.ID, (m, id) => m.ID = id);

        void addMasterData()
        {
            on<GetNationsRequest>(r => new GetNationsResponse(_nations.All));
            on<GetNationsCountRequest>(r => new GetNationsCountResponse(_nations.All.Length));
            on<AddOrUpdateNationRequest>(r => new AddOrUpdateNationResponse(_nations.AddOrUpdate(r.NationModel)));
            on<DeleteNationsRequest>(r => new DeleteNationsResponse(_nations.Delete(r.NationModels)));

            on<GetDefaultNumerationDefaultRequest>(r =>
            {
                NumerationsModel found = _numerations.All.FirstOrDefault(f => f.NumerationType == r.NumerationType);
                return found != null ? new GetDefaultNumerationDefaultResponse(found)
                    : new GetDefaultNumerationDefaultResponse(new KeyNotFoundException("No numeration of type " + r.NumerationType), 404);
            });
            on<GetNumerationsRequest>(r => new GetNumerationsResponse(_numerations.All));
            on<GetNumerationsCountRequest>(r => new GetNumerationsCountResponse(_numerations.All.Length));
            on<AddOrUpdateNumerationRequest>(r => new AddOrUpdateNumerationResponse(_numerations.AddOrUpdate(r.NumerationsModel)));
            on<DeleteNumerationsRequest>(r => new DeleteNumerationResponse(_numerations.Delete(r.NumerationsModels)));

            on<GetItemVariantsRequest>(r => new GetItemVariantsResponse(_variants.All));
            on<GetItemVariantCountRequest>(r => new GetItemVariantCountResponse(_variants.All.Length));
            on<GetItemVariantRequest>(r =>
            {
                ItemVariantModel found = _variants.Find(r.ListId);
                return found != null ? new GetItemVariantResponse(found)
                    : new GetItemVariantResponse(new KeyNotFoundException("No item variant " + r.ListId), 404);
            });
            on<AddOrUpdateItemVariantRequest>(r => new AddOrUpdateItemVariantResponse(_variants.AddOrUpdate(r.ItemVariantModel)));
            on<DeleteItemVariantsRequest>(r => new DeleteItemVariantsResponse(_variants.Delete(r.ItemVariantModels)));

            on<GetItemValueLeadgerEntryRequest>(r => new GetItemValueLeadgerEntryResponse(_seed.ItemValueLeadgerEntries.ToArray()));
            on<GetItemValueLeadgerEntryCountRequest>(r => new GetItemValueLeadgerEntryCountResponse(_seed.ItemValueLeadgerEntries.Count));
            on<GetSummaryItemValueLegerEntryRequest>(r =>
            {
                var entries = _seed.ItemValueLeadgerEntries;
                double total(ItemValueLeadgerEntryType type) => entries.Where(w => w.Type == type).Sum(s => s.Value);
                return new GetSummaryItemValueLegerEntryResponse
                {
                    TotalItemLeadgerEntry = entries.Count,
                    Total = entries.Sum(s => s.Value),
                    TotalPositiveAdjust = total(ItemValueLeadgerEntryType.PositiveAdjust),
                    TotalNegativeAdjust = total(ItemValueLeadgerEntryType.NegativeAdjust),
                    TotalBuy = total(ItemValueLeadgerEntryType.Buy),
                    TotalSell = total(ItemValueLeadgerEntryType.Sell),
                    TotalBuyReturned = total(ItemValueLeadgerEntryType.BuyReturned),
                    TotalSellReturned = total(ItemValueLeadgerEntryType.SellReturned),
                    TotalSellReversal = total(ItemValueLeadgerEntryType.SellReversal)
                };
            });
        }
    }
}
