/*
 * Sends item value ledger entry queries through the shared encrypted client: a filtered list, a
 * count and a summary, each built from the same filter type. Every method logs any exception and
 * returns a fallback instead of throwing, so callers must check for null or zero.
 */
using Common.Model.Filter;
using Common.Service.ServiceModel.ItemValueLeadgerEntry;
using Common.Service.ServiceModel.ItemValueLeadgerEntry.Request;
using Common.Service.ServiceModel.ItemValueLeadgerEntry.Response;
using ServiceStack;
using System;

namespace Client.Services
{
    public partial class Service
    {
        public GetItemValueLeadgerEntryResponse GetItemValueLeadgerEntry(ItemValueLeadgerEntryFilter filter)
        {
            try
            {
                // The filter is passed unchanged into the request, and the typed response comes
                // straight back to the caller.
                return _service.EncryptedClient.Post(new GetItemValueLeadgerEntryRequest(filter));
            }
            catch (Exception ex)
            {
                Common.Helper.Logger.Error(ex);
            }
            return null;
        }

        public int GetItemValueLeadgerEntryCount(ItemValueLeadgerEntryFilter filter)
        {
            try
            {
                // A null response also throws inside the try and lands in the catch, so 0 means
                // either no matching entries or a failed call.
                return _service.EncryptedClient.Post(new GetItemValueLeadgerEntryCountRequest(filter)).Count;
            }
            catch (Exception ex)
            {
                Common.Helper.Logger.Error(ex);
            }
            return 0;
        }

        public GetSummaryItemValueLegerEntryResponse GetSummaryItemValueLegerEntry(ItemValueLeadgerEntryFilter filter)
        {
            try
            {
                return _service.EncryptedClient.Post(new GetSummaryItemValueLegerEntryRequest(filter));
            }
            catch (Exception ex)
            {
                Common.Helper.Logger.Error(ex);
            }
            return null;
        }
    }
}
