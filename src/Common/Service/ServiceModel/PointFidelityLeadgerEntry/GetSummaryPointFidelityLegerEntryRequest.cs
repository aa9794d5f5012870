/*
 * Request for a summary of fidelity point ledger entries that match a filter, answered by the
 * summary response type. The filter is set only through the constructor, which does not check it
 * for null.
 */
using Common.Model;
using Common.Model.Filter;
using ServiceStack;
using System;

namespace Common.Service.ServiceModel.PointFidelityLeadgerEntry {
	[Serializable]
    public class GetSummaryPointFidelityLegerEntryRequest : IReturn<GetSummaryPointFidelityLegerEntryResponse> {
        public PointFidelityLeadgerEntryFilter Filter { get; set; }

        public GetSummaryPointFidelityLegerEntryRequest(PointFidelityLeadgerEntryFilter filter) {
            Filter = filter;
        }
    }
}
